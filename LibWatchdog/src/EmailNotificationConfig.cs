using System;

namespace LibWatchdog
{
    /// <summary>
    /// Container for email administrator config; this is a single-row thing
    /// </summary>
    [Serializable()]
    public class EmailNotificationConfig : CommonDataset.vw_EmailNotifySettingsDataTable
    {
        /// <summary>
        /// Default ctor; creates an empty collection
        /// </summary>
        public EmailNotificationConfig()
        { }

        /// <summary>
        /// Deserialize ctor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EmailNotificationConfig(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        { }

        /// <summary>
        /// Field accessor for singleton data member
        /// </summary>
        public CommonDataset.vw_EmailNotifySettingsRow Item
        { get { return (CommonDataset.vw_EmailNotifySettingsRow)Rows[0]; } }

        /// <summary>
        /// Shortcut field accessor: Is administrator email enabled?
        /// </summary>
        public bool Enabled
        { get { return this.Item.Enabled; } set { this.Item.Enabled = value; } }

        /// <summary>
        /// Shortcut field accessor: Administrator email sender address
        /// </summary>
        public string SenderAddress
        { get { return this.Item.SenderAddress; } set { this.Item.SenderAddress = value; } }

        /// <summary>
        /// Shortcut field accessor: Administrator email recipient address
        /// </summary>
        public string Recipient
        { get { return this.Item.Recipient; } set { this.Item.Recipient = value; } }

        /// <summary>
        /// Shortcut field accessor: Administrator email SMTP port number
        /// </summary>
        public int Port
        { get { return this.Item.Port; } set { this.Item.Port = value; } }

        /// <summary>
        /// Shortcut field accessor: Administrator email SMTP server address, NetBIOS or IPv4
        /// </summary>
        public string ServerAddress
        { get { return this.Item.ServerAddress; } set { this.Item.ServerAddress = value; } }

        /// <summary>
        /// Database load procedure
        /// </summary>
        /// <param name="db"></param>
        public void Load(Database db)
        {
            // As in the other config loaders, a null database is rejected before the view is read.
            if (db == null) { throw new ArgumentNullException("db"); }
            // The view is expected to hold a single row. Item reads Rows[0], so an empty result
            // makes every shortcut accessor throw.
            using (System.Data.IDataReader rdr = db.QueryReader(DatabaseView.vw_EmailNotifySettings))
            {
                this.Load(rdr);
            }
        }

        /// <summary>
        /// Database save
        /// </summary>
        /// <param name="db"></param>
        public void Save(Database db)
        {
            // The update sends no key, so all values come from Rows[0] and any other rows are
            // ignored.
            if (db == null) { throw new ArgumentNullException("db"); }
            // This writes all five fields, whether or not they changed. It throws if the table was
            // never loaded.
            db.ExecUpdate(
                DatabaseView.vw_EmailNotifySettings_u,
                DatabaseColumn.EmailNotifySettings.Enabled, Item.Enabled,
                DatabaseColumn.EmailNotifySettings.Recipient, Item.Recipient,
                DatabaseColumn.EmailNotifySettings.ServerAddress, Item.ServerAddress,
                DatabaseColumn.EmailNotifySettings.Port, Item.Port,
                DatabaseColumn.EmailNotifySettings.SenderAddress, Item.SenderAddress
                );
        }
    }
}
