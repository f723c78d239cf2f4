using System;
using System.Windows.Forms;
using System.Threading;
using System.Security.Permissions;
using LibWatchdog;
using Help = LibWatchdog.Help;


namespace User
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // A named mutex shared across the session lets only one copy of the program run; the
            // name must stay the same for the check to work.
            using (Mutex nsm = new Mutex(false, "8e6WDUserRunning"))
            {
                // A zero timeout means a second instance exits at once instead of waiting for the
                // first to close.
                if (!nsm.WaitOne(0, false))
                {
                    return;
                }

                // If the watchdog connection fails to initialize, no form is shown and the mutex
                // is simply released.
                if (WatchdogComm.Default.Init())
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // Only a first argument of exactly "-h" starts the main form hidden.
                    bool hideMainForm = (args.Length > 0 && args[0] == "-h");
                    // Each pass builds the global objects afresh and runs the form; a true result
                    // means the form asked for a restart.
                    while (main_inner(hideMainForm))
                    {
                        hideMainForm = false; //Hide only once.
                        Application.DoEvents();  //Attempt to fix race condition on shutdown.
                    }
                }
                nsm.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns true for a restart, when the globals are torn down so the next pass can recreate
        /// them; on false the pipe and watchdog link are shut down instead.
        /// </summary>
        static bool main_inner(bool hideMainForm)
        {
            //Create the config manager.
            Config.Default = new Config();

            //Initialize the debug trace helper.
            if (TraceHelp.Default == null)
            {
                // The trace helper survives restarts, so it is created only on the first pass.
                TraceHelp.Default = new TraceHelp();
                TraceHelp.Default.Initialize(TraceHelp.ApplicationID.User, null, true);
            }

            //Initialize slideshow/message queue.
            SlideshowQueue.Default = new SlideshowQueue();

            //Initialize Active Alerts Manager.
            ActiveAlertsDlg.Default = new ActiveAlertsDlg();

            //Initialize UI alert manager.
            UI_AlertFSM.Default = new UI_AlertFSM();

            //Give notifications that are not in the Active Alert Dialog to the queue to be displayed.
            WatchdogComm.Default.TestpointStateChanged += OnTestpointStateChange;

            Help help = new Help(); Help.Default = help;

            try
            {
                Help.Default.HasDisposeMethod();

                //Run the main form.
                User_main mainForm = new User_main(hideMainForm);
                // Blocks until the main form closes.
                Application.Run(mainForm);

                bool restart = mainForm.Restart;

                if (restart) //Restart only.
                {
                    //Tear down the easy stuff.
                    WatchdogComm.Default.TestpointStateChanged -= OnTestpointStateChange;
                    UI_AlertFSM.Default.Close();
                    UI_AlertFSM.Default = null;
                    ActiveAlertsDlg.Default.Dispose();
                    ActiveAlertsDlg.Default = null;
                    SlideshowQueue.Default.Shutdown();
                    SlideshowQueue.Default = null;

                    //Delete the global testpoint factory.
                    TestpointFactory.Default = null;

                    //Delete the configuration manager.
                    Config.Default.Dispose();
                    Config.Default = null;
                }
                else //Shutdown only.
                {
                    // The pipe client is stopped before the watchdog link it may depend on; the
                    // argument is passed as a 1000 timeout.
                    PipeClient.Instance.Shutdown(1000);
                    WatchdogComm.Default.Shutdown();
                }
                return restart;
            }
            finally
            {
                // Runs even if the form throws, so the help object is always disposed.
                if (help != null) { help.Dispose(); }
            }
        }

        /// <summary>
        /// Only checks whose new state is Failed are queued for display.
        /// </summary>
        static void OnTestpointStateChange(object sender, WatchdogCommTestpointUpdateEventArgs e)
        {
            if (e.New.State == TestpointState.Failed)
                SlideshowQueue.Default.Add(e.New);
        }

    }
}
