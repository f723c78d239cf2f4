/*
 * Shows the testpoints that UI_AlertFSM reports as in alert, with host and testpoint names
 * resolved from the configuration. The dialog subscribes to AlertsChanged lazily, once
 * UI_AlertFSM.Default exists. Each change arrives on another thread and is posted to the UI thread
 * with BeginInvoke. There the list is rebuilt if it is visible, and a new, unsuppressed alert may
 * pop the window up or beep as the desktop options say.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using LibWatchdog;
using Help = LibWatchdog.Help;

namespace User
{
    /// <summary>
    /// Lists the testpoints now in alert; pops up and beeps on a new alert as the desktop options
    /// say. Closing it only hides it.
    /// </summary>
    internal class ActiveAlertsDlg : Form
    {
        public static ActiveAlertsDlg Default { get; set; }

        internal readonly ListView AlertList = new ListView();
        private UI_AlertFSM _fsm;

        public ActiveAlertsDlg()
        {
            Text = "Active alerts";
            ClientSize = new Size(640, 300);
            StartPosition = FormStartPosition.CenterScreen;
            AlertList.View = View.Details;
            AlertList.Dock = DockStyle.Fill;
            AlertList.FullRowSelect = true;
            AlertList.HideSelection = false;
            AlertList.Columns.Add("Appliance", 120);
            AlertList.Columns.Add("Testpoint", 120);
            AlertList.Columns.Add("State", 70);
            AlertList.Columns.Add("Time", 130);
            AlertList.Columns.Add("Message", 190);
            Controls.Add(AlertList);
            // Close reasons other than the user's, such as application exit, are not cancelled, so
            // the form can still close then.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        /// <summary>Show and activate the window with the list refreshed</summary>
        public void DoPopup()
        {
            RefreshList();
            Visible = true;
            WindowState = FormWindowState.Normal;
            BringToFront();
            Activate();
        }

        /// <summary>Rebuild the list from the alert snapshot</summary>
        internal void RefreshList()
        {
            attach();
            AlertList.BeginUpdate();
            AlertList.Items.Clear();
            // Before UI_AlertFSM exists the list is left empty; a LastUpdate of DateTime.MinValue
            // shows as an empty time cell.
            foreach (Testpoint tp in _fsm != null ? _fsm.Alerts : new Testpoint[0])
            {
                AlertList.Items.Add(new ListViewItem(new string[] {
                    HostName(tp.Moniker.Hostname), TestpointName(tp), tp.GetStateDescription(),
                    tp.LastUpdate == DateTime.MinValue ? String.Empty : tp.LastUpdate.ToString(),
                    tp.Message ?? String.Empty }) { Tag = tp });
            }
            AlertList.EndUpdate();
        }

        /// <summary>The host's friendly name, else its address</summary>
        internal static string HostName(string address)
        {
            try
            {
                Host h = Config.Default.Hosts.FindByHostAddress(address);
                // The null check comes first because the typed row's FriendlyName accessor throws
                // on a database null; any failure, such as no Config yet, falls back to the
                // address.
                if (h != null && !h.Item.IsNull("FriendlyName") && h.FriendlyName.Length > 0) { return h.FriendlyName; }
            }
            catch (Exception) { }
            return address;
        }

        /// <summary>The testpoint's short friendly name, else its moniker text</summary>
        internal static string TestpointName(Testpoint tp)
        {
            try
            {
                string name = TestpointFactory.Default.GetTestpointFriendlyName(tp.Moniker, true);
                if (!String.IsNullOrEmpty(name)) { return name; }
            }
            catch (Exception) { }
            return tp.Moniker.ToString();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // BeginInvoke needs the window handle, so subscribing is tried here as well as on each
            // refresh.
            attach();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Help.Default?.BindContext(this, Help.Content.Alerts_window);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops UI_AlertFSM from calling into a disposed form.
            if (disposing && _fsm != null) { _fsm.AlertsChanged -= onAlertsChanged; _fsm = null; }
            base.Dispose(disposing);
        }

        // UI_AlertFSM.Default is created after this dialog: subscribe once it exists
        private void attach()
        {
            if (_fsm == null && UI_AlertFSM.Default != null && !IsDisposed)
            {
                _fsm = UI_AlertFSM.Default;
                _fsm.AlertsChanged += onAlertsChanged;
            }
        }

        // Pipe thread
        private void onAlertsChanged(object sender, AlertsChangedEventArgs e)
        {
            if (!IsHandleCreated || IsDisposed) { return; }
            // BeginInvoke can still throw InvalidOperationException if the handle is destroyed
            // after the check above; that notice is then dropped.
            try { BeginInvoke((MethodInvoker)delegate { alertsChanged(e); }); }
            catch (InvalidOperationException) { }
        }

        private void alertsChanged(AlertsChangedEventArgs e)
        {
            // The form may be disposed between posting and running this delegate, hence the second
            // check.
            if (IsDisposed || _fsm == null) { return; }
            // A hidden list is not rebuilt here; DoPopup refreshes it before showing.
            if (Visible) { RefreshList(); }
            if (!e.NewAlert || e.Suppressed) { return; }
            DesktopNotificationConfig desktop = _fsm.Desktop;
            if (desktop.PopupEnable) { DoPopup(); }
            if (desktop.BeepEnable)
            {
                try { SystemSounds.Beep.Play(); } catch (Exception) { }
            }
        }
    }
}
