/*
 * Tries a TCP connection to the testpoint's host and port on each pulse, and turns consecutive
 * failures into Warning or Failed states using the option thresholds.
 */
#pragma warning disable 1591

using LibWatchdog;

namespace Watchdog
{
    // tcpconnect testpoint analyzer thread...
    //   - This needs to be as reliable as possible. 


    internal class TcpConnectTestpointThread : TestpointThread
    {
        private CommonDataset.vw_TestpointOptionRow _opt = null;
        private int port = 0;
        /// <summary>
        /// Consecutive failed connects; any success resets it.
        /// </summary>
        private int _warnCounter = 0;
        private TestpointState _state = TestpointState.Unknown;

        public TcpConnectTestpointThread(int ipPort, CommonDataset.vw_TestpointOptionRow opt)
        {
            this._opt = opt;
            this.PulseInterval = opt.TestFreqSeconds * 1000;
            this.port = ipPort;
        }

        protected override void Pulse()
        {
            var oldState = this._state;
            string host = Monikers[0].Hostname;
            TcpConnect testEndpoint = new TcpConnect(host, port);

            // Connect returns null on success and an error text otherwise; that text is also
            // passed on as the update message.
            string message = testEndpoint.Connect();
            testEndpoint.Dispose();

            if (message == null)
            {
                this._state = TestpointState.OK;
                this._warnCounter = 0;
                MyTrace(4, "TCP Connect for {0}:{1} succeeded.", host, port);
            }
            else
            {
                this.MyTrace(1, "TCP connect failed for {0}:{1} -> {2}", host, port, message);
                // Failed is tested first. With thresholds 2 and 3, one failure leaves the previous
                // state, two give Warning, and three or more give Failed.
                if (++this._warnCounter >= this._opt.FailedStateThreshold)
                {
                    this._state = TestpointState.Failed;
                }
                else
                {
                    if (this._warnCounter >= this._opt.WarningStateThreshold)
                    {
                        this._state = TestpointState.Warning;
                    }
                }
            }
            // Fired on every pulse, whether or not the state changed.
            this.FireUpdated(this._state, oldState, message);
        }
    }
}
