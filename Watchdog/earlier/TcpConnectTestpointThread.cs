/*
 * Each pulse tries a TCP connection to the port on the first moniker's host and reports Pass,
 * Warning or Fail through the base update event, counting consecutive failures so one drop does
 * not change the state at once.
 */
namespace Watchdog
{
	using LibWatchdog;

	class TcpConnectTestpointThread : TestpointThread
	{
		private CommonDataset.vw_TestpointOptionRow _opt;

		TestpointState _state = TestpointState.Unknown;
		int port;
		int _warnCounter;

		public TcpConnectTestpointThread(int ipPort, CommonDataset.vw_TestpointOptionRow opt)
		{
			_opt = opt;
			PulseInterval = opt.TestFreqSeconds * 1000;
			port = ipPort;
		}

		protected override void Pulse()
		{
			TestpointState oldState = _state;
			string host = Monikers[0].Hostname;

			TcpConnect tc = new TcpConnect( host, port );
			var connectResult = tc.Connect();
			tc.Dispose();
			if( connectResult == null )
			{
				_state = TestpointState.Pass;
				_warnCounter = 0;	// Reset our persistence counter.
				MyTrace( 4, "TCP Connect for {0}:{1} succeeded.", host, port );
			}
			else
			{
				MyTrace( 1, "TCP connect failed for {0}:{1} -> {2}", host, port, connectResult );
				// Below the warning threshold the previous state is kept. E.g. warning 2 and fail
				// 4: the first failure keeps Pass, the second gives Warning, the fourth gives
				// Fail.
				if( ++_warnCounter >= _opt.FailedStateThreshold )
					_state = TestpointState.Fail;			// Assert FAIL state
				else if( _warnCounter >= _opt.WarningStateThreshold )
					_state = TestpointState.Warning;	// Assert WARNING state
			}

			base.FireUpdated( _state, oldState, connectResult );
		}
	}
}
