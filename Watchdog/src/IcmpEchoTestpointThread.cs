using System;

using System.Net.NetworkInformation;
using LibWatchdog;
using Watchdog.Properties;

namespace Watchdog
{
    class IcmpEchoTestpointThread : TestpointThread
    {
        const int timeout = 3000;
        private TestpointState _state = TestpointState.Unknown;
        private CommonDataset.vw_TestpointOptionRow _opt;

        /// <summary>
        /// the number of ping failures which have occurred since the last ping success.
        /// </summary>
        private int _warningCount;
        private Ping _pingSender = new Ping();
        
        public IcmpEchoTestpointThread(CommonDataset.vw_TestpointOptionRow opt)
        {
			_opt = opt;
			// TestFreqSeconds is in seconds and PulseInterval in milliseconds, so 30 becomes
			// 30000.
			PulseInterval = _opt.TestFreqSeconds * 1000;			
        }

        

        protected override void Pulse()
        {
            TestpointState was = _state;
			string msg;
			try
			{
				PingReply reply = _pingSender.Send(Monikers[0].Hostname, timeout);

				if (reply.Status == IPStatus.Success)
				{
					_state = TestpointState.OK;
					_warningCount = 0;
					// reply was good, so reset warning counter and continue

					msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.PingResult,
						Monikers[0].ToString(), Resources.OK);
				}
				else
				{
					// The failed threshold is checked first, so it wins when both are reached.
					// With Warning 2 and Failed 3, the first failure keeps the prior state, the
					// second gives Warning and the third Failed.
					if ((++_warningCount) >= _opt.FailedStateThreshold)
					{
						_state = TestpointState.Failed;
					}
					else if (_warningCount >= _opt.WarningStateThreshold)
					{
						_state = TestpointState.Warning;
					}
					msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.PingResult,
						Monikers[0].ToString(), reply.Status);
				}

				MyTrace(4, msg);

			}
			catch (Exception ex)
			{				
				// An exception counts as a failed reply; its message is reported.
				if ((++_warningCount) >= _opt.FailedStateThreshold)
				{
					_state = TestpointState.Failed;
				}
				else if (_warningCount >= _opt.WarningStateThreshold)
				{
					_state = TestpointState.Warning;
				}
				msg = ex.Message;
			}

			// Fires on every pulse, whether or not the state changed.
			FireUpdated(_state, was, msg);
        }
    }
}
