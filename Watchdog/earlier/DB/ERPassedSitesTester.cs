/*
 * Computes yesterday's percentage of hits in the PASSED category. The first query gets that
 * category's HitCount and the second the total over all categories, and Results is indexed in that
 * order.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;
using System.Globalization;

namespace Watchdog.DB
{
    public class ERPassedSitesTester : AbstractMysqlDBTester
    {
        public ERPassedSitesTester(MySqlConnection con) : base(con)
        {
        }

        protected override void Init()
        {
            Querist.AddSelectQuery(@"SELECT HitCount FROM logdb.Categories_Yesterday WHERE DisplayID=(SELECT idx FROM logdb.categories WHERE name='PASSED');");
            Querist.AddSelectQuery(@"SELECT SUM(HitCount) FROM logdb.Categories_Yesterday;");
        }

        protected override bool DoResults(ref StringBuilder msg, ref double resultValue)
        {
            double nPass = 0;
            double nTotal = 0;

            try
            {
                // If there is no row for PASSED, the check is reported as disabled and fails
                // without reading the total.
                if (((DataSet)Results[0]).Tables[0].Rows.Count > 0)
                    nPass = double.Parse(((DataSet)Results[0]).Tables[0].Rows[0][0].ToString(), CultureInfo.InvariantCulture);
                else
                {
                    msg.Append(Watchdog.Properties.Resources.PassedSitesDisabled);
                    return false;
                }
                nTotal = double.Parse(((DataSet)Results[1]).Tables[0].Rows[0][0].ToString(), CultureInfo.InvariantCulture);

                // Example: 25 passed of 200 total gives 12.5. A total of 0 yields Infinity or NaN
                // as a double rather than an exception.
                resultValue = (nPass * 100) / nTotal;

                msg.AppendFormat(Watchdog.Properties.Resources.PassedURLRatio, nPass, nTotal);

                return true;
            }
            catch (Exception ex)
            {
                msg.Append("Exception occurred retrieving passed URL count : ");
                msg.Append(ex);
                return false;
            }
        }
    }
}
