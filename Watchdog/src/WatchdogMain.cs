/*
 * Starts the watchdog's components in order, reloads them when the configuration changes, and
 * shuts them down. Execute first allows a debugger wait, then starts the client service, the pipe
 * server, the pulse, the mail and alarm objects, the state recorder and the testpoint pool. It
 * then subscribes Reload to config updates and starts the pulse thread last.
 */
#pragma warning disable 1591

using System.Globalization;
using LibWatchdog;
using Microsoft.Win32;
using System.Threading;

namespace Watchdog
{
    public class WatchdogMain
    {
        /// <summary>
        /// Set to this instance by the constructor; Default is an instance property, not a static
        /// one.
        /// </summary>
        private WatchdogMain _default;


        private TestpointThreadPool _testpointThreads;

        public WatchdogMain Default
        {
            get { return _default; }
        }

        public WatchdogMain()
        {
            _default = this;
        }

		public void Execute()
		{
            //
            // Allow for a wait for a debugger to attach
            //
            waitForDebuggerAttach();

            _clientRoot.InitializeService();
            PipeServer.Instance = new PipeServer();
            PipeServer.Instance.Start();
			Pulse.Default       = new Pulse();
			AdminEmail.Default	= new AdminEmail();
			AdminEmail.Default.Initialize(Config.Default.NotifyOptions.Email);
			// The alarm objects take the Pulse instance, so it is created before them.
			AlarmGenerator.Default = new AlarmGenerator(Config.Default, Pulse.Default);
			AlarmReporter.Default  = new AlarmReporter(Pulse.Default);
            TestpointStateDataRecorder.Default = new TestpointStateDataRecorder();
			TestpointStateDataRecorder.Default.Initialize();
				
			this._testpointThreads = new TestpointThreadPool(LibWatchdog.Database.Default);
			_testpointThreads.StartPool();
			// Subscribed only after the pool exists, since Reload uses it.
			AppGlobal.Default.ConfigUpdated += Reload;
            Pulse.Default.StartThread(1000);
		}

		private void Reload()
		{
    		Config.Default.Load(LibWatchdog.Database.Default);
			AlarmGenerator.Default.Reload(Config.Default);
			AdminEmail.Default.Initialize(Config.Default.NotifyOptions.Email);
			_testpointThreads.Reload();
			// The Reloading flag is cleared only after the pool has restarted.
			AppGlobal.Default.Reloading = false;
		}

	    private ClientRoot _clientRoot = new ClientRoot();

        #region "Wait for debugger attach to service"
        /// <summary>
        /// Reads a wait in seconds from the Watchdog registry key; a missing or unparsable value
        /// means no wait. During up to that many one-second steps, a debugger that attaches
        /// triggers a break and ends the wait.
        /// </summary>
        private static void waitForDebuggerAttach()
        {
            int wait = 0;
            try
            {
                using (RegistryKey rkWD = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\8e6Watchdog", false))
                {
                    if (rkWD != null)
                    {
                        string sWait = (string)rkWD.GetValue("ServiceDebuggerAttachWait", "0");
                        wait = int.Parse(sWait, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch
            {
                // Ah, nothing in the registry, nothing to do
            }

            // No wait, or less
            if (wait <= 0) return;

            // Do the wait, then break
            for (int i = 0; i < wait; ++i)
            {
                if (System.Diagnostics.Debugger.IsAttached == true)
                {
                    System.Diagnostics.Debugger.Break();
                    break;
                }
                Thread.Sleep(1000);
            }
        }
        #endregion
        public void Shutdown()
		{
            // The pulse thread is stopped first, then the client service, the testpoint threads,
            // the recorder and the alarm reporter.
            Pulse.Default.StopThread(1000);

		    _clientRoot.ShutdownService();
            _testpointThreads.Shutdown();
			TestpointStateDataRecorder.Default.Shutdown(3000);
			AlarmReporter.Default.Shutdown();
		}
	}
}
