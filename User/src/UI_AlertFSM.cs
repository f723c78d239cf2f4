using System;
using System.Collections.Generic;
using LibWatchdog;

namespace User
{
    /// <summary>
    /// A change to the alert set: the testpoint as it is now, whether it just went into alert and,
    /// for a new alert, whether alerts were suppressed at that moment
    /// </summary>
    internal class AlertsChangedEventArgs : EventArgs
    {
        public Testpoint Testpoint;
        public bool NewAlert;
        public bool Suppressed;
    }

    /// <summary>
    /// The client's alert state: the testpoints now in alert (Warning or Failed), taken from the
    /// service at construction and kept current from its pushes
    /// </summary>
    internal class UI_AlertFSM
    {
        public static UI_AlertFSM Default { get; set; }

        /// <summary>A testpoint went into alert, left it, or changed state within it; raised on the pipe thread</summary>
        public event EventHandler<AlertsChangedEventArgs> AlertsChanged;

        private readonly Dictionary<string, Testpoint> _alerts = new Dictionary<string, Testpoint>();

        public UI_AlertFSM()
        {
            try
            {
                TestpointStates states = ClientRoot.Root.States;
                foreach (string moniker in states.GetMonikerList())
                {
                    Testpoint tp = states.QueryState(moniker);
                    if (tp != null && IsAlert(tp.State)) { _alerts[moniker] = tp; }
                }
            }
            catch (Exception x) { trace("UI_AlertFSM", x); }
            WatchdogComm.Default.TestpointUpdated += onUpdated;
        }

        public static bool IsAlert(TestpointState state)
        {
            return state == TestpointState.Warning || state == TestpointState.Failed;
        }

        /// <summary>Snapshot of the testpoints now in alert, ordered by moniker</summary>
        public Testpoint[] Alerts
        {
            get
            {
                lock (_alerts)
                {
                    List<string> keys = new List<string>(_alerts.Keys);
                    keys.Sort(StringComparer.Ordinal);
                    return keys.ConvertAll(k => _alerts[k]).ToArray();
                }
            }
        }

        public int Count { get { lock (_alerts) { return _alerts.Count; } } }

        /// <summary>Alerts are suppressed until the service's SuppressUntil time; false when it cannot be read</summary>
        public bool Suppressed
        {
            get
            {
                try { return ClientRoot.Root.AlertSupressUntil > DateTime.Now; }
                catch (Exception) { return false; }
            }
        }

        /// <summary>The desktop options of the current configuration (Config.Default may be replaced)</summary>
        public DesktopNotificationConfig Desktop
        {
            get { Config c = Config.Default; return c != null ? c.NotifyOptions.Desktop : new DesktopNotificationConfig(); }
        }

        public void Close()
        {
            WatchdogComm.Default.TestpointUpdated -= onUpdated;
            AlertsChanged = null;
        }

        private void onUpdated(object sender, WatchdogCommTestpointUpdateEventArgs e)
        {
            Testpoint tp = e.New, old;
            if (tp == null) { return; }
            string key = tp.Moniker.ToString();
            bool alert = IsAlert(tp.State), was;
            lock (_alerts)
            {
                was = _alerts.TryGetValue(key, out old);
                if (alert) { _alerts[key] = tp; } else { _alerts.Remove(key); }
            }
            // Only entering, leaving, or a state change within the alert set is news
            if (alert == was && (!alert || old.State == tp.State)) { return; }

            AlertsChangedEventArgs a = new AlertsChangedEventArgs { Testpoint = tp, NewAlert = alert && !was };
            if (a.NewAlert) { a.Suppressed = Suppressed; }
            EventHandler<AlertsChangedEventArgs> h = AlertsChanged;
            if (h == null) { return; }
            foreach (EventHandler<AlertsChangedEventArgs> d in h.GetInvocationList())
            {
                try { d(this, a); }
                catch (Exception x) { trace("UI_AlertFSM.AlertsChanged", x); }
            }
        }

        private static void trace(string where, Exception x)
        {
            if (TraceHelp.Default != null) { TraceHelp.Default.Write(TraceHelp.Channel.General, TraceHelp.Event.Error, "{0}\t{1}", where, x.Message); }
        }
    }
}
