/*
 * Round-trips configuration through the test database. The first test checks the starting values
 * read by Config.Load and saves a new host and changed options. It reloads them into a second
 * Config, deletes the host through that copy, and confirms the first Config no longer finds it
 * after reloading. The finally block saves the changed options back to their starting values. The
 * second test creates, saves, finds and removes an HA row for a node and its backup.
 */
using System;
using LibWatchdog;
using Xunit;

namespace Watchdog.Tests.Lib
{
    public class ConfigTests
    {
        [Fact]
        public void SavedConfigurationLoadsBack()
        {
            Database db = TestDb.Open();
            TestDb.DeleteHosts(901);
            Config cfg = new Config();
            cfg.Load(db);
            // These are the values the test database holds before this test changes anything.
            Assert.False(cfg.NotifyOptions.Email.Enabled);
            Assert.Equal(30, cfg.TestpointOptions.FindByTestpointClass(TestpointClass.IP_Ping).TestFreqSeconds);
            Assert.Equal(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data\\alertqueue"), cfg.AlertQueueDir);
            Assert.True(cfg.EnableHA);

            TestDb.AddHost(cfg.Hosts, 901, "127.0.0.91", HostType.er);
            cfg.TestpointOptions.FindByTestpointClass(TestpointClass.TCP_Connect).FailedStateThreshold = 7;
            cfg.NotifyOptions.Email.Recipient = "ops@localhost";
            cfg.NotifyOptions.Desktop.PopupEnable = true;
            try
            {
                cfg.Save(db);

                Config again = new Config();
                again.Load(db);
                Host host = again.Hosts.FindByHostAddress("127.0.0.91");
                Assert.Equal(HostType.er, host.Type);
                Assert.Equal("er", host.Item.TypeName);
                Assert.Equal(7, again.TestpointOptions.FindByTestpointClass(TestpointClass.TCP_Connect).FailedStateThreshold);
                Assert.Equal("ops@localhost", again.NotifyOptions.Email.Recipient);
                Assert.True(again.NotifyOptions.Desktop.PopupEnable);

                // a removed host is deleted on save
                host.Item.Delete();
                again.Save(db);
                cfg.Load(db);
                Assert.Null(cfg.Hosts.FindByHostAddress("127.0.0.91"));
            }
            finally
            {
                TestDb.DeleteHosts(901);
                // cfg was reloaded without host 901 by this point, so saving the restored options
                // does not add the host back.
                cfg.TestpointOptions.FindByTestpointClass(TestpointClass.TCP_Connect).FailedStateThreshold = 3;
                cfg.NotifyOptions.Email.Recipient = "admin@localhost";
                cfg.NotifyOptions.Desktop.PopupEnable = false;
                cfg.Save(db);
            }
        }

        [Fact]
        public void HaRowsAreCreatedUpdatedFoundAndRemoved()
        {
            Database db = TestDb.Open();
            HAs has = new HAs();
            has.Load(db);
            // Removing first clears a row left by an earlier run, so the Single assertions below
            // see exactly one row.
            has.Remove("127.0.0.81");
            // Add takes the backup address first and the node second, as the lookups below show.
            HA ha = has.Add("127.0.0.82", "127.0.0.81");
            ha.State = HAState.FailoverQueued;
            ha.TaskID = "20261213120000-000001";
            ha.Save();

            HAs loaded = new HAs();
            loaded.Load(db);
            // FindByAddress matches the node address unless its second argument is true, and it
            // returns null rather than an empty array when nothing matches.
            HA found = Assert.Single(loaded.FindByAddress("127.0.0.81"));
            Assert.Equal(HAState.FailoverQueued, found.State);
            Assert.Equal("20261213120000-000001", found.TaskID);
            Assert.Single(loaded.FindByAddress("127.0.0.82", true));
            Assert.Null(loaded.FindByAddress("127.0.0.82"));

            // Remove deletes the row from the database as well as from the loaded list, which the
            // fresh Load on has confirms.
            loaded.Remove("127.0.0.81");
            Assert.Null(loaded.FindByAddress("127.0.0.81"));
            has.Load(db);
            Assert.Null(has.FindByAddress("127.0.0.81"));
        }
    }
}
