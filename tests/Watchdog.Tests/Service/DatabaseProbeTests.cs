/*
 * Checks the database testpoint threads and the testers behind them. Thread-level checks run
 * against the test MySQL server. Tester failures are forced by opening a separate connection whose
 * temporary tables hide the real reporting tables for that session only, then passing that
 * connection to a tester. run calls a tester once and returns its verdict and message. Unreachable
 * hosts and a wrong password must give Failed.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using LibWatchdog;
using MySql.Data.MySqlClient;
using Watchdog.DB;
using Xunit;
using Res = Watchdog.Properties.Resources;

namespace Watchdog.Tests.Service
{
    public class DatabaseProbeTests
    {
        /// <summary>
        /// Wraps a single host row, with id 1 and the given type and address, in a new Hosts table.
        /// </summary>
        private static Host host(HostType type, string address)
        {
            return new Host(TestDb.AddHost(new Hosts(), 1, address, type));
        }

        // the reporting tables as this session sees them: shadowed by temporary tables
        private static MySqlConnection reporting(string sql)
        {
            // Uses the library's connection string. The caller owns the connection and disposes
            // it, and the temporary tables exist only as long as it stays open.
            MySqlConnection con = new MySqlConnection(
                ConfigurationManager.ConnectionStrings[Database.ConnectionStringName].ConnectionString);
            con.Open();
            new MySqlCommand(sql, con).ExecuteNonQuery();
            return con;
        }

        private static bool run(IDBTestable tester, out string message)
        {
            StringBuilder msg;
            // value starts at -1 and is passed by ref, but only the verdict and the message are
            // returned.
            double value = -1;
            bool ok = tester.Run(out msg, ref value);
            message = msg.ToString();
            return ok;
        }

        [Fact]
        public void ErDatabaseRecentLogAndSpaceAreOkOldLowOrUnreachableFail()
        {
            TestDb.Open();
            ErSql_TestpointThread er = new ErSql_TestpointThread(host(HostType.er, "127.0.0.1"));
            // The thread reports two testpoints, and setting the second moniker makes the second
            // update come from disk used, which is why two updates are collected.
            er.Monikers[1] = new TestpointMoniker("127.0.0.1/SQL_ER_DB_DiskUsed/1");
            List<UpdateEventArgs> ok = Probe.Run(er, "127.0.0.1/SQL_ER_LastLogTime/1", 2);
            Assert.Equal(TestpointState.OK, ok[0].Current.State);
            Assert.StartsWith(Res.DatabaseFine, ok[0].Current.Message);
            Assert.Equal(TestpointState.OK, ok[1].Current.State);
            // The second update carries the value the thread read for disk space.
            Assert.Equal(52428800, ok[1].Current.TestpointValue);

            // The log time is five hours old, past the 240-minute limit the message names, and the
            // free-space value is one the tester treats as low.
            using (MySqlConnection con = reporting(
                "CREATE TEMPORARY TABLE logdb.infolog_history (dblogloader_endtime DATETIME);" +
                "INSERT INTO logdb.infolog_history VALUES (NOW() - INTERVAL 5 HOUR);" +
                "CREATE TEMPORARY TABLE logdb.expiration_status (free_data_space BIGINT);" +
                "INSERT INTO logdb.expiration_status VALUES (20971520);"))
            {
                string message;
                Assert.False(run(new ERLastLogTimeTester(con), out message));
                Assert.Contains("has not been updated in more than 240 Minutes", message);
                Assert.False(run(new InnodbDiskSpaceTester(con), out message));
                Assert.Equal(Res.LowDiskDatabase + "20971520", message);
            }

            ErSql_TestpointThread unreachable = new ErSql_TestpointThread(host(HostType.er, "127.0.0.5"));
            unreachable.Monikers[1] = new TestpointMoniker("127.0.0.5/SQL_ER_DB_DiskUsed/1");
            // GetRange keeps the first two updates. Both must fail with the connect message, and
            // the second must carry the disk-used moniker.
            List<UpdateEventArgs> failed = Probe.Run(unreachable, "127.0.0.5/SQL_ER_LastLogTime/1", 2).GetRange(0, 2);
            Assert.All(failed, u => Assert.Equal(TestpointState.Failed, u.Current.State));
            Assert.All(failed, u => Assert.Equal(Res.MySQLConnectFail, u.Current.Message));
            Assert.Equal("127.0.0.5/SQL_ER_DB_DiskUsed/1", failed[1].Current.Moniker.ToString());
        }

        [Fact]
        public void TarDatabaseWithAStatusRowIsOkEmptyOrUnreachableFails()
        {
            TestDb.Open();
            // The default host account against the test server gives OK with exactly the
            // database-fine message.
            UpdateEventArgs ok = Probe.Run(new TarSql_TestpointThread(host(HostType.tar, "127.0.0.1")), "127.0.0.1/SQL_TAR_DBStatus/1", 1)[0];
            Assert.Equal(TestpointState.OK, ok.Current.State);
            Assert.Equal(Res.DatabaseFine, ok.Current.Message);

            // An empty table hiding the real status table makes the tester report that no data was
            // returned.
            using (MySqlConnection con = reporting("CREATE TEMPORARY TABLE tar.status (name VARCHAR(64));"))
            {
                string message;
                Assert.False(run(new TarDBStatusTester(con), out message));
                Assert.Equal(Res.NoDataReturn, message);
            }

            // the host's own SQL account is used: a wrong password fails
            CommonDataset.vw_HostRow denied = TestDb.AddHost(new Hosts(), 1, "127.0.0.1", HostType.tar);
            // Only the password differs from the OK case above, so the failure comes from
            // authentication.
            denied.SqlAuthPwd = "wrong";
            Assert.Equal(TestpointState.Failed, Probe.Run(new TarSql_TestpointThread(new Host(denied)), "127.0.0.1/SQL_TAR_DBStatus/1", 1)[0].Current.State);

            // a host of another type is reached on port 3307, where nothing listens
            UpdateEventArgs failed = Probe.Run(new TarSql_TestpointThread(host(HostType.sr, "127.0.0.1"), 3307), "127.0.0.1/SQL_TAR_DBStatus/1", 1)[0];
            Assert.Equal(TestpointState.Failed, failed.Current.State);
            Assert.Equal(Res.MySQLConnectFail, failed.Current.Message);
        }
    }
}
