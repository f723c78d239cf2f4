/*
 * Lists the events of ClientRoot.Root.EventHistory with time, appliance, testpoint, old and new
 * state and message. Reload rebuilds the list from scratch each time the control becomes visible,
 * so changes made while it stays on screen do not appear. In alerts mode only events whose
 * testpoint is in Warning or Failed are kept.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// The recorded state changes, newest first; a control named Alerts lists only the changes
    /// into Warning or Failed
    /// </summary>
    internal class EventHistory_ctl : UserControl
    {
        internal ListView List = new ListView();

        public EventHistory_ctl()
        {
            List.View = View.Details;
            List.FullRowSelect = true;
            List.Dock = DockStyle.Fill;
            List.Columns.Add("Time", 140);
            List.Columns.Add("Appliance", 140);
            List.Columns.Add("Testpoint", 140);
            List.Columns.Add("Old state", 80);
            List.Columns.Add("New state", 80);
            List.Columns.Add("Message", 300);
            Controls.Add(List);
        }

        internal EventListMode Mode
        {
            // Mode comes from the control's Name; any Name but the Alerts mode text gives the full
            // history.
            get { return Name == User_main.ModeId.Alerts.ToString() ? EventListMode.AlertsOnly : EventListMode.History; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) { Reload(); }
        }

        internal void Reload()
        {
            TestpointEventMessageFormatter fmt = new TestpointEventMessageFormatter(Config.Default);
            // Stops the list from redrawing for every added row.
            List.BeginUpdate();
            List.Items.Clear();
            foreach (TestpointEvent ev in ClientRoot.Root.EventHistory)
            {
                Testpoint tp = ev.Testpoint;
                // The filter checks the state of the event's testpoint, not ev.OldState.
                if (Mode == EventListMode.AlertsOnly && tp.State != TestpointState.Warning && tp.State != TestpointState.Failed) { continue; }
                // An address not among the configured hosts shows the raw host name instead.
                Host host = Config.Default.Hosts.FindByHostAddress(tp.Moniker.Hostname);
                string source;
                // If no friendly name can be formed, the class name is shown, so one bad entry
                // does not stop the reload.
                try { source = fmt.FormatSource(tp.Moniker); }
                catch (Exception) { source = tp.Moniker.TestpoingClass.ToString(); }
                ListViewItem item = new ListViewItem(tp.LastUpdate.ToString(CultureInfo.CurrentCulture));
                item.SubItems.Add(host == null ? tp.Moniker.Hostname : host.FriendlyName);
                item.SubItems.Add(source);
                item.SubItems.Add(Testpoint.GetStateDescription(ev.OldState));
                item.SubItems.Add(tp.GetStateDescription());
                item.SubItems.Add(tp.Message);
                List.Items.Add(item);
            }
            List.EndUpdate();
        }
    }
}
