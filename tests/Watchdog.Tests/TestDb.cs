using System;
using LibWatchdog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Watchdog.Tests
{
    /// <summary>
    /// The database that test.sh loads, opened once for all tests
    /// </summary>
    internal static class TestDb
    {
        private static readonly object _lock = new object();

        // The service reaches the web through the gateway of the appliance stand-in at
        // 127.0.0.23, by the standard setting, read at the first web request of the process
        static TestDb()
        {
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.23:3128");
        }

        public static Database Open()
        {
            lock (_lock)
            {
                if (TraceHelp.Default == null)
                {
                    TraceHelp.Default = new TraceHelp();
                    TraceHelp.Default.Initialize(TraceHelp.ApplicationID.Watchdog, null, true);
                }
                if (Database.Default == null) { Database.Default = Database.CreateAndOpen(); }
                return Database.Default;
            }
        }

        public static CommonDataset.vw_HostRow AddHost(Hosts hosts, int id, string address, HostType type)
        {
            CommonDataset.vw_HostRow row = hosts.Newvw_HostRow();
            row.HostID = id;
            row.Address = address;
            row.FriendlyName = "host " + id;
            row.HostType = (int)type;
            row.SqlAuthName = "watchdog";
            row.SqlAuthPwd = "<password>";
            hosts.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Removes the hosts (and through them testpoints and events) that tests add
        /// </summary>
        public static void DeleteHosts(params int[] ids)
        {
            foreach (int id in ids)
            {
                Open().ExecUpdate(DatabaseView.vw_Host_d, DatabaseColumn.Host.HostID, id);
            }
        }
    }
}
