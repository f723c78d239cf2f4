/*
 * Shows testpoint updates pushed through WatchdogComm.Default as rows of time, testpoint, state
 * and message, newest at the top. The event handler passes each update to the UI thread with
 * BeginInvoke, where add inserts and trims. The constructor subscribes and Dispose unsubscribes.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// The log pane: testpoint updates as the service pushes them, newest first
    /// </summary>
    internal class Ctrl_mon_activity : UserControl
    {
        /// <summary>
        /// Once the list holds 1001 rows, the oldest, at index 1000, is removed.
        /// </summary>
        private const int MaxItems = 1000;
        internal ListView List = new ListView();

        public Ctrl_mon_activity()
        {
            List.View = View.Details;
            List.FullRowSelect = true;
            List.Dock = DockStyle.Fill;
            List.Columns.Add("Time", 140);
            List.Columns.Add("Testpoint", 220);
            List.Columns.Add("State", 80);
            List.Columns.Add("Message", 360);
            Controls.Add(List);
            WatchdogComm.Default.TestpointUpdated += onUpdate;
        }

        private void onUpdate(object sender, WatchdogCommTestpointUpdateEventArgs e)
        {
            // Updates that arrive before the control has a window handle are dropped, since
            // BeginInvoke needs one.
            if (IsHandleCreated) { BeginInvoke(new Action<Testpoint>(add), e.New); }
        }

        private void add(Testpoint tp)
        {
            ListViewItem item = new ListViewItem(tp.LastUpdate.ToString(CultureInfo.CurrentCulture));
            item.SubItems.Add(tp.Moniker.ToString());
            item.SubItems.Add(tp.GetStateDescription());
            item.SubItems.Add(tp.Message);
            List.Items.Insert(0, item);
            if (List.Items.Count > MaxItems) { List.Items.RemoveAt(MaxItems); }
        }

        protected override void Dispose(bool disposing)
        {
            WatchdogComm.Default.TestpointUpdated -= onUpdate;
            base.Dispose(disposing);
        }
    }
}
