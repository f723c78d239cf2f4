using System;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// A testpoint update pushed by the service: the testpoint as it is now and its state before
    /// </summary>
    public class WatchdogCommTestpointUpdateEventArgs : EventArgs
    {
        public Testpoint New;
        public TestpointState OldState;
    }

    /// <summary>
    /// The client's link to the service: the remoting root for the configuration and states, and
    /// the pipe that pushes every testpoint update
    /// </summary>
    public class WatchdogComm
    {
        private static WatchdogComm _default = new WatchdogComm();
        public static WatchdogComm Default
        { get { return _default; } }

        /// <summary>
        /// A testpoint changed state (TP_STATECHANGE); raised on the pipe thread
        /// </summary>
        public event EventHandler<WatchdogCommTestpointUpdateEventArgs> TestpointStateChanged;
        /// <summary>
        /// Every pushed update, changed or not; raised on the pipe thread
        /// </summary>
        public event EventHandler<WatchdogCommTestpointUpdateEventArgs> TestpointUpdated;

        /// <summary>
        /// Reach the service and start reading its pushes; false when the service is not there
        /// </summary>
        public bool Init()
        {
            try
            {
                ClientRoot.Root.TestConn();
                PipeClient.Instance = new PipeClient();
                PipeClient.Instance.MessageReceived += onMessage;
                PipeClient.Instance.Start();
                return true;
            }
            catch (Exception x)
            {
                if (TraceHelp.Default != null) { TraceHelp.Default.Write(TraceHelp.Channel.General, TraceHelp.Event.Error, "WatchdogComm.Init\t{0}", x.Message); }
                return false;
            }
        }

        /// <summary>
        /// The service's configuration
        /// </summary>
        public Config Config
        {
            get { return ClientRoot.Root.Config; }
        }

        private void onMessage(WDMessage msg)
        {
            TestpointEvent te = (TestpointEvent)msg.Payload;
            WatchdogCommTestpointUpdateEventArgs e = new WatchdogCommTestpointUpdateEventArgs { New = te.Testpoint, OldState = te.OldState };
            if (TestpointUpdated != null) { TestpointUpdated(this, e); }
            if (msg.Code == MessageCode.TP_STATECHANGE && TestpointStateChanged != null) { TestpointStateChanged(this, e); }
        }

        public void Shutdown()
        {
            TestpointStateChanged = null;
            TestpointUpdated = null;
        }
    }
}
