using System;
using LibWatchdog;

namespace Watchdog
{
    /// <summary>
    /// The caller might not access the Current Testpoint's content after this Update event
    /// occurred, since the caller enqueued the status data to its internal queue and waiting for
    /// content to get batch process and access the testpoint data again.
    /// </summary>
    public class UpdateEventArgs : EventArgs, ICloneable
    {
        public Testpoint Current;
        public TestpointState OldState;

        /// <summary>
        /// Builds a fresh Testpoint, so the sender's own Testpoint object is not shared. LastUpdate
        /// is local time at construction.
        /// </summary>
        public UpdateEventArgs(TestpointMoniker mon, TestpointState newState, TestpointState oldState, string msg, Double? value)
        {
            OldState = oldState;
            Current = new Testpoint();
            Current.Moniker = mon;
            Current.State = newState;
            Current.Message = msg;
            Current.TestpointValue = value;
            Current.LastUpdate = DateTime.Now;
        }
        /// <summary>
        /// Leaves Current null; Clone uses this and sets Current straight away.
        /// </summary>
        public UpdateEventArgs()
        {
        }

        #region ICloneable Members
        /// <summary>
        /// Current comes from Testpoint.Clone rather than being shared by reference; this requires
        /// Current to be set.
        /// </summary>
        public object Clone()
        {
            UpdateEventArgs e = new UpdateEventArgs();
            e.Current = (Testpoint)Current.Clone();
            e.OldState = this.OldState;
            return e;
        }
        #endregion
    }
}
