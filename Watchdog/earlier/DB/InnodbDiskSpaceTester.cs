/*
 * Reads free_data_space from the expiration status table and passes while it exceeds a fixed
 * threshold. The parsed value is returned as resultValue on failure as well as success.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;
using System.Globalization;

namespace Watchdog.DB
{
    public class InnodbDiskSpaceTester : AbstractMysqlDBTester
    {
        double FREE_DISK_ALARM_THRESHOLD;

        public InnodbDiskSpaceTester(MySqlConnection con) : base(con)
        {
        }

        protected override void Init()
        {
            Querist.AddSelectQuery(@"SELECT free_data_space FROM logdb.expiration_status;");
            FREE_DISK_ALARM_THRESHOLD = 20971520;	// Kb
        }

        protected override bool DoResults(ref StringBuilder msg, ref double resultValue)
        {
            bool bRet;

            try
            {
                resultValue = double.Parse(((DataSet)Results[0]).Tables[0].Rows[0][0].ToString(),
                    CultureInfo.InvariantCulture);
                // A value equal to the threshold counts as low. The passing message divides by
                // 1048576 and rounds to two places, so 20971520 would print as 20; the low message
                // appends the raw value.
                if (resultValue > FREE_DISK_ALARM_THRESHOLD)
                {
                    msg.AppendFormat(CultureInfo.InvariantCulture, Watchdog.Properties.Resources.DiskSpaceDatabase,
                        Math.Round(resultValue / 1048576, 2).ToString(CultureInfo.InvariantCulture));
                    bRet = true;
                }
                else
                {
                    msg.Append(Watchdog.Properties.Resources.LowDiskDatabase);
                    msg.Append(resultValue);
                    bRet = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an empty result or an unparsable value, fails the check
                // with the exception text.
                msg.Append("Exceptions when parsing disk space : ");
                msg.Append(ex);
                bRet = false;
            }
            return bRet;
        }
    }
}
