using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;

namespace LibWatchdog
{
    /// <summary>
    /// Collection of HAs (whole table)
    /// </summary>
    [Serializable()]
    public class HAs : CommonDataset.vw_HADataTable
    {
        /// <summary>
        /// Default ctor; creates an empty collection of HA items
        /// </summary>
        public HAs()
        { }

        /// <summary>
        /// Deserialize ctor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected HAs(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        { }

        /// <summary>
        /// Database load procedure
        /// </summary>
        /// <param name="db"></param>
        public void Load(Database db)
        {
            if (db == null)
            {
                throw new ArgumentNullException("db");
            }

            // The table is cleared first, so a reload replaces the rows rather than appending to
            // them.
            Clear();
            // Calling load from datasource will evaluate DateTime columns as a user preference (Gregorian vs. other locales)
            // This is disastrous when DateTime columns are used under spec rules, so we force load as a well-defined culture
            db.GetDataTable(
                "SELECT * FROM " + DatabaseView.vw_HA.ToString(), this);
        }

        /// <summary>
        /// Find HA items by Node address; this is a 1-M thing
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public HA[] FindByAddress(string address)
        {
            return FindByAddress(address, false);
        }

        /// <summary>
        /// Find HA items by Node or Backup name
        ///  (parameter to differentiate between the two)
        /// </summary>
        /// <param name="address"></param>
        /// <param name="backup"></param>
        /// <returns></returns>
        public HA[] FindByAddress(string address, bool backup)
        {
            // Single quotes are doubled so the value works inside the DataTable filter. A null
            // address searches for the empty string. For example, O'Neil becomes Node='O''Neil'.
            string key = (backup ? "Backup" : "Node") + "='" + (address ?? string.Empty).Replace("'", "''") + "'";
            CommonDataset.vw_HARow[] rows = (CommonDataset.vw_HARow[])Select(key);
            int numrows = rows.Length;
            // An empty match returns null, never an empty array.
            if (numrows > 0)
            {
                HA[] matches = new HA[numrows];
                for (int i = 0; i < numrows; i++)
                { matches[i] = new HA(rows[i]); }
                return matches;
            }
            return null;
        }


        /// <summary>
        /// Remove with filter
        /// </summary>
        /// <param name="node"></param>
        public void Remove(string node)
        {
            // Every row whose Node matches is deleted, both from the database and from this table.
            CommonDataset.vw_HARow[] rows = (CommonDataset.vw_HARow[])Select("Node='" + (node ?? string.Empty).Replace("'", "''") + "'");
            foreach (CommonDataset.vw_HARow dr in rows)
            {
                // The database delete runs before the in-memory removal. If it throws, the row
                // stays in the table.
                Database.Default.ExecUpdate(DatabaseView.vw_HA_d, DatabaseColumn.HA.HAID, dr.HAID);
                Rows.Remove(dr);
            }
        }

        /// <summary>
        /// Add new HA item; non-logged
        /// </summary>
        /// <param name="backup"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public HA Add(string backup, string node)
        {
            // Both names are required, and an empty string is rejected just like null.
            if (string.IsNullOrEmpty(backup)) { throw new ArgumentNullException("backup"); }
            if (string.IsNullOrEmpty(node)) { throw new ArgumentNullException("node"); }

            CommonDataset.vw_HARow row = this.Newvw_HARow();
            row.Backup = backup;
            row.Node = node;

            // Find an appropriate ID for add-new; assume this list is complete,
            //  but start plugging at 1 as first item
            int candidateKey = 1;
            // The new key is one more than the highest HAID in memory, or 1 if the table is empty.
            // For example, IDs 1, 2 and 5 give 6. This assumes the loaded table holds every
            // database row.
            foreach (CommonDataset.vw_HARow temprow in Rows)
            {
                if (temprow.HAID >= candidateKey)
                {
                    candidateKey = temprow.HAID + 1;
                }
            }
            row.HAID = candidateKey;

            // The row must be in the table before Save so that its RowState is Added and the
            // create query is chosen.
            this.Rows.Add(row);
            {
                HA created = new HA(row);
                created.Save();
                return created;
            }
        }
    }

    /// <summary>
    /// Single HA entry
    /// </summary>
    [Serializable()]
    public class HA
    {
        // Wrappee
        private CommonDataset.vw_HARow _i;

        /// <summary>
        /// Underlying data object; wrappee class
        /// </summary>
        public CommonDataset.vw_HARow Item
        {
            get { return _i; }
        }

        /// <summary>
        /// Wrapping ctor
        /// </summary>
        /// <param name="i">wrappee, required</param>
        public HA(CommonDataset.vw_HARow i)
        {
            // The wrapper requires a row, because every shortcut accessor reads through it.
            if (i == null) { throw new ArgumentNullException("i"); }
            _i = i;
        }

        /// <summary>
        /// Shortcut: Backup server
        /// </summary>
        public string Backup
        { get { return Item.Backup; } set { Item.Backup = value; } }

        /// <summary>
        /// Shortcut: Node server
        /// </summary>
        public string Node
        { get { return Item.Node; } set { Item.Node = value; } }

        /// <summary>
        /// Shortcut: Task ID (scheduled task name)
        /// </summary>
        public string TaskID
        { get { return Item.TaskID; } set { Item.TaskID = value; } }

        /// <summary>
        /// Shortcut: Current HA state
        /// </summary>
        public HAState State
        { get { return (HAState)Item.State; } set { Item.State = (int)value; } }

        /// <summary>
        /// Dataset save
        /// </summary>
        public void Save()
        {
            // Only added or modified rows are written. An unchanged, deleted or detached row
            // returns without touching the database.
            DataRowState state = Item.RowState;
            Database db = Database.Default;
            object action = null;
            if (state == DataRowState.Added)
            {
                action = DatabaseView.vw_HA_c;
            }
            else if (state == DataRowState.Modified)
            {
                action = DatabaseView.vw_HA_u;
            }

            if (action == null)
            {
                return;
            }

            //  This is the shared storage procedure; requires Item.State is set via property on entry
            using (MySqlTransaction trans = db.RawConnection.BeginTransaction())
            {
                try
                {
                    // The command is bound to the transaction, and execCreateUpdate commits it.
                    MySqlCommand cmd = db.CreateCommand((DatabaseView)action, trans);
                    execCreateUpdate(db, trans, cmd);
                    // AcceptChanges runs only after the commit, so a failed write leaves the row
                    // marked dirty for the next try.
                    Item.AcceptChanges();
                }
                catch
                {
                    // The exception is passed on after rollback, and the row stays dirty.
                    trans.Rollback();
                    throw;
                }
            }
        }


        // Write the thing
        private void execCreateUpdate(Database db, MySqlTransaction trans, MySqlCommand cmd)
        {
            // The parameter order here must match the order expected by the create and update
            // queries. HAID is never sent.
            db.AddParameters(cmd.Parameters,
                DatabaseColumn.HA.Backup, Item.Backup,
                DatabaseColumn.HA.Node, Item.Node,
                DatabaseColumn.HA.TaskID, Item.TaskID,
                DatabaseColumn.HA.State, Item.State);

            // The commit sits in this helper, so any failure before it means nothing is committed.
            cmd.ExecuteNonQuery();
            trans.Commit();
        }

        /// <summary>
        /// Translate numeric ID to date string
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public static string idToDate(string taskID)
        {
            // The task ID must exactly match the format, for example 20240131235959-123456. The
            // result is formatted in the current culture.
            DateTime date;
            if (DateTime.TryParseExact(
                taskID,
                "yyyyMMddHHmmss-ffffff",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AssumeLocal,
                out date))
            { return date.ToString(); }
            // Any ID that does not parse returns an empty string instead of throwing.
            return string.Empty;
        }
    }
}
