using System;
using System.Windows.Forms;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// Drives the tray icon: its text tells how many testpoints are in alert, and a balloon
    /// announces each new alert unless alerts are suppressed
    /// </summary>
    internal class TrayIconFSM
    {
        public static TrayIconFSM Default { get; set; }

        private readonly NotifyIcon _icon;
        private readonly UI_AlertFSM _alerts;
        private readonly Control _ui = new Control();
        private bool _shutdown;

        /// <summary>
        /// Construct on the UI thread: the alert events are marshalled to it through a control
        /// created here (under Mono, SynchronizationContext.Current may post to whichever thread
        /// first created a control)
        /// </summary>
        public TrayIconFSM(NotifyIcon icon, UI_AlertFSM alerts)
        {
            if (icon == null) { throw new ArgumentNullException("icon"); }
            _icon = icon;
            _alerts = alerts;
            IntPtr handle = _ui.Handle;
            if (_alerts != null) { _alerts.AlertsChanged += onAlertsChanged; }
            updateText();
        }

        public void Shutdown()
        {
            _shutdown = true;
            if (_alerts != null) { _alerts.AlertsChanged -= onAlertsChanged; }
            _icon.Visible = false;
            _ui.Dispose();
        }

        private void onAlertsChanged(object sender, AlertsChangedEventArgs e)
        {
            if (_shutdown || _ui.IsDisposed) { return; }
            try { _ui.BeginInvoke((MethodInvoker)delegate { alertsChanged(e); }); }
            catch (InvalidOperationException) { }
        }

        private void alertsChanged(AlertsChangedEventArgs e)
        {
            if (_shutdown) { return; }
            updateText();
            if (!e.NewAlert || e.Suppressed) { return; }
            Testpoint tp = e.Testpoint;
            string text = String.Format("{0}: {1} - {2}", ActiveAlertsDlg.HostName(tp.Moniker.Hostname),
                ActiveAlertsDlg.TestpointName(tp), tp.GetStateDescription());
            if (!String.IsNullOrEmpty(tp.Message)) { text += "\n" + tp.Message; }
            try
            {
                _icon.ShowBalloonTip(5000, Properties.Resources.ProductName, text,
                    tp.State == TestpointState.Failed ? ToolTipIcon.Error : ToolTipIcon.Warning);
            }
            catch (Exception) { }
        }

        private void updateText()
        {
            int n = _alerts != null ? _alerts.Count : 0;
            string text = Properties.Resources.ProductName;
            if (n > 0) { text += String.Format(" - {0} alert{1}", n, n == 1 ? "" : "s"); }
            _icon.Text = text.Length > 63 ? text.Substring(0, 63) : text;
        }
    }
}
