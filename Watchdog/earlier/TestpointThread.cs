/*
 * Base class for testpoints that poll on a dedicated thread. The thread calls the overridable
 * Pulse, then sleeps the pulse interval, and repeats until Stop is called. Subclasses report
 * through FireUpdated, which pairs a state with one of the Monikers and raises TestpointUpdated to
 * the subscribers.
 */
namespace Watchdog
{
	using System;
	using System.Threading;

	using LibWatchdog;

	abstract class TestpointThread
	{
		/// <summary>
		/// Starts with one default moniker, so single-target subclasses can use index 0 without
		/// calling SetMonikerCount.
		/// </summary>
		TestpointMoniker[] _monikers = new TestpointMoniker[] { new TestpointMoniker() };
		Thread _thread;
		int _pulseInterval = 1000;

		public TestpointMoniker[] Monikers
		{
			get { return _monikers; }
		}

		public void SetMonikerCount(int count)
		{
			if (count == _monikers.Length)
				return; // No change.

			// Existing entries are kept up to the new length, and added slots are null. E.g. going
			// from 1 to 3 keeps slot 0 and leaves slots 1 and 2 empty.
			TestpointMoniker[] newMonikers = new TestpointMoniker[count];
			Array.Copy(_monikers, newMonikers, Math.Min(count, _monikers.Length));
			_monikers = newMonikers;
		}

		public Thread Thread
		{
			get { return _thread; }
		}

		public int PulseInterval
		{
			set { _pulseInterval = value; }
		}

		public class UpdateEventArgs : EventArgs, ICloneable
		{
			public Testpoint Current;
			public TestpointState OldState;

			public UpdateEventArgs(
				TestpointMoniker mon,
				TestpointState newState,
				TestpointState oldState,
				string msg,
				double? value)
			{
				OldState = oldState;
				Current = new Testpoint();
				Current.Moniker = mon;
				Current.State = newState;
				Current.Message = msg;
				Current.TestpointValue = value;
				// LastUpdate is stamped in local time when the event is built.
				Current.LastUpdate = DateTime.Now;
			}
			public UpdateEventArgs() { }

			#region ICloneable Members

			public object Clone()
			{
				UpdateEventArgs newobj = new UpdateEventArgs();
				newobj.Current = (Testpoint)Current.Clone();
				newobj.OldState = OldState;
				return newobj;
			}

			#endregion
		}

		public delegate void UpdateHandler(object sender, UpdateEventArgs e);

		UpdateHandler _event;

		public event UpdateHandler TestpointUpdated
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { _event += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { _event -= value; }
		}

		protected void FireUpdated(
			int monikerIndex,
			TestpointState newState,
			TestpointState oldState,
			string msg,
			double? value)
		{
			if (_event != null)
				try
				{
					// An exception thrown by a subscriber is discarded, so it cannot stop the
					// polling loop.
					_event(this, new UpdateEventArgs(_monikers[monikerIndex], newState, oldState, msg, value));
				}
				catch (Exception) { }
		}

		protected void FireUpdated(
			TestpointState newState,
			TestpointState oldState,
			string msg)
		{
			FireUpdated(0, newState, oldState, msg, null);
		}

		bool _shutdownReq;

		protected TestpointThread()
		{
			_thread = new Thread(threadProc);
			// Resource lookups on the polling thread use English whatever the machine's culture
			// is.
			_thread.CurrentUICulture = new System.Globalization.CultureInfo("en");
		}

		void threadProc()
		{
			while (!_shutdownReq)
			{
				try
				{
					// An exception from Pulse is logged, and the loop goes on to the next
					// interval.
					Pulse();
				}
				catch (Exception ex)
				{
					MyTrace(1, "Exception caught\t{0}", ex.ToString());
				}
				try
				{
					Thread.Sleep(_pulseInterval);
				}
				catch (ThreadInterruptedException)
				{
					// Stop interrupts the thread, so a pending or later sleep throws here and the
					// loop exits without waiting out the interval.
					break;
				}
			}
		}

		protected virtual void MyTrace(int level, string msg, params object[] vargs)
		{
			TraceHelp.Default.Write(TraceHelp.Channel.ThreadPool, level, msg, vargs);
		}

		protected virtual void Pulse() { }

		public virtual void Start()
		{
			_thread.Start();
		}

		public virtual void Stop(int timeoutMS)
		{
			_shutdownReq = true;
			// The interrupt ends a sleep at once. A timeout of zero or less returns without
			// waiting for the thread to end.
			_thread.Interrupt();
			if (timeoutMS > 0)
				_thread.Join(timeoutMS);
		}
	}
}
