/*
 * Checks that the log loader finished recently. One query takes the latest dblogloader_endtime,
 * and DoResults passes only if that time is later than four hours before now, returning it as an
 * OLE Automation date in resultValue.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;

namespace Watchdog.DB
{
    public class ERLastLogTimeTester : AbstractMysqlDBTester
    {
        int LAST_LOGFILE_AGE_THRESHOLD_HOURS;
        string _server;

        public ERLastLogTimeTester(MySqlConnection con) : base(con)
        {
            _server = con.DataSource;
        }

        protected override void Init()
        {
            Querist.AddSelectQuery(@"SELECT MAX(`dblogloader_endtime`) FROM logdb.infolog_history;");
            // Init runs from the base constructor, before this class's constructor stores _server.
            LAST_LOGFILE_AGE_THRESHOLD_HOURS = 4;
        }

        protected override bool DoResults(ref StringBuilder msg, ref double resultValue)
        {
            DateTime LastFileTime;
            bool bRet;

            try
            {
                LastFileTime = (DateTime)((DataSet)Results[0]).Tables[0].Rows[0][0];
                resultValue = LastFileTime.ToOADate();
                // Example: at 12:00, a last end time of 09:30 is after 08:00 and passes, while
                // 07:45 fails. The failure text gets the threshold in minutes, 4 * 60 = 240.
                if (LastFileTime > DateTime.Now.AddHours(-LAST_LOGFILE_AGE_THRESHOLD_HOURS))
                {
                    msg.AppendLine(Properties.Resources.DatabaseFine);
                    msg.AppendFormat(Properties.Resources.LastLogTime, LastFileTime, DateTime.Now);
                    bRet = true;
                }
                else
                {
                    msg.AppendLine(Properties.Resources.DatabaseFine);
                    msg.AppendFormat(Properties.Resources.LastLogTimeTooOld, LastFileTime, LAST_LOGFILE_AGE_THRESHOLD_HOURS * 60,
                        _server, LastFileTime, DateTime.Now, _server);
                    bRet = false;
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                msg.Append("Exceptions when parsing last log time : ");
                msg.Append(ex);
                bRet = false;
            }
            return bRet;
        }
    }
}
