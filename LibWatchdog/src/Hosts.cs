using System;
using System.Data;

namespace LibWatchdog
{
    /// <summary>
    /// Collection of hosts (whole table)
    /// </summary>
    [Serializable()]
    public class Hosts : CommonDataset.vw_HostDataTable
    {
        /// <summary>
        /// Default ctor; creates an empty collection of hosts
        /// </summary>
        public Hosts()
        { }

        /// <summary>
        /// Deserialize ctor
        /// </summary>
        protected Hosts(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        { }

        /// <summary>
        /// Database load procedure; replaces the rows
        /// </summary>
        public void Load(Database db)
        {
            if (db == null) { throw new ArgumentNullException("db"); }
            Clear();
            db.GetDataTable("SELECT * FROM " + DatabaseView.vw_Host.ToString(), this);
        }

        /// <summary>
        /// Database save: added, changed and deleted rows
        /// </summary>
        public void Save(Database db)
        {
            if (db == null) { throw new ArgumentNullException("db"); }
            foreach (CommonDataset.vw_HostRow row in Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    db.ExecUpdate(DatabaseView.vw_Host_d,
                        DatabaseColumn.Host.HostID, row[Columns[DatabaseColumn.Host.HostID.ToString()], DataRowVersion.Original]);
                }
                else if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                {
                    db.ExecUpdate(row.RowState == DataRowState.Added ? DatabaseView.vw_Host_c : DatabaseView.vw_Host_u,
                        DatabaseColumn.Host.HostID, row.HostID,
                        DatabaseColumn.Host.Address, row.Address,
                        DatabaseColumn.Host.FriendlyName, row.FriendlyName,
                        DatabaseColumn.Host.HostType, row.HostType,
                        DatabaseColumn.Host.SqlAuthName, row.IsSqlAuthNameNull() ? null : row.SqlAuthName,
                        DatabaseColumn.Host.SqlAuthPwd, row.IsSqlAuthPwdNull() ? null : row.SqlAuthPwd);
                }
            }
            AcceptChanges();
        }

        /// <summary>
        /// Find a host by its address, or null
        /// </summary>
        public Host FindByHostAddress(string address)
        {
            DataRow[] rows = Select("Address='" + (address ?? string.Empty).Replace("'", "''") + "'");
            return rows.Length > 0 ? new Host((CommonDataset.vw_HostRow)rows[0]) : null;
        }
    }

    /// <summary>
    /// Single host entry
    /// </summary>
    [Serializable()]
    public class Host
    {
        // Wrappee
        private CommonDataset.vw_HostRow _i;

        /// <summary>
        /// Underlying data object; wrappee class
        /// </summary>
        public CommonDataset.vw_HostRow Item
        {
            get { return _i; }
        }

        /// <summary>
        /// Wrapping ctor
        /// </summary>
        public Host(CommonDataset.vw_HostRow i)
        {
            if (i == null) { throw new ArgumentNullException("i"); }
            _i = i;
        }

        /// <summary>
        /// Shortcut: display name
        /// </summary>
        public string FriendlyName
        { get { return Item.FriendlyName; } set { Item.FriendlyName = value; } }

        /// <summary>
        /// Shortcut: product type
        /// </summary>
        public HostType Type
        { get { return (HostType)Item.HostType; } set { Item.HostType = (int)value; } }

        /// <summary>
        /// Shortcut: reporting database account
        /// </summary>
        public string SqlAuthName
        { get { return Item.SqlAuthName; } set { Item.SqlAuthName = value; } }

        /// <summary>
        /// Shortcut: reporting database password
        /// </summary>
        public string SqlAuthPwd
        { get { return Item.SqlAuthPwd; } set { Item.SqlAuthPwd = value; } }
    }
}
