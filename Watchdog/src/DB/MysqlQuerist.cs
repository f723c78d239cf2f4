/*
 * Holds one MySqlDataAdapter per added SELECT, all on the same connection, and fills DataSets with
 * invariant locale from them on demand.
 */
using System.Collections;
using System.Globalization;
using System.Data;

using MySql.Data.MySqlClient;

namespace Watchdog.DB
{
    /// <summary>
    /// A class to connect database and execute expected task
    /// the caller should call AddSelectQuery to append expected
    /// query statement.
    /// </summary>
    public class MysqlQuerist : IQueryExecutable 
    {
        private MySqlConnection _con;
        /// <summary>
        /// Adapters in the order AddSelectQuery added them; a query runs only when its adapter
        /// fills.
        /// </summary>
        private ArrayList adapters = new ArrayList();
        public MysqlQuerist(MySqlConnection con, string sql)
        {
            _con = con;
            AddSelectQuery(sql);
        }
        public MysqlQuerist(MySqlConnection con)
        {
            _con = con;
        }
        /// <summary>
        /// Fills only the first added query; with none added it returns an empty DataSet.
        /// </summary>
        public DataSet SelectRow()
        {
            DataSet ret = new DataSet();
            ret.Locale = CultureInfo.InvariantCulture;
            if(adapters.Count>0)
            {
                ((MySqlDataAdapter)adapters[0]).Fill(ret);                
            }
            return ret;
        }
        /// <summary>
        /// One DataSet per added query, in the same order, so callers can index results by the
        /// position at which each query was added.
        /// </summary>
        public ArrayList SelectRows()
        {
            ArrayList ret = new ArrayList();            
            DataSet tmpRet;
            foreach (MySqlDataAdapter adapter in adapters)
            {
                tmpRet = new DataSet();
                tmpRet.Locale = CultureInfo.InvariantCulture;
                adapter.Fill(tmpRet);
                ret.Add(tmpRet); 
            }
            return ret;
        }
        public void AddSelectQuery(string sql)
        {
            MySqlDataAdapter da = new MySqlDataAdapter();
            da.SelectCommand = new MySqlCommand(sql, _con);
            adapters.Add(da);
        }
    }
}
