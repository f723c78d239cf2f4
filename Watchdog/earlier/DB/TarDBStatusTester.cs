/*
 * Treats the database as up when a one-row select from mysql.user returns any row. Query errors
 * are handled by the base Run before DoResults is reached.
 */
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;
using LibWatchdog;

namespace Watchdog.DB
{
    public class TarDBStatusTester : AbstractMysqlDBTester
    {
        public TarDBStatusTester(MySqlConnection con) : base(con)
        {
        }

       protected override void Init()
        {
            Querist.AddSelectQuery(@"SELECT host FROM mysql.user limit 1;");
        }

        protected override bool DoResults(ref StringBuilder msg, ref double resultValue)
        {
            if (((DataSet)Results[0]).Tables[0].Rows.Count > 0)
            {
                msg.Append(Watchdog.Properties.Resources.DatabaseFine);
                return true;
            }
            else
            {
                msg.Append(Watchdog.Properties.Resources.NoDataReturn);
                return false;
            }
        }
    }
}
