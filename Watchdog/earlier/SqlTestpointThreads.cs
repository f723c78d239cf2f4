/*
 * Testpoint worker threads that probe a host and report through FireUpdated with the new state,
 * the previous state and a message. TarSql_TestpointThread checks every 10000 ms that a MySQL
 * server answers a query. ErSql_TestpointThread runs the log-time and disk-space testers at their
 * own multiples of a 300000 ms pulse. IcmpEchoTestpointThread pings the host and counts
 * consecutive failures against configured thresholds. Each SQL thread builds one connection
 * lazily, reopens it whenever it is not open, and stores a new state only after firing.
 */
using System;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;
using LibWatchdog;
using Watchdog.DB;
using System.Globalization;

namespace Watchdog
{
    class TarSql_TestpointThread : TestpointThread
    {
        Host _host;
        MySqlConnection _con;

        /// <summary>
        /// Builds the connection string once, from the first moniker's hostname and the host's SQL
        /// credentials. On every call it reopens the connection if its state is not Open. A failure
        /// to build or open is reported through connectFail, and whatever _con then holds is still
        /// returned.
        /// </summary>
        MySqlConnection getConnection() {
            try {
                if (_con == null) {
                    string s = string.Format(
                        CultureInfo.InvariantCulture,
                        "Server={0};Uid={1};Pwd={2};",
                        Monikers[0].Hostname,
                        _host.SqlAuthName,
                        _host.SqlAuthPwd
                    );
                    _con = new MySqlConnection(s);
                }
                if (_con.State != ConnectionState.Open)
                    _con.Open();
            }
            catch {
                connectFail();
            }

            return _con;
        }

        /// <summary>
        /// Last reported state, starting at Unknown. It is passed by ref so each check can update
        /// it.
        /// </summary>
        TestpointState _state = TestpointState.Unknown;

        public TarSql_TestpointThread(Host host)
        {
            _host = host;
            PulseInterval = 10000;
            SetMonikerCount(1);
        }
        /// <summary>
        /// Closes the connection during finalization. Errors are swallowed because a finalizer must
        /// not throw.
        /// </summary>
        ~TarSql_TestpointThread() {
            try {
                if (_con != null && _con.State != ConnectionState.Closed)
                    _con.Close();
            }
            catch {}
        }

        protected override void Pulse()
        {
            // be persistent in trying to connect again.
            MySqlConnection cn = getConnection();

            try {
                // An exception that escapes the status check is reported the same way as a
                // connection failure.
                exec_DBStatus(cn, ref _state);
            }
            catch {
                connectFail();
            }
        }

        void exec_DBStatus(MySqlConnection cn, ref TestpointState state) {
            IDBTestable tester = new TarDBStatusTester(cn);
            StringBuilder msg;
            double result = -1;
            // Run catches query errors itself and returns false with their message, which this
            // branch reports as FailPermanent. state is assigned after the event, so the event
            // carries the old value.
            if (tester.Run(out msg, ref result)) {
                FireUpdated(TestpointState.OK, state, msg.ToString());
                state = TestpointState.OK;
            }
            else {
                FireUpdated(TestpointState.FailPermanent, state, msg.ToString());
                state = TestpointState.FailPermanent;
            }
        }

        void connectFail() {
            // The event carries the previous state; _state is set only afterwards.
            string msg = string.Format(
                CultureInfo.InvariantCulture,
                Properties.Resources.MySQLConnectFail
            );
            FireUpdated(TestpointState.FailPermanent, _state, msg);
            _state = TestpointState.FailPermanent;
        }
    }

    // er sql testpoint group worker thread
    class ErSql_TestpointThread : TestpointThread
    {
        Host _host;
        MySqlConnection _con;

        /// <summary>
        /// Index of each check, used both for _states and as the testpoint index passed to
        /// FireUpdated.
        /// </summary>
        enum RelIX
        {
            SQL_ER_LastLogTime = 0,
            SQL_ER_DB_DiskUsed = 1,
            SQL_ER_PassedSites = 2
        }

        /// <summary>
        /// Last reported state per testpoint. Its length sets how many testpoints failAll reports,
        /// matching SetMonikerCount(2).
        /// </summary>
        TestpointState[] _states = new TestpointState[2];

        /// <summary>
        /// Intervals are counted in pulses. A check runs when its counter, incremented each pulse,
        /// reaches its interval.
        /// </summary>
        int _intervalDiskUsed;
        int _intervalLastLog;
        int _intervalPassedSites;
        int _countDiskUsed;
        int _countLastLog;
        int _countPassSites;


        public ErSql_TestpointThread(Host host)
        {
            _host = host;
            PulseInterval = 300000;
            _intervalLastLog = 1;
            _intervalDiskUsed = 72;
            _intervalPassedSites = 144;

            // Counters start at their intervals, so the first pulse runs each check at once. For
            // disk use, 72 becomes 73, the check runs and the counter resets to 0; it runs again
            // on the 72nd following pulse, every 72 * 300000 = 21600000 ms. Last-log time runs
            // every pulse.
            _countLastLog = 1;
            _countDiskUsed = 72;
            _countPassSites = 144;

            SetMonikerCount(2);
        }
        ~ErSql_TestpointThread() {
            try {
                if (_con != null && _con.State != ConnectionState.Closed)
                    _con.Close();
            }
            catch {}
        }

        /// <summary>
        /// Builds and reopens the connection the same way as TarSql's, but a failure fails both
        /// testpoints through failAll.
        /// </summary>
        MySqlConnection getConnection() {
            try {
                if (_con == null) {
                    string s = string.Format(
                        CultureInfo.InvariantCulture,
                        "Server={0};Uid={1};Pwd={2};",
                        Monikers[0].Hostname,
                        _host.SqlAuthName,
                        _host.SqlAuthPwd
                    );
                    _con = new MySqlConnection(s);
                }
                if (_con.State != ConnectionState.Open)
                    _con.Open();
            }
            catch {
                failAll(Properties.Resources.MySQLConnectFail);
            }

            return _con;
        }

        protected override void Pulse()
        {
            try {
                // be persistent in trying to connect again.
                MySqlConnection cn = getConnection();

                _countLastLog++;
                if (_countLastLog >= _intervalLastLog) {
                    exec_LastLogTime(cn, ref _states[(int)RelIX.SQL_ER_LastLogTime]);
                    _countLastLog = 0;
                }

                _countDiskUsed++;
                if (_countDiskUsed >= _intervalDiskUsed) {
                    exec_DB_DiskUsed(cn, ref _states[(int)RelIX.SQL_ER_DB_DiskUsed]);
                    _countDiskUsed = 0;
                }

                _countPassSites++;
                if (_countPassSites >= _intervalPassedSites) {
                    _countPassSites = 0;
                }
            }
            catch {
                failAll(Properties.Resources.MySQLConnectFail);
            }
        }

        // if we can't connect to the database, call this function to fail all tests
        //
        void failAll(string msg, params object[] vargs) {
            // The message also serves as a format string for vargs.
            msg = string.Format(CultureInfo.InvariantCulture, msg, vargs);
            for (int i = 0; i < _states.Length; i++) {
                FireUpdated(i, TestpointState.FailPermanent, _states[i], msg, null);
                _states[i] = TestpointState.FailPermanent;
            }
        }

        void exec_PassedSites(MySqlConnection cn, ref TestpointState state) {
            IDBTestable tester = new ERPassedSitesTester(cn);
            StringBuilder msg;
            double result = -1;
            if (tester.Run(out msg, ref result)) {
                FireUpdated((int)RelIX.SQL_ER_PassedSites, TestpointState.OK, state, msg.ToString(), result);
                state = TestpointState.OK;
            }
            else {
                FireUpdated((int)RelIX.SQL_ER_PassedSites, TestpointState.FailPermanent, state, msg.ToString(), null);
                state = TestpointState.FailPermanent;
            }
        }

        void exec_LastLogTime(MySqlConnection cn, ref TestpointState state) {
            IDBTestable tester = new ERLastLogTimeTester(cn);
            StringBuilder msg;
            double result = -1;
            // On success, the event carries the tester's result, the last end time as an OLE
            // Automation date. On failure, null is sent instead.
            if (tester.Run(out msg, ref result)) {
                FireUpdated((int)RelIX.SQL_ER_LastLogTime, TestpointState.OK, state, msg.ToString(), result);
                state = TestpointState.OK;
            }
            else {
                FireUpdated((int)RelIX.SQL_ER_LastLogTime, TestpointState.FailPermanent, state, msg.ToString(), null);
                state = TestpointState.FailPermanent;
            }
        }

        void exec_DB_DiskUsed(MySqlConnection cn, ref TestpointState state) {
            IDBTestable tester = new InnodbDiskSpaceTester(cn);
            StringBuilder msg;
            double result = -1;
            // Here the result is the free space value the tester parsed.
            if (tester.Run(out msg, ref result)) {
                FireUpdated((int)RelIX.SQL_ER_DB_DiskUsed, TestpointState.OK, state, msg.ToString(), result);
                state = TestpointState.OK;
            }
            else {
                FireUpdated((int)RelIX.SQL_ER_DB_DiskUsed, TestpointState.FailPermanent, state, msg.ToString(), null);
                state = TestpointState.FailPermanent;
            }
        }
    }

    /// <summary>
    /// Pings the first moniker's host each pulse with a 3000 ms timeout and fires an update every
    /// pulse, whether the state changed or not.
    /// </summary>
    class IcmpEchoTestpointThread : TestpointThread
    {
        System.Net.NetworkInformation.Ping _pingSender = new System.Net.NetworkInformation.Ping();
        TestpointState _state = TestpointState.Unknown;
        int _warningCount = 0;
        const int timeout = 3000;

        CommonDataset.vw_TestpointOptionRow _opt;

        public IcmpEchoTestpointThread(CommonDataset.vw_TestpointOptionRow opt)
        {
            _opt = opt;
            // The option's seconds become the pulse interval, e.g. 30 gives 30000.
            PulseInterval = _opt.TestFreqSeconds * 1000;
        }

        protected override void Pulse()
        {
            // Kept so the event can report the state from before this pulse.
            TestpointState oldState = _state;
            string message;

            try {
                System.Net.NetworkInformation.PingReply reply = _pingSender.Send(Monikers[0].Hostname, timeout);

                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) {
                    _state = TestpointState.OK;
                    _warningCount = 0;
                    message = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.PingResult, Monikers[0], Properties.Resources.OK);
                }
                else {
                    // Failures count up until a success resets the count. With
                    // WarningStateThreshold 2 and FailedStateThreshold 4, the first failure keeps
                    // the previous state, the second and third give Warning, and the fourth on
                    // gives FailPermanent. The failed threshold is tested first, so it wins when
                    // both are reached.
                    if (++_warningCount >= _opt.FailedStateThreshold)
                        _state = TestpointState.FailPermanent;
                    else if (_warningCount >= _opt.WarningStateThreshold)
                        _state = TestpointState.Warning;

                    message = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.PingResult, Monikers[0], reply.Status);
                }
                MyTrace(TraceHelp.TraceLevel.Debug, message);
            }
            catch (Exception e) {
                // An exception counts as a failed reply; its message is reported.
                if (++_warningCount >= _opt.FailedStateThreshold)
                    _state = TestpointState.FailPermanent;
                else if (_warningCount >= _opt.WarningStateThreshold)
                    _state = TestpointState.Warning;

                message = e.Message;
            }

            FireUpdated(_state, oldState, message);
        }
    }
}
