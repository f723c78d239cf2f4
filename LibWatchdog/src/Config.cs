/*
 * Holds the program-wide configuration. The host table, HA rows, testpoint options and
 * notification options come from the database through Load and are written back through Save. The
 * data directories and the HA switch are read from the .config as soon as a Config is constructed.
 * Default is a settable static, so callers share whichever instance was last assigned to it. Save
 * expects Load to have run first, because the email options stay null until Load sets them.
 */
using System;
using System.Configuration;

namespace LibWatchdog
{
    /// <summary>
    /// The whole configuration: hosts, HA rows, testpoint options and notification options from
    /// the database; directories and the HA switch from the running program's .config
    /// </summary>
    [Serializable()]
    public class Config : IDisposable
    {
        private static Config _default;
        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static Config Default
        { get { return _default; } set { _default = value; } }

        private Hosts _hosts = new Hosts();
        private HAs _has = new HAs();
        private TestpointOptions _testpointOptions = new TestpointOptions();
        private NotificationOptions _notifyOptions = new NotificationOptions();
        /// <summary>
        /// The field initializers call setting during construction, so a later .config change
        /// reaches only a Config built afterwards.
        /// </summary>
        private string _dataDir = setting("DataDir", "data");
        private string _alertQueueDir = setting("AlertQueueDir", "data\\alertqueue");
        /// <summary>
        /// bool.Parse accepts only "true" or "false" in any letter case; any other EnableHA value
        /// makes the constructor throw FormatException.
        /// </summary>
        private bool _enableHA = bool.Parse(setting("EnableHA", "false"));

        public Hosts Hosts { get { return _hosts; } }
        public HAs HAs { get { return _has; } }
        public TestpointOptions TestpointOptions { get { return _testpointOptions; } }
        public NotificationOptions NotifyOptions { get { return _notifyOptions; } }
        public string DataDir { get { return _dataDir; } }
        public string AlertQueueDir { get { return _alertQueueDir; } }
        public bool EnableHA { get { return _enableHA; } }

        private static string setting(string name, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[name] ?? defaultValue;
            // Only names ending in Dir are resolved against the program folder: an unset DataDir
            // becomes BaseDirectory\data, and Path.Combine returns an absolute value unchanged.
            return name.EndsWith("Dir") ? System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value) : value;
        }

        /// <summary>
        /// Database load procedure
        /// </summary>
        public void Load(Database db)
        {
            if (db == null) { throw new ArgumentNullException("db"); }
            _hosts.Load(db);
            _has.Load(db);
            // Testpoint and email options are loaded into fresh objects and then swapped in,
            // whereas hosts, HA rows and desktop options are reloaded in place.
            TestpointOptions options = new TestpointOptions();
            options.Load(db);
            _testpointOptions = options;
            EmailNotificationConfig email = new EmailNotificationConfig();
            email.Load(db);
            _notifyOptions.Email = email;
            _notifyOptions.Desktop.Load(db);
        }

        /// <summary>
        /// Database save procedure
        /// </summary>
        public void Save(Database db)
        {
            if (db == null) { throw new ArgumentNullException("db"); }
            _hosts.Save(db);
            _testpointOptions.Save(db);
            // Marks the testpoint options unchanged once they are written, as Hosts.Save does for
            // its own rows at its end.
            _testpointOptions.AcceptChanges();
            _notifyOptions.Email.Save(db);
            _notifyOptions.Desktop.Save(db);
        }

        public void Dispose()
        {
            _hosts.Dispose();
            _has.Dispose();
            _testpointOptions.Dispose();
            if (_notifyOptions.Email != null) { _notifyOptions.Email.Dispose(); }
        }
    }

    /// <summary>
    /// Administrator email and desktop notification options
    /// </summary>
    [Serializable()]
    public class NotificationOptions
    {
        private EmailNotificationConfig _email;
        private DesktopNotificationConfig _desktop = new DesktopNotificationConfig();

        public EmailNotificationConfig Email { get { return _email; } set { _email = value; } }
        public DesktopNotificationConfig Desktop { get { return _desktop; } }
    }
}
