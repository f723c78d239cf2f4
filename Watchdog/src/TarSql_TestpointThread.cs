/*
 * Checks a MySQL server every ten seconds through TarDBStatusTester and reports OK or Failed on a
 * single moniker. The connection string uses moniker 0's host name, the given port (3306 by
 * default, the usual MySQL port) and the Host credentials; the connection is created once and
 * opened again whenever it is not open. Each report passes the stored state as the old state
 * before the new one is stored.
 */
using LibWatchdog;
using System.Data;
using MySql.Data.MySqlClient;
using System.Text;
using System.Globalization;
using Watchdog.DB;
using Watchdog.Properties;

namespace Watchdog
{
    class TarSql_TestpointThread : TestpointThread
    {
        Host _host;
        MySqlConnection _con = null;
        TestpointState _state = TestpointState.Unknown;
        int _port = 3306;
        
        public TarSql_TestpointThread(Host host)
        {
            _host = host;
            PulseInterval = 10000;
            SetMonikerCount(1);
        }

        public TarSql_TestpointThread(Host host, int port)
        {
            _host = host;
            PulseInterval = 10000;
            SetMonikerCount(1);
            _port = port;
        }
        
        private MySqlConnection getConnection()
        {
            try{
            if(_con == null){
                string s =string.Format("Server={0};Port={1};Uid={2};Pwd={3};", 
                    Monikers[0].Hostname, _port, _host.SqlAuthName, _host.SqlAuthPwd);

                _con = new MySqlConnection(s);
            }
            if(_con.State != ConnectionState.Open)
                _con.Open();
            }catch{
                connectFail();
            }

            return _con;
        }
        /// <summary>
        /// Closes the connection on finalization and ignores errors.
        /// </summary>
        ~TarSql_TestpointThread()
        {
            try{
            if (_con != null && _con.State != ConnectionState.Closed)
                _con.Close();
            }catch{}
        }

        protected override void Pulse()
        {
            MySqlConnection cn = getConnection();

            try{
                this.exec_DBStatus(cn, ref _state);
            }catch{
                connectFail();
            }
        }

        void exec_DBStatus(MySqlConnection cn, ref TestpointState state)
        {
            IDBTestable test = new TarDBStatusTester(cn);

            StringBuilder message;
            double duration = -1;

            if (test.Run(out message, ref duration))
            {
                FireUpdated(TestpointState.OK, state, message.ToString());
                state = TestpointState.OK;
            }
            else
            {
                FireUpdated(TestpointState.Failed, state, message.ToString());
                state = TestpointState.Failed;
            }
        }

        void connectFail()
        {
            // The resource text is formatted with no arguments.
            string msg = string.Format(CultureInfo.InvariantCulture, Resources.MySQLConnectFail);

            FireUpdated(TestpointState.Failed, _state, msg);
            _state = TestpointState.Failed;
        }
    }
}
