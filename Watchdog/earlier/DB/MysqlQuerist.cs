/*
 * Keeps a list of select queries on one shared connection, each in its own MySqlDataAdapter. They
 * run on demand into DataSets whose locale is the invariant culture.
 */
using MySql.Data.MySqlClient;
using System.Data;
using System.Collections;
using System.Globalization;

namespace Watchdog.DB {
    public class MysqlQuerist : IQueryExecutable {
        MySqlConnection _con;
        ArrayList adapters = new ArrayList();

        public MysqlQuerist(MySqlConnection con, string sql) {
            _con = con;
            AddSelectQuery(sql);
        }

        public MysqlQuerist(MySqlConnection con) {
            _con = con;
        }

        public DataSet SelectRow() {
            DataSet ds = new DataSet();
            ds.Locale = CultureInfo.InvariantCulture;
            // Only the first added query runs. With none added, an empty DataSet is returned.
            if (adapters.Count > 0) {
                ((MySqlDataAdapter)adapters[0]).Fill(ds);
            }
            return ds;
        }

        /// <summary>
        /// Returns an ArrayList of DataSets.  One DataSet per query added to this Querist.
        /// </summary>
        public ArrayList SelectRows() {
            ArrayList rlist = new ArrayList();
            // Results follow the order of AddSelectQuery calls, which testers rely on when
            // indexing Results. A Fill that throws discards the sets gathered so far.
            foreach (MySqlDataAdapter adp in adapters) {
                DataSet ds = new DataSet();
                ds.Locale = CultureInfo.InvariantCulture;
                adp.Fill(ds);
                rlist.Add(ds);
            }

            return rlist;
        }

        public void AddSelectQuery(string sql) {
            MySqlDataAdapter adp = new MySqlDataAdapter();
            adp.SelectCommand = new MySqlCommand(sql, _con);
            adapters.Add(adp);
        }
    }
}
