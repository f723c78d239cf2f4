/*
 * Starts and stops the watchdog's parts around a shared Pulse. Execute may wait for a debugger,
 * then creates the pulse, mail, alarm and recording singletons. It starts the testpoint pool from
 * the database, exposes its testpoints to clients, and starts the pulse thread last so every
 * handler is registered before the first pulse. Shutdown stops the pulse thread first, then the
 * client service, the pool, the recorder and the alarm reporter.
 */
using System.Globalization;
using System.Threading;
using LibWatchdog;
using Microsoft.Win32;
using Watchdog.Properties;
using System.Data;

namespace Watchdog {
    public class WatchdogMain {
        ClientRoot _clientRoot = new ClientRoot();
        private TestpointThreadPool _testpointThreads;

        public void Execute() {
            waitForDebuggerAttach();

            Pulse.Default = new Pulse();            // start the application's pulse thread

            AdminEmail.Default = new AdminEmail();
            AdminEmail.Default.Initialize(Config.Default.NotifyOptions.Email);
            // The AlarmGenerator constructor registers its handler on Pulse.Default, so the pulse
            // must exist first. AdminEmail.Default is set before this so the handler can send
            // mail.
            AlarmGenerator.Default = new AlarmGenerator(Config.Default, Pulse.Default);
            AlarmReporter.Default = new AlarmReporter(Pulse.Default);

            TestpointStateDataRecorder.Default = new TestpointStateDataRecorder();
            TestpointStateDataRecorder.Default.Initialize();

            _testpointThreads = new TestpointThreadPool(Database.Default);
            _testpointThreads.TestpointUpdated += OnTestpointUpdated;
            _testpointThreads.StartPool();

            ClientRoot.InitializeService(_testpointThreads.Testpoints);

            Pulse.Default.StartThread(1000);
        }

        static void waitForDebuggerAttach() {
            int delay = 0;
            try {
                // Any failure to read or parse the wait value, including a missing key, leaves the
                // delay at 0, so no waiting happens.
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\belnoTix", false)) {
                    if (k != null) {
                        string v = (string)k.GetValue("ServiceDebuggerAttachWait", "0");
                        delay = int.Parse(v, CultureInfo.InvariantCulture);
                    }
                }
            } catch { }

            if (delay <= 0)
                return;

            // Waits up to delay seconds, checking once a second, and breaks into the debugger as
            // soon as one attaches. For example, 30 waits at most about 30 seconds.
            for (int i = 0; i < delay; i++) {
                if (System.Diagnostics.Debugger.IsAttached) {
                    System.Diagnostics.Debugger.Break();
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        void OnTestpointUpdated(Testpoint tp, bool stateChanged) {
        }

        public void Shutdown() {
            Pulse.Default.StopThread(1000);
            _clientRoot.ShutdownService();
            _testpointThreads.Shutdown();
            TestpointStateDataRecorder.Default.Shutdown(3000);
            AlarmReporter.Default.Shutdown();
        }
    }
}
