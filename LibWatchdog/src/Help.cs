/*
 * Wraps a Windows Forms HelpProvider that opens topics from the help source in the Help_URL
 * resource. A topic can be opened directly on demand, or bound to a control as a keyword so the
 * platform shows it when help is requested. Page names get the "preproc\" folder prefix before
 * lookup. A shared instance can be kept in Default.
 */
using System;
using System.Windows.Forms;

namespace LibWatchdog
{
    public class Help : IDisposable
    {
        #region Variables

        HelpProvider _provider;

        /// <summary>
        /// Null until a caller assigns Default; nothing in this class creates it.
        /// </summary>
        static Help _default;
        #endregion

        #region Methods

        public void Launch(Form parent, string pageName)
        {
            // For example, pageName "main.html" opens the topic "preproc\main.html".
            System.Windows.Forms.Help.ShowHelp(parent, Properties.Resources.Help_URL, HelpNavigator.Topic, "preproc\\" + pageName);
        }

        /// <summary>
        /// Open the topic bound to the form (the page of its current view)
        /// </summary>
        public void Launch(Form parent)
        {
            // Uses the keyword that BindContext set on this form, which already carries the
            // "preproc\" prefix, so no prefix is added here.
            System.Windows.Forms.Help.ShowHelp(parent, Properties.Resources.Help_URL, HelpNavigator.Topic, Provider.GetHelpKeyword(parent));
        }

        public void BindContext(Control ctl, string topic)
        {
            // Reassigns the namespace so the bound control points at Help_URL even if a caller
            // changed HelpNamespace through Provider.
            this.Provider.HelpNamespace = Properties.Resources.Help_URL;
            this.Provider.SetShowHelp(ctl, true);
            this.Provider.SetHelpNavigator(ctl, HelpNavigator.Topic);
            this.Provider.SetHelpKeyword(ctl, "preproc\\" + topic);
        }
        #endregion

        #region Properties

        public HelpProvider Provider
        {
            get { return _provider; }
        }
        #endregion

        #region Constructor & Destructor

        public Help()
        {
            this._provider = new HelpProvider();
            this._provider.HelpNamespace = Properties.Resources.Help_URL;
        }

        public bool HasDisposeMethod()
        {
            return true;
        }

        public void Dispose()
        {
            _provider.Dispose();
        }
        #endregion

        #region Static Properties
        public static Help Default
        {
            get
            {
                return _default;
            }
            set
            {
                _default = value;
            }
        }
        #endregion

        #region Nested Type: Content

        /// <summary>
        /// Page names for pageName or topic; the methods add the folder prefix.
        /// </summary>
        public struct Content
        {
            public const string Alerts_window = "alerts-pane.html";
            public const string Cfg_appliances = "appliances-config.html";
            public const string Cfg_notifications = "notification-config.html";
            public const string Cfg_testpoints = "testpoints-config.html";
            public const string History_pane = "history-pane.html";
            public const string Log_pane = "log-pane.html";
            public const string Main = "main.html";
            public const string Status_pane = "status-pane.html";
        }
        #endregion
    }
}
