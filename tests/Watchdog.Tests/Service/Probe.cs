/*
 * Runs a testpoint thread with single-row options until it has reported enough updates, and offers
 * small helpers for the tests. Options builds the row, and Run attaches the moniker, starts the
 * thread and collects its TestpointUpdated events. The event handler and Run's waiting loop share
 * the updates list as both lock and monitor. Run stops the thread after enough updates arrive or
 * after the timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using LibWatchdog;

namespace Watchdog.Tests.Service
{
    /// <summary>
    /// Runs a testpoint thread until it has reported a number of updates
    /// </summary>
    internal static class Probe
    {
        /// <summary>
        /// The row is added to its own TestpointOptions table, so it belongs to a table. It tests
        /// every second, with thresholds of 2 for Warning and 3 for Failed.
        /// </summary>
        public static CommonDataset.vw_TestpointOptionRow Options(TestpointClass c, int haThreshold = 3)
        {
            TestpointOptions options = new TestpointOptions();
            CommonDataset.vw_TestpointOptionRow row = options.Newvw_TestpointOptionRow();
            row.TestpointClassID = (int)c;
            row.TestFreqSeconds = 1;
            row.WarningStateThreshold = 2;
            row.FailedStateThreshold = 3;
            row.HAstateThreshold = haThreshold;
            options.Rows.Add(row);
            return row;
        }

        public static List<UpdateEventArgs> Run(TestpointThread thread, string moniker, int count, int timeoutMs = 40000)
        {
            // A null moniker leaves the thread's first moniker as it is.
            if (moniker != null) { thread.Monikers[0] = new TestpointMoniker(moniker); }
            List<UpdateEventArgs> updates = new List<UpdateEventArgs>();
            // The handler runs on the testpoint thread, and PulseAll wakes the waiting loop below.
            thread.TestpointUpdated += (s, e) => { lock (updates) { updates.Add(e); Monitor.PulseAll(updates); } };
            thread.Start();
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (updates)
            {
                // Wait releases the lock so the handler can add updates, and the 500 ms limit
                // makes the loop recheck the deadline. On timeout, fewer than count updates are
                // returned.
                while (updates.Count < count && DateTime.UtcNow < end) { Monitor.Wait(updates, 500); }
            }
            // Updates that arrive while the thread stops are still collected, so the result may
            // hold more than count.
            thread.Stop(5000);
            lock (updates) { return new List<UpdateEventArgs>(updates); }
        }

        public static TestpointState[] States(List<UpdateEventArgs> updates)
        {
            return updates.ConvertAll(u => u.Current.State).ToArray();
        }

        public static Config LoadConfig()
        {
            Config.Default = new Config();
            Config.Default.Load(TestDb.Open());
            return Config.Default;
        }

        public static void Sh(string command)
        {
            // The command is placed inside double quotes for sh -c. Only completion is awaited,
            // and the exit status is not read.
            using (Process p = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + command + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
            }
        }
    }
}
