/*
 * Runs registered callbacks on one background thread at a fixed interval. Register stamps each
 * handler with the current tick count. Each round copies the list under its lock and calls the
 * handlers one after another, each with the milliseconds since its registration or its last true
 * return. StopThread sets the event the thread waits on between rounds, then joins the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LibWatchdog
{
    /// <summary>
    /// One thread that calls every registered handler each interval with the milliseconds since
    /// that handler last returned true
    /// </summary>
    public class Pulse
    {
        /// <summary>
        /// Return true when the pulse was acted on; elapsed counts again from then
        /// </summary>
        public delegate bool PulseHandler(object state, int elapsedMs);

        private class Registration
        {
            public PulseHandler Handler;
            public object State;
            public int LastTick;
        }

        private static Pulse _default;
        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static Pulse Default
        { get { return _default; } set { _default = value; } }

        private List<Registration> _handlers = new List<Registration>();
        private Thread _thread;
        private ManualResetEvent _stop = new ManualResetEvent(false);

        public void Register(PulseHandler handler, object state)
        {
            lock (_handlers)
            {
                _handlers.Add(new Registration { Handler = handler, State = state, LastTick = Environment.TickCount });
            }
        }

        public void StartThread(int intervalMs)
        {
            // Clearing the stop signal lets the thread be started again after a StopThread.
            _stop.Reset();
            _thread = new Thread(() => threadProc(intervalMs));
            _thread.IsBackground = true;
            _thread.Start();
        }

        public void StopThread(int timeoutMs)
        {
            _stop.Set();
            if (_thread != null) { _thread.Join(timeoutMs); }
        }

        private void threadProc(int intervalMs)
        {
            // WaitOne returns false when the interval passes and true once StopThread sets the
            // event, so each timeout runs one round and a stop ends the loop.
            while (!_stop.WaitOne(intervalMs))
            {
                Registration[] regs;
                lock (_handlers) { regs = _handlers.ToArray(); }
                foreach (Registration r in regs)
                {
                    try
                    {
                        // The int subtraction stays right across the wrap of
                        // Environment.TickCount. For example, a handler registered at tick 1000
                        // with a 500 ms interval gets about 500 and then 1000 while it returns
                        // false, and about 500 again after returning true. A handler that throws
                        // keeps its old LastTick.
                        if (r.Handler(r.State, Environment.TickCount - r.LastTick))
                        {
                            r.LastTick = Environment.TickCount;
                        }
                    }
                    catch (Exception x)
                    {
                        TraceHelp.Default.Write(TraceHelp.Channel.General, TraceHelp.Event.Error, "Pulse\t{0}", x.ToString());
                    }
                }
            }
        }
    }
}
