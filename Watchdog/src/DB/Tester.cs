/*
 * Defines MySQL health checks on the log and tar databases. Each tester adds its SELECT statements
 * through Querist in Init. In DoResults it reads the returned DataSets from Results by the
 * position at which those queries were added. It then writes a report into msg, stores a number in
 * resultValue where it has one, and returns true only for a healthy outcome. The interfaces
 * describe the shape that a test and a query runner expose.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Globalization;


namespace Watchdog.DB
{
    public interface IDBTestable
    {
        bool Run(out System.Text.StringBuilder msg,
            ref double result);
    }
    public interface IQueryExecutable
    {
        /// <summary>
        /// Execute all selected querys and return one dataset
        /// </summary>
        /// <returns></returns>
        DataSet SelectRow();
        ArrayList SelectRows();
        void AddSelectQuery(String sql);
    }
    /// <summary>
    /// DiskSpaceTester executes a query to get the innodb
    /// free space and alarm user if the total space is 
    /// below a threshold 
    /// </summary>    
    public class InnodbDiskSpaceTester : AbstractMysqlDBTester
    {        
        /// <summary>
        /// Compared against the raw free_data_space value; the report divides by 1048576, so a
        /// value of 31457280 shows as 30.
        /// </summary>
        private double FREE_DISK_ALARM_THRESHOLD;
        public InnodbDiskSpaceTester(MySql.Data.MySqlClient.MySqlConnection con)
            : base(con) 
        {
        }
        protected override void Init()
        {
            Querist.AddSelectQuery(
                "SELECT free_data_space FROM logdb.expiration_status;");
            // Default result Disk_Space is 20971520 = 20GB
            FREE_DISK_ALARM_THRESHOLD = 20971520;
        }
        protected override bool DoResults(ref StringBuilder msg, ref double resultValue)
        {            
            try
            {
                resultValue = double.Parse( 
                    ((DataSet)Results[0]).Tables[0].Rows[0][0].ToString(), 
                    CultureInfo.InvariantCulture);
                // Only strictly greater passes: a value equal to the threshold is reported as low,
                // with the raw number appended after the low-space text.
                if (resultValue > FREE_DISK_ALARM_THRESHOLD)
                {
                    msg.AppendFormat(CultureInfo.InvariantCulture,
                        Properties.Resources.DiskSpaceDatabase, 
                        Math.Round(resultValue/1048576,2).ToString(CultureInfo.InvariantCulture));
                    return true;
                }
                else
                {
                    msg.Append(Properties.Resources.LowDiskDatabase);
                    msg.Append(resultValue);
                }
            }
            catch(Exception e)
            {
                // A missing row or a value that does not parse lands here, so the test fails with
                // the exception text in the message.
                msg.Append("Exceptions when parsing disk space : ");
                msg.Append(e);
            }
            return false;
        }
    }

    /// <summary>
    /// ERLastLogTimeTester executes a query to get the last 
    /// entry in given table, and compares the time with the
    /// current time, if the entry is older than threshold, 
    /// alarm the user
    /// </summary>
    public class ERLastLogTimeTester : AbstractMysqlDBTester
    {
        private Int32 LAST_LOGFILE_AGE_THRESHOLD_HOURS;
        private string _server;
        public ERLastLogTimeTester(MySql.Data.MySqlClient.MySqlConnection con)
            : base(con)
        {
            // Kept from the connection's data source for the too-old report, which names it twice.
            _server = con.DataSource;
        }
        protected override void Init()
        {
            Querist.AddSelectQuery(
                "SELECT MAX(`dblogloader_endtime`) FROM logdb.infolog_history;");
            // Hours; the too-old report gets this value times 60, so 240 for 4.
            LAST_LOGFILE_AGE_THRESHOLD_HOURS = 4;
        }
        protected override bool DoResults(ref StringBuilder msg, ref double resultValue)
        {
            DateTime dbTime;
            try
            {
                dbTime = (DateTime)((DataSet)Results[0]).Tables[0].Rows[0][0];
                // The log time as an OLE Automation date becomes the test's number in both
                // branches.
                resultValue = dbTime.ToOADate();
                // Healthy only if the latest end time is newer than now minus 4 hours; at 12:00,
                // for example, a time of 07:30 is too old.
                if (dbTime > DateTime.Now.AddHours(-LAST_LOGFILE_AGE_THRESHOLD_HOURS))
                {
                    msg.AppendLine(Properties.Resources.DatabaseFine);
                    msg.AppendFormat(Properties.Resources.LastLogTime, dbTime, DateTime.Now);
                    return true;
                }
                else
                {                    
                    msg.AppendLine(Properties.Resources.DatabaseFine);
                    msg.AppendFormat(
                        Properties.Resources.LastLogTimeTooOld, dbTime, LAST_LOGFILE_AGE_THRESHOLD_HOURS * 60,
                        _server, dbTime, DateTime.Now, _server);
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                // Only ArgumentOutOfRangeException is caught, as from indexing Results past its
                // count; other exceptions leave DoResults to its caller.
                msg.Append("Exceptions when parsing last log time : ");
                msg.Append(e);
            }
            return false;
        }
    }

    public class ERPassedSitesTester : AbstractMysqlDBTester
    {
        public ERPassedSitesTester(MySql.Data.MySqlClient.MySqlConnection con)
            : base(con)
        {
        }
        /// <summary>
        /// If the result count of "PASSED" is 0, then the "dbac"
        /// might be disabled, and this tester will return false, and give no alarm.
        /// otherwise the number of "PASSED" URL divided by the number of 
        /// total URL.
        /// </summary>
        protected override void Init()
        {
            Querist.AddSelectQuery(
                "SELECT HitCount FROM logdb.Categories_Yesterday WHERE DisplayID="
                 +"(SELECT idx FROM logdb.categories WHERE name='PASSED');");
            Querist.AddSelectQuery(
                "SELECT SUM(HitCount) FROM logdb.Categories_Yesterday;");
        }
        protected override bool DoResults(ref StringBuilder msg, ref double resultValue)
        {
            double passedCount=0;
            double totalCount=0;
            try
            {
                // No row for the PASSED category ends the test as disabled, returning false before
                // the total is read.
                if (((DataSet)Results[0]).Tables[0].Rows.Count > 0)
                {
                    passedCount = double.Parse(
                        ((DataSet)Results[0]).Tables[0].Rows[0][0].ToString(),
                        CultureInfo.InvariantCulture);                                        
                }
                else
                {
                    msg.Append(Watchdog.Properties.Resources.PassedSitesDisabled);
                    return false;
                }
                // A NULL sum turns into an empty string, which double.Parse rejects, ending in the
                // catch below.
                totalCount = double.Parse(
                    ((DataSet)Results[1]).Tables[0].Rows[0][0].ToString(),
                    CultureInfo.InvariantCulture);
                // Percentage of passed hits: 250 passed of 1000 gives 25. Since the operands are
                // double, a total of 0 yields infinity, or NaN when both are 0, rather than an
                // exception.
                resultValue = passedCount*100/totalCount;
                msg.AppendFormat(Watchdog.Properties.Resources.PassedURLRatio, passedCount, totalCount);
                return true;
            }
            catch (Exception e)
            {
                msg.Append("Exception occurred retrieving passed URL count : ");
                msg.Append(e);
            }
            return false;
        }
    }

    public class TarDBStatusTester : AbstractMysqlDBTester
    {
        public TarDBStatusTester(MySql.Data.MySqlClient.MySqlConnection con)
            : base(con) 
        {
        }

        protected override void Init()
        {
            Querist.AddSelectQuery(
                "SELECT * FROM tar.status limit 1;");
        }
        protected override bool DoResults(ref System.Text.StringBuilder msg, ref double resultValue)
        {
            // Passes if tar.status returns any row; no number is set here, and exceptions are not
            // caught.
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
