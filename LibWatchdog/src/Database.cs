using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;

namespace LibWatchdog
{
    /// <summary>
    /// Access to the watchdog database (MariaDB). Views are read by name, the stored queries
    /// (create/update/delete) are stored procedures whose parameters are named x_ + column.
    /// </summary>
    public class Database : IDisposable
    {
        /// <summary>
        /// Name of the connection string in the running program's .config
        /// </summary>
        public const string ConnectionStringName = "Watchdog.Properties.Settings.wd_data";

        private static Database _default;
        private MySqlConnection _con;

        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static Database Default
        { get { return _default; } set { _default = value; } }

        /// <summary>
        /// Create and open a database connection
        /// </summary>
        public static Database CreateAndOpen()
        {
            Database db = new Database();
            db.Open();
            return db;
        }

        private static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString; }
        }

        /// <summary>
        /// Open the connection kept for transactions (RawConnection)
        /// </summary>
        public void Open()
        {
            _con = new MySqlConnection(ConnectionString);
            _con.Open();
        }

        /// <summary>
        /// The open connection
        /// </summary>
        public MySqlConnection RawConnection
        { get { return _con; } }

        public void Dispose()
        {
            if (_con != null) { _con.Dispose(); _con = null; }
        }

        // Single statements run on their own pooled connection, so threads sharing Default
        // don't interleave on RawConnection.
        private static MySqlCommand newCommand(string sql)
        {
            MySqlConnection con = new MySqlConnection(ConnectionString);
            con.Open();
            return new MySqlCommand(sql, con);
        }

        public object QueryScalar(string sql)
        {
            using (MySqlCommand cmd = newCommand(adaptSql(sql, cmdParams: null)))
            using (cmd.Connection)
            {
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Read a view; closing the reader closes its connection
        /// </summary>
        public IDataReader QueryReader(DatabaseView view)
        {
            MySqlCommand cmd = newCommand("SELECT * FROM " + view.ToString());
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public DataTable GetDataTable(string sql, DataTable table)
        {
            using (MySqlCommand cmd = newCommand(adaptSql(sql, cmdParams: null)))
            using (cmd.Connection)
            using (IDataReader rdr = cmd.ExecuteReader())
            {
                table.Load(rdr);
            }
            return table;
        }

        /// <summary>
        /// Run a stored query with (column, value) pairs
        /// </summary>
        public int ExecUpdate(DatabaseView view, params object[] columnValuePairs)
        {
            using (MySqlCommand cmd = newCommand(view.ToString()))
            using (cmd.Connection)
            {
                cmd.CommandType = CommandType.StoredProcedure;
                AddParameters(cmd.Parameters, columnValuePairs);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Run SQL text with (parameter name, value) pairs
        /// </summary>
        public int ExecUpdate(string sql, params object[] nameValuePairs)
        {
            using (MySqlCommand cmd = newCommand(null))
            using (cmd.Connection)
            {
                cmd.CommandText = adaptSql(sql, cmd.Parameters);
                for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
                {
                    cmd.Parameters["@" + nameValuePairs[i]].Value = nameValuePairs[i + 1];
                }
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Run SQL text on RawConnection inside a transaction
        /// </summary>
        public int ExecUpdate(string sql, MySqlTransaction trans)
        {
            using (MySqlCommand cmd = new MySqlCommand(adaptSql(sql, cmdParams: null), _con, trans))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A stored query command on RawConnection, bound to the transaction
        /// </summary>
        public MySqlCommand CreateCommand(DatabaseView view, MySqlTransaction trans)
        {
            MySqlCommand cmd = new MySqlCommand(view.ToString(), _con, trans);
            cmd.CommandType = CommandType.StoredProcedure;
            return cmd;
        }

        /// <summary>
        /// Add (column, value) pairs as parameters x_column
        /// </summary>
        public void AddParameters(MySqlParameterCollection parameters, params object[] columnValuePairs)
        {
            for (int i = 0; i + 1 < columnValuePairs.Length; i += 2)
            {
                object value = columnValuePairs[i + 1];
                if (value is Enum) { value = Convert.ToInt32(value); }
                parameters.AddWithValue("x_" + columnValuePairs[i], value ?? DBNull.Value);
            }
        }

        // Access syntax: a leading "PARAMETERS name type, ...;" declares parameters, and names
        // stand in brackets. Declared names become @name parameters, brackets backquotes.
        private static string adaptSql(string sql, MySqlParameterCollection cmdParams)
        {
            List<string> declared = new List<string>();
            Match m = Regex.Match(sql, @"^\s*PARAMETERS\s+([^;]*);", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                foreach (string decl in m.Groups[1].Value.Split(','))
                {
                    declared.Add(Regex.Match(decl, @"^\s*\[?(\w+)\]?").Groups[1].Value);
                }
                sql = sql.Substring(m.Length);
            }
            foreach (string name in declared)
            {
                sql = Regex.Replace(sql, @"\[" + name + @"\]|\b" + name + @"\b", "@" + name);
                if (cmdParams != null) { cmdParams.Add(new MySqlParameter("@" + name, null)); }
            }
            return Regex.Replace(sql, @"\[(\w+)\]", "`$1`").Trim();
        }
    }
}
