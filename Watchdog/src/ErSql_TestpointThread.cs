/*
 * Runs MySQL checks against the host in moniker 0 with the credentials from Host, reporting the
 * last-log-time check on moniker 0 and the disk-used check on moniker 1. Pulse fires every five
 * minutes and keeps a counter per check, so a check runs only once its counter reaches its
 * interval in pulses. One connection is opened lazily and reused; a failure to connect or any
 * exception in a pulse marks both monikers Failed through failAll.
 */
using System.Data;
using System.Text;

using Watchdog.DB;
using Watchdog.Properties;

using LibWatchdog;
using MySql.Data.MySqlClient;
using System.Globalization;

namespace Watchdog
{
    class ErSql_TestpointThread : TestpointThread
    {
        Host _host;
        MySqlConnection _con = null;

        /// <summary>
        /// Last reported state per check, indexed by RelIX and passed by ref so each event carries
        /// the previous state.
        /// </summary>
        TestpointState[] _states = new TestpointState[2];

        int _intervalDiskUsed;
        int _intervalLastLog;
        int _intervalPassedSites;

        int _countDiskUsed;
        int _countLastLog;
        int _countPassSites;

        enum RelIX
        {
            SQL_ER_LastLogTime = 0,
            SQL_ER_DB_DiskUsed = 1,
            SQL_ER_PassedSites = 2
        }
        public ErSql_TestpointThread(Host host)
        {
            _host = host;
            PulseInterval = 300000;

            // Intervals are in pulses: 1 runs every pulse, 72 every 6 hours and 144 every 12 hours
            // at five minutes per pulse.
            _intervalLastLog = 1;
            _intervalDiskUsed = 72;
            _intervalPassedSites = 144;

            // Counters start at their intervals so the first pulse runs each due check: the disk
            // counter goes from 72 to 73, which meets 72.
            _countLastLog = 1;
            _countDiskUsed = 72;
            _countPassSites = 144;

            SetMonikerCount(2);
        }
        /// <summary>
        /// Closes the shared connection on finalization, ignoring any error.
        /// </summary>
        ~ErSql_TestpointThread()
        {
            try{
            if (_con != null && _con.State != ConnectionState.Closed)
                _con.Close();
            }catch{}
        }

        /// <summary>
        /// Creates the connection on first use from moniker 0's host name and the Host credentials,
        /// and opens it whenever it is not open. A failure reports all checks Failed but still
        /// returns the connection object, which may be null or not open.
        /// </summary>
        private MySqlConnection getConnection()
        {
            try{
            if (_con == null)
            {
                string s = string.Format("Server={0};Uid={1};Pwd={2};",
                    Monikers[0].Hostname, _host.SqlAuthName, _host.SqlAuthPwd);

                _con = new MySqlConnection(s);
            }

            if (_con.State != ConnectionState.Open)
                _con.Open();
            }
            catch
            {
                failAll(Resources.MySQLConnectFail);
            }
            return _con;
        }

        protected override void Pulse()
        {
            try
            {
                MySqlConnection cn = getConnection();

                // The counter is reset only after the check returns, so a check that throws runs
                // again on the next pulse.
                if ((++_countLastLog) >= _intervalLastLog)
                {
                    this.exec_LastLogTime(cn, ref _states[(int)RelIX.SQL_ER_LastLogTime]);
                    _countLastLog = 0;
                }

                if ((++_countDiskUsed) >= _intervalDiskUsed)
                {
                    this.exec_DB_DiskUsed(cn, ref _states[(int)RelIX.SQL_ER_DB_DiskUsed]);
                    _countDiskUsed = 0;
                }

                if ((++_countPassSites) >= _intervalPassedSites)
                {
                    _countPassSites = 0;
                }
            }
            catch{
                failAll(Resources.MySQLConnectFail);
            }
        }

        /// <summary>
        /// Formats msg with vargs and marks both monikers Failed, firing each with its previous
        /// state before storing the new one.
        /// </summary>
        void failAll(string msg, params object[] vargs)
        {
            msg = string.Format(CultureInfo.InvariantCulture, msg , vargs);

            for (int i = 0; i < 2; i++)
            {
                FireUpdated(i, TestpointState.Failed, _states[i], msg, null);
                _states[i] = TestpointState.Failed;
            }
        }

        void exec_PassedSites(MySqlConnection cn, ref TestpointState state)
        {
            IDBTestable test = new ERPassedSitesTester(cn);

            StringBuilder message;
            double duration = -1;

            if (test.Run(out message, ref duration))
            {
                FireUpdated((int)RelIX.SQL_ER_PassedSites, TestpointState.OK, state, message.ToString(), duration);
                state = TestpointState.OK;
            }
            else
            {
                FireUpdated((int)RelIX.SQL_ER_PassedSites, TestpointState.Failed, state, message.ToString(), null);
                state = TestpointState.Failed;
            }
        }
        /// <summary>
        /// Reports OK with the measured duration as the event value, or Failed with no value, and
        /// only then records the new state so the event gets the old one.
        /// </summary>
        void exec_LastLogTime(MySqlConnection cn, ref TestpointState state)
        {
            IDBTestable test = new ERLastLogTimeTester(cn);

            StringBuilder message;
            double duration = -1;

            if (test.Run(out message, ref duration))
            {
                FireUpdated((int)RelIX.SQL_ER_LastLogTime, TestpointState.OK, state, message.ToString(), duration);
                state = TestpointState.OK;
            }
            else
            {
                FireUpdated((int)RelIX.SQL_ER_LastLogTime, TestpointState.Failed, state, message.ToString(), null);
                state = TestpointState.Failed;
            }
        }
        void exec_DB_DiskUsed(MySqlConnection cn, ref TestpointState state)
        {
            IDBTestable test = new InnodbDiskSpaceTester(cn);

            StringBuilder message;
            double duration = -1;

            if (test.Run(out message, ref duration))
            {
                FireUpdated((int)RelIX.SQL_ER_DB_DiskUsed, TestpointState.OK, state, message.ToString(), duration);
                state = TestpointState.OK;
            }
            else
            {
                FireUpdated((int)RelIX.SQL_ER_DB_DiskUsed, TestpointState.Failed, state, message.ToString(), null);
                state = TestpointState.Failed;
            }
        }
    }
}
