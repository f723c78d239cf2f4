/*
 * Base for testpoints that run Pulse repeatedly on their own thread, sleeping PulseInterval
 * milliseconds between calls. Subclasses set the interval and moniker count in their constructors
 * and report results through FireUpdated, which raises TestpointUpdated with the moniker at the
 * given index. Start launches the thread; Stop sets the shutdown flag and interrupts the sleep so
 * the loop ends.
 */
using System;
using System.Threading;
using System.Runtime.CompilerServices;

using Watchdog.Properties;

using LibWatchdog;

namespace Watchdog
{
	/// <summary>
	/// subclass this class to implement real Testpoint tests.
	/// </summary>
	abstract class TestpointThread
	{
        /// <summary>
        /// Starts with one moniker so index 0 is valid before SetMonikerCount is called.
        /// </summary>
        TestpointMoniker[] _monikers = new TestpointMoniker[] { new TestpointMoniker() };

        public TestpointMoniker[] Monikers
        {
            get
            {
                return _monikers;
            }
        }

        /// <summary>
        /// Resizes while keeping existing monikers; added slots are null. Example: going from 1 to
        /// 2 keeps index 0 and leaves index 1 null.
        /// </summary>
        public void SetMonikerCount(int count)
        {
            if (count == _monikers.Length)
                return;

            TestpointMoniker[] newMonikers = new TestpointMoniker[count];

            Array.Copy(_monikers, 0, newMonikers, 0, Math.Min(count, _monikers.Length));
            _monikers = newMonikers;
        }

        public delegate void UpdateHandler(object sender, UpdateEventArgs e);
        private Thread _thread = null;
        private UpdateHandler _updateHandler;

        /// <summary>
        /// subclass this class to implement real Tespoint tests.
        /// </summary>
        protected TestpointThread()
        {
            // The thread is created here but does not run until Start.
            _thread = new Thread(new ThreadStart(threadProc));
        }

        public Thread Thread
        {
            get { return _thread; }
        }


        /// <summary>
        /// The 1000 ms default applies unless a subclass sets PulseInterval.
        /// </summary>
        private int _pulseInterval = 1000;

        public int PulseInterval
        {
            set { _pulseInterval = value; }
        }

        private bool _shutdownReq = false;

        public event UpdateHandler TestpointUpdated
        {
            // Add and remove lock the instance so subscribers can change from other threads.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _updateHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _updateHandler -= value; }
        }
        protected void FireUpdated(int monikerIndex, TestpointState newState, TestpointState oldState, string msg, double? value)
        {
            if (_updateHandler != null)
            {
                // Handler exceptions are swallowed so a failing subscriber cannot end the pulse
                // loop; handlers after a throwing one in the invocation list are not called.
                try {
                    _updateHandler(this, new UpdateEventArgs(_monikers[monikerIndex], newState, oldState, msg, value)); 
                }
                catch (Exception) { }
            }
        }
        protected void FireUpdated(TestpointState newState, TestpointState oldState, string msg)
        {
            FireUpdated(0, newState, oldState, msg, null);
        }
        /// <summary>
        /// An exception from Pulse is traced at level 1 and the loop continues; an interrupt during
        /// the sleep ends the loop at once.
        /// </summary>
        private void threadProc()
        {
            while (!_shutdownReq)
            {
                try
                {
                    Pulse();
                }
                catch(Exception e)
                {
                    MyTrace(1, "Exception caught\t{0}", e.ToString());
                }

                try
                {
                    Thread.Sleep(_pulseInterval);
                }
                catch (ThreadInterruptedException)
                {
                    break;
                }
            }
        }

        protected virtual void MyTrace(int level, string msg, params object[] vargs)
        {
            TraceHelp.Default.Write(TraceHelp.Channel.TestpointPlugin, level, msg, vargs);
        }

        protected virtual void Pulse()
        {
        }

        public virtual void Start()
        {
            _thread.Start();
        }

        /// <summary>
        /// Interrupt wakes a sleeping thread at once, while a thread busy in Pulse gets it at its
        /// next blocking wait; a timeout of zero or less returns without waiting.
        /// </summary>
        public virtual void Stop(int timeoutMS)
        {
            _shutdownReq = true;
            _thread.Interrupt();
            if (timeoutMS > 0)
                _thread.Join(timeoutMS);
        }
	}
}
