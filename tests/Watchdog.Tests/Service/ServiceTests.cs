using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using LibWatchdog;
using Microsoft.Win32;
using Stubs;
using Xunit;
using Res = Watchdog.Properties.Resources;

namespace Watchdog.Tests.Service
{
    /// <summary>
    /// The service started as Program starts it in console mode, for one configured appliance,
    /// with one simulated testpoint, and a desktop client on the pipe
    /// </summary>
    public sealed class RunningService : IDisposable
    {
        /// <summary>
        /// SetSimulated writes here, and Dispose deletes the whole SimTestpoints tree.
        /// </summary>
        public const string SimKey = @"SOFTWARE\8e6Watchdog\SimTestpoints\port3";
        public const string SimMoniker = "127.0.0.41/TCP_Connect/3";
        public readonly Appliance Appliance = new Appliance("127.0.0.41", HostType.r3000);
        public readonly WatchdogMain Main = new WatchdogMain();
        /// <summary>
        /// The pipe client's thread fills this list. Access is guarded by locking the list itself,
        /// and a pulse follows each add.
        /// </summary>
        public readonly List<WDMessage> Pushed = new List<WDMessage>();
        public readonly PipeClient Client = new PipeClient();

        public RunningService()
        {
            Database db = TestDb.Open();
            // Deleting first keeps rows left from an earlier run from clashing with the insert of
            // host 951.
            TestDb.DeleteHosts(951, 952);
            Hosts hosts = new Hosts();
            TestDb.AddHost(hosts, 951, "127.0.0.41", HostType.r3000);
            hosts.Save(db);
            // The simulated values exist before the service starts.
            SetSimulated("-2", "simulated failure");
            Appliance.Start(3141);
            Config cfg = Probe.LoadConfig();
            // Removing the data directory drops state files such as alarm_generator.state.txt from
            // earlier runs.
            if (Directory.Exists(cfg.DataDir)) { Directory.Delete(cfg.DataDir, true); }
            TestpointFactory.Default = new TestpointFactory(cfg);

            Main.Execute();

            // The handler is attached before Start, so no early message is lost.
            Client.MessageReceived += m => { lock (Pushed) { Pushed.Add(m); Monitor.PulseAll(Pushed); } };
            Client.Start();
        }

        public void SetSimulated(string state, string message)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SimKey))
            {
                key.SetValue("Moniker", SimMoniker);
                key.SetValue("State", state);
                key.SetValue("Message", message);
            }
        }

        /// <summary>
        /// Returns the first match in Pushed, including messages that arrived before the call, or
        /// null after 20 s. Messages are never removed here, so the same message can satisfy a
        /// later call unless the list is cleared first.
        /// </summary>
        public WDMessage WaitForPush(Func<WDMessage, bool> match)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            lock (Pushed)
            {
                while (DateTime.UtcNow < end)
                {
                    WDMessage m = Pushed.FirstOrDefault(match);
                    if (m != null) { return m; }
                    Monitor.Wait(Pushed, 500);
                }
            }
            return null;
        }

        public void Dispose()
        {
            Client.Shutdown(1000);
            Main.Shutdown();
            PipeServer.Instance.Stop();
            Appliance.Stop();
            // Passing false means a missing key does not throw.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\8e6Watchdog\SimTestpoints", false);
            TestDb.DeleteHosts(951, 952);
        }
    }

    /// <summary>
    /// One RunningService instance serves every test in the "service" collection.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<RunningService>
    {
    }

    [Collection("service")]
    public class ServiceTests
    {
        private readonly RunningService _service;

        public ServiceTests(RunningService service)
        {
            _service = service;
        }

        /// <summary>
        /// The cast assumes every pushed payload is a TestpointEvent.
        /// </summary>
        private static TestpointEvent payload(WDMessage m) { return (TestpointEvent)m.Payload; }

        [Fact]
        public void StartRecordsTestpointsAndServesRemotingAndPipe()
        {
            Database db = TestDb.Open();
            foreach (string moniker in new[] { "IP_Ping/1", "TCP_Connect/1", "TCP_Connect/2", "TCP_Connect/3", "HTTP_Block/1", "CMC/1" })
            {
                TestpointMoniker m = new TestpointMoniker("127.0.0.41/" + moniker);
                // Each of the six monikers needs both a live state entry and a database row found
                // by host, class and instance.
                Assert.NotNull(TestpointStates.Default.QueryState(m.ToString()));
                using (var cmd = db.CreateCommand(DatabaseView.vw_Testpoint_findID, null))
                {
                    db.AddParameters(cmd.Parameters, DatabaseColumn.Host.Address, m.Hostname,
                        DatabaseColumn.Testpoint.Class, m.TestpoingClass, DatabaseColumn.Testpoint.Instance, m.TestpointInstance);
                    Assert.NotNull(cmd.ExecuteScalar());
                }
            }
            // A separate AppDomain with the same setup makes the client reach the service from
            // outside the test's own domain. "host 951" is the friendly name given by
            // TestDb.AddHost.
            AppDomain clientDomain = AppDomain.CreateDomain("client", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var client = (Lib.ClientRootTests.Client)clientDomain.CreateInstanceAndUnwrap(
                    typeof(Lib.ClientRootTests.Client).Assembly.FullName, typeof(Lib.ClientRootTests.Client).FullName);
                Assert.Equal("host 951", client.HostName("127.0.0.41"));
            }
            finally
            {
                AppDomain.Unload(clientDomain);
            }
            Assert.NotNull(_service.WaitForPush(m => payload(m).Testpoint.Moniker.Hostname == "127.0.0.41"));
        }

        [Fact]
        public void SimulatedTestpointChangesArePushedAndRecorded()
        {
            // The test first polls for Failed, up to 100 × 200 ms, so that the Warning change
            // below has Failed as its OldState.
            _service.SetSimulated("-2", "simulated failure");
            for (int i = 0; i < 100 && TestpointStates.Default.QueryState(RunningService.SimMoniker).State != TestpointState.Failed; i++) { Thread.Sleep(200); }
            _service.SetSimulated("-1", "simulated warning");
            WDMessage change = _service.WaitForPush(m => m.Code == MessageCode.TP_STATECHANGE &&
                payload(m).Testpoint.Moniker.ToString() == RunningService.SimMoniker && payload(m).Testpoint.State == TestpointState.Warning);
            Assert.NotNull(change);
            Assert.Equal("simulated warning", payload(change).Testpoint.Message);
            Assert.Equal(TestpointState.Failed, payload(change).OldState);
            Assert.NotNull(_service.WaitForPush(m => m.Code == MessageCode.TP_UPDATE));

            // the change is in the history, and so is the failure before it
            TestpointEventList history = new TestpointEventList();
            // History is written separately from the pushes, so it is polled every 500 ms for up
            // to 60 s until two rows exist and rows[0] is the Warning row. The asserts expect the
            // newest row first.
            DateTime end = DateTime.UtcNow.AddSeconds(60);
            List<CommonDataset.vw_TestpointEventRow> rows;
            do
            {
                Thread.Sleep(500);
                history.Refresh(TestDb.Open());
                rows = history.Cast<CommonDataset.vw_TestpointEventRow>().Where(r => r.HostAddr == "127.0.0.41" && r.Class == 101 && r.Instance == 3).ToList();
            } while ((rows.Count < 2 || rows[0].NewState != (int)TestpointState.Warning) && DateTime.UtcNow < end);
            Assert.Equal((int)TestpointState.Warning, rows[0].NewState);
            Assert.Equal("simulated warning", rows[0].Message);
            Assert.Equal((int)TestpointState.Failed, rows[1].NewState);
        }

        [Fact]
        public void ChangesStillQueuedAtShutdownAreAllRecorded()
        {
            // A fresh marker separates these rows from events of earlier runs.
            string marker = Guid.NewGuid().ToString("N");
            TestpointStateDataRecorder recorder = new TestpointStateDataRecorder();
            recorder.Initialize();
            for (int i = 0; i < 5; i++)
            {
                // Even i passes Warning then OK, and odd i passes the reverse, giving five
                // alternating changes.
                recorder.OnTestpointUpdated(this, new UpdateEventArgs(new TestpointMoniker("127.0.0.41/TCP_Connect/2"),
                    i % 2 == 0 ? TestpointState.Warning : TestpointState.OK, i % 2 == 0 ? TestpointState.OK : TestpointState.Warning, marker, null));
            }
            // Counting five rows right after Shutdown requires the queued changes to be written
            // before it returns.
            recorder.Shutdown(10000);

            TestpointEventList history = new TestpointEventList();
            history.Refresh(TestDb.Open());
            Assert.Equal(5, history.Cast<CommonDataset.vw_TestpointEventRow>().Count(r => r.Message == marker));
        }

        [Fact]
        public void AlertsAreQueuedAndMailedOnceADay()
        {
            Config cfg = Config.Default;
            // a change into Failed is queued; the queue is flushed as its five-minute pulse does
            _service.SetSimulated("2", "simulated recovery");
            // Returning to OK first makes the next Failed a real change, and clearing Pushed stops
            // older Failed pushes from matching.
            for (int i = 0; i < 100 && TestpointStates.Default.QueryState(RunningService.SimMoniker).State != TestpointState.OK; i++) { Thread.Sleep(200); }
            lock (_service.Pushed) { _service.Pushed.Clear(); }
            _service.SetSimulated("-2", "simulated failure");
            Assert.NotNull(_service.WaitForPush(m => payload(m).Testpoint.Moniker.ToString() == RunningService.SimMoniker && payload(m).Testpoint.State == TestpointState.Failed));
            // The queue directory is read only after AlarmReporter.Default has shut down.
            AlarmReporter.Default.Shutdown();
            string expected = string.Format(Res.NotificationMessage, "Failed", RunningService.SimMoniker);
            Assert.Contains(Directory.GetFiles(cfg.AlertQueueDir, "*.txt"), f => File.ReadAllText(f).Contains(expected));

            // The sink's port is read after Start and given to the email options.
            SmtpSink sink = new SmtpSink(0, null);
            sink.Start();
            // onPulse is private, so it is reached by reflection. It must return false for 60000
            // and true for 60001, and the true pulse mails the queue and empties it.
            MethodInfo onPulse = typeof(AlarmGenerator).GetMethod("onPulse", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                cfg.NotifyOptions.Email.Enabled = true;
                cfg.NotifyOptions.Email.Port = sink.Port;
                Assert.False((bool)onPulse.Invoke(AlarmGenerator.Default, new object[] { null, 60000 }));
                Assert.True((bool)onPulse.Invoke(AlarmGenerator.Default, new object[] { null, 60001 }));
                Assert.True(sink.WaitFor(1, 20000));
                Assert.Contains(RunningService.SimMoniker, sink.Messages[0]);
                Assert.Empty(Directory.GetFiles(cfg.AlertQueueDir, "*.txt"));

                // the next mail waits a day; with mail off the queue is emptied unsent
                File.WriteAllText(Path.Combine(cfg.AlertQueueDir, "x.txt"), "queued");
                // A second pulse right after a mail leaves the new file queued.
                onPulse.Invoke(AlarmGenerator.Default, new object[] { null, 60001 });
                Assert.Single(Directory.GetFiles(cfg.AlertQueueDir, "*.txt"));
                // Deleting the state file and building a fresh AlarmGenerator discard the record
                // of the last mail.
                File.Delete(Path.Combine(cfg.DataDir, "alarm_generator.state.txt"));
                AlarmGenerator.Default = new AlarmGenerator(cfg, new Pulse());
                cfg.NotifyOptions.Email.Enabled = false;
                onPulse.Invoke(AlarmGenerator.Default, new object[] { null, 60001 });
                Assert.Empty(Directory.GetFiles(cfg.AlertQueueDir, "*.txt"));
                // Still one message, so nothing was sent while mail was off.
                Assert.Single(sink.Messages);
            }
            finally
            {
                // cfg is the shared Config.Default, so mail is switched off again for later tests.
                cfg.NotifyOptions.Email.Enabled = false;
                sink.Stop();
            }
        }

        [Fact]
        public void SettingTheConfigurationReloadsTheService()
        {
            Config cfg = new ClientRoot().Config;
            TestDb.AddHost(cfg.Hosts, 952, "127.0.0.42", HostType.tar);

            // The setter must finish the reload before it returns, since the asserts below run at
            // once.
            new ClientRoot().Config = cfg;

            Assert.False(AppGlobal.Default.Reloading);
            Assert.NotNull(Config.Default.Hosts.FindByHostAddress("127.0.0.42"));
            Assert.NotNull(TestpointStates.Default.QueryState("127.0.0.42/SQL_TAR_DBStatus/1"));
            Assert.NotNull(_service.WaitForPush(m => payload(m).Testpoint.Moniker.Hostname == "127.0.0.42"));
        }
    }
}
