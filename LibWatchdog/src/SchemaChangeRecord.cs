/*
 * Keeps an ordered catalogue of database schema changes, each made of an integer ID, a description
 * and a batch of SQL statements. The static constructor builds this catalogue once into a shared
 * list and sorts it with the newest ID first. IDs come from a counter that goes up in the order
 * records are added, so a new change belongs at the end of the constructor and takes the next
 * number. A caller reads Records and calls ExecSqlCommands on a chosen entry with a Database and
 * an optional transaction, which runs that entry's statements in the order they are listed.
 */
using System;
using System.Collections.Generic;

namespace LibWatchdog
{
    /// <summary>
    /// The struct serves as its own comparer, so any instance can be passed to List.Sort. The
    /// comparison reads only its two arguments, never the instance it is called on.
    /// </summary>
    public struct SchemaChangeRecord : IComparer<SchemaChangeRecord>
    {
        private int schemaChangeID;
        /// <summary>
        /// Statements are stored in execution order. The field is null only for
        /// default(SchemaChangeRecord), because the params constructor gives an empty array when no
        /// commands are passed.
        /// </summary>
        private String[] sqlCommands;
        private String description;

        /// <summary>
        /// The ID fixes where the record falls in the descending sort of Records.
        /// </summary>
        public int SchemaChangeID
        {
            get { return this.schemaChangeID; }
            set { this.schemaChangeID = value; }
        }

        /// <summary>
        /// Execute sql commands
        /// </summary>
        /// <param name="db">Database object</param>
        /// <param name="trans">Current transaction, could be null</param>
        public void ExecSqlCommands(Database db, MySql.Data.MySqlClient.MySqlTransaction trans)
        {
            // The db check comes before the null check on sqlCommands, so a null db throws even
            // for a record that has nothing to run.
            if (db == null)
                throw new ArgumentNullException("db");

            // A record built through the constructor always has a non-null array. This check
            // covers the default struct value, which then runs nothing.
            if (sqlCommands != null)
            {
                // Commands run one by one in array order, each with the same trans, and that order
                // matters: for example, a DROP must run before the CREATE that replaces it. If
                // ExecUpdate throws, the loop stops and the rest of this record's commands are not
                // run.
                foreach (String cmd in sqlCommands)
                    db.ExecUpdate(cmd, trans);
            }
        }

        public String Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// With params, extra string arguments become the command array. For example, (4, "desc",
        /// a, b, c) stores three commands, and (-1, String.Empty) stores an empty array.
        /// </summary>
        public SchemaChangeRecord(int ID, String desc, params String[] commands)
        {
            this.schemaChangeID = ID;
            this.sqlCommands = commands;
            this.description = desc;
        }

        /// <summary>
        /// One static list is shared by all callers. The Records getter returns this same instance,
        /// so any change a caller makes to it is seen everywhere.
        /// </summary>
        private static List<SchemaChangeRecord> records;
        public static List<SchemaChangeRecord> Records
        {
            get { return records; }
        }
        /// <summary>
        /// Runs once, before the type's static members are first used, so Records is already filled
        /// and sorted when first read.
        /// </summary>
        static SchemaChangeRecord()
        {
            records = new List<SchemaChangeRecord>();

            // Each ids++ hands out the current value and then adds one. The first record gets 2,
            // the second 3, and so on up to 15 for the fourteenth record, which is the last one
            // numbered.
            int ids = 2; //starting from 2, 0 and 1 can not be used

            records.Add(
                new SchemaChangeRecord(ids++,
                    "Added DesktopNotifySettings.SuppressUntil",
                    "ALTER TABLE [DesktopNotifySettings] ADD COLUMN [SuppressUntil] DATETIME;"
                )
            );

            records.Add(
                new SchemaChangeRecord(ids++,
                    "Added TestpointEvent.Value",
                    "ALTER TABLE [TestpointEvent] ADD COLUMN [Value] DOUBLE;"
                )
            );

            // Each INSERT adds one TestpointClass row with a fixed Value, here 103 to 105. Later
            // records go on from 106.
            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Added TestpointClass rows for ER SQL testpoints",
                    "INSERT INTO TestpointClass(Name,[Value]) VALUES ('SQL_ER_LastLogTime',103);",
                    "INSERT INTO TestpointClass(Name,[Value]) VALUES ('SQL_ER_DB_DiskUsed',104);",
                    "INSERT INTO TestpointClass(Name,[Value]) VALUES ('SQL_ER_DB_PassedSites',105);"
                    )
            );

            // Both the procedure and the view are dropped and then created again, not altered.
            // Every DROP runs before its matching CREATE, so each name exists again by the end of
            // the batch.
            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Added TestpointEvent.value support to vw_TestpointEvent*",
                    "DROP PROCEDURE vw_TestpointEvent_c",
                    @"CREATE PROCEDURE vw_TestpointEvent_c AS 
                    PARAMETERS x_hostAddr Text (255), x_tpClass Long, x_tpInstance Long, x_newState Long, x_oldState Long, x_Message Text (255), x_timestamp_Z DateTime,x_value double;
                    INSERT INTO TestpointEvent ( TestpointID, NewState, OldState, Message, UpdatedZ,[Value] )
                    SELECT T.TestpointID, x_newState, x_oldState, x_Message, x_timestamp_Z,x_value
                    FROM Host AS H INNER JOIN Testpoint AS T ON H.HostID = T.HostID
                    WHERE (((H.Address)=[x_hostAddr]) AND (([T].[Class])=[x_tpClass]) AND ((T.Instance)=[x_tpInstance]));",
                    "DROP VIEW vw_TestpointEvent",
                    @"CREATE VIEW vw_TestpointEvent AS
                    SELECT Testpoint.TestpointID, Testpoint.HostID, Host.Address AS HostAddr, Testpoint.Class, Testpoint.Instance, TestpointEvent.EventID, TestpointEvent.NewState, TestpointEvent.OldState, TestpointEvent.Message, TestpointEvent.UpdatedZ, TestpointEvent.[Value]
                    FROM (Host INNER JOIN Testpoint ON Host.HostID = Testpoint.HostID) INNER JOIN TestpointEvent ON Testpoint.TestpointID = TestpointEvent.TestpointID;"
                    )
            );

            // The two columns are added before the view and procedures are recreated, because the
            // new definitions select and set SqlAuthName and SqlAuthPwd.
            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Added SqlAuthName and SqlAuthPwd to Host table and associated views/procs",
                    "ALTER TABLE Host ADD COLUMN SqlAuthName TEXT(50);",
                    "ALTER TABLE Host ADD COLUMN SqlAuthPwd TEXT(50);",
                    "DROP VIEW vw_Host;",
                    @"CREATE VIEW vw_Host AS 
                    SELECT Host.HostID, Host.FriendlyName, Host.Address, Host.HostType,Host.SqlAuthName, Host.SqlAuthPwd, HostType.Name AS TypeName, HostType.Value AS TypeValue
                    FROM HostType INNER JOIN Host ON HostType.Value = Host.HostType;",

                    "DROP PROCEDURE vw_Host_u;",
                    @"CREATE PROCEDURE vw_Host_u AS
                    PARAMETERS x_HostID Long, x_Address Text (255), x_FriendlyName Text (255), x_HostType Long, x_SqlAuthName Text(50), x_SqlAuthPwd Text(50);
                    UPDATE Host SET Address = x_Address, FriendlyName = x_FriendlyName, HostType = x_HostType,SqlAuthName=x_SqlAuthName,SqlAuthPwd=x_SqlAuthPwd
                    WHERE HostID=x_HostID;",
                    "DROP PROCEDURE vw_Host_c;",
                    @"CREATE PROCEDURE vw_Host_c AS 
                    PARAMETERS x_HostID Long, x_Address Text (255), x_FriendlyName Text (255), x_HostType Long, x_SqlAuthName TEXT(50), x_SqlAuthPwd TEXT(50);
                    INSERT INTO Host ( HostID, Address, FriendlyName, HostType,SqlAuthName,SqlAuthPwd )
                    SELECT x_HostID, x_Address, x_FriendlyName, x_HostType,x_SqlAuthName,x_SqlAuthPwd;"
                )
            );

            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Set default SqlAuthName and SqlAuthPwd for Host records",
                    "UPDATE Host SET SqlAuthName='ERUser', SqlAuthPwd='ENCRYPTED_PASSWORD_PLACEHOLDER'"
                )
            );

            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Zap damaged record ID for the email notify settings",
                    "UPDATE EmailNotifySettings SET EmailNotifySettingsID=1 WHERE EmailNotifySettingsID=0;"
                )
            );

            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Added TestpointClass rows for TAR SQL testpoints",
                    "INSERT INTO TestpointClass(Name,[Value]) VALUES ('SQL_TAR_DBStatus',106);"
                )
            );

            // Adds one TestpointClass row (107) and one HostType row (6). Record 169 later renames
            // both by those Value keys.
            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Added new Host Type for PBA Appliance",
                    "INSERT INTO TestpointClass(Name,[Value]) VALUES ('PBA_Block',107);",
                    "INSERT INTO HostType(Name,[Value],FriendlyName,Enabled) VALUES ('r3000_pba',6,'R3000 PBA', true);"
                )
            );
            // TestpointEvent rows are deleted before Host rows, and all Host rows are cleared
            // before HostType values 2 and 3 are removed. Value 1 is renamed in place rather than
            // deleted.
            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Use HostType 'R3000' represent all R3000 models, this will delete all previous records",
                    "DELETE * FROM TestpointEvent;",
                    "DELETE * FROM Host;",
                    "UPDATE HostType SET Name='r3000', FriendlyName='R3000' WHERE Value=1;",
                    "DELETE * FROM HostType WHERE Value=2;",
                    "DELETE * FROM HostType WHERE Value=3;"
                )
            );
            // Matches rows by Value rather than Name, so the rename still applies even though the
            // Name set by the earlier record changes here.
            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Rename appliance name R3000 PBA with ProxyBlocker",
                    "UPDATE TestpointClass SET Name='ProxyBlocker_HTTP_Block' WHERE Value=107;",
                    "UPDATE HostType SET FriendlyName='ProxyBlocker' WHERE Value=6;"
                )
            );
            // The HA table is created before the view and procedures that reference it. The
            // HAstateThreshold column is added, then set to 3 on existing rows, and only then used
            // in the recreated vw_TestpointOption and vw_TestpointOption_u.
            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Added HA table, Testpoint State row, and Testpoint Option row",
                    "INSERT INTO TestpointState(NAME,[Value]) VALUES ('HA', 3);",
                    "CREATE TABLE HA (HAID COUNTER PRIMARY KEY, Backup TEXT(128), Node TEXT(128), TaskID TEXT(32), State Byte)",
                    @"CREATE VIEW vw_HA AS 
                    SELECT HA.HAID, HA.Backup, HA.Node, HA.TaskID, HA.State FROM HA;",
                    @"CREATE PROCEDURE vw_HA_c AS 
                    PARAMETERS x_Backup Text (128), x_Node Text (128), x_TaskID TEXT(32), x_State Byte;
                    INSERT INTO HA (Backup, Node, TaskID, State) SELECT x_Backup AS Expr1, x_Node AS Expr2, x_TaskID AS Expr3, x_State AS Expr4;",
                    @"CREATE PROCEDURE vw_HA_u AS 
                    PARAMETERS x_Backup Text (128), x_Node Text (128), x_TaskID TEXT(32), x_State Byte;
                    UPDATE HA SET TaskID = x_TaskID, State = x_State WHERE Backup = x_Backup AND Node = x_Node;",

                    @"CREATE PROCEDURE vw_HA_d AS 
                    PARAMETERS x_HAID Long;
                    Delete * From HA Where HAID = x_HAID;",

                    "ALTER TABLE TestpointOption ADD COLUMN HAstateThreshold Long;",
                    "UPDATE TestpointOption SET HAstateThreshold = 3",

                    "DROP VIEW vw_TestpointOption",
                    @"CREATE VIEW vw_TestpointOption AS
                    SELECT TestpointOption.TestpointOptionID, TestpointOption.HostID, TestpointOption.TestpointClassID, TestpointOption.TestFreqSeconds, TestpointOption.WarningStateThreshold, TestpointOption.FailedStateThreshold, TestpointOption.HAstateThreshold
                    FROM TestpointOption;",

                    "DROP PROCEDURE vw_TestpointOption_u",
                    @"CREATE PROCEDURE vw_TestpointOption_u AS
                    PARAMETERS x_TestpointOptionID Long, x_TestFreqSeconds Long, x_WarningStateThreshold Long, x_FailedStateThreshold Long, x_HAstateThreshold Long;
                    UPDATE TestpointOption AS O SET O.HostID = NULL, O.TestFreqSeconds = x_TestFreqSeconds, O.WarningStateThreshold = x_WarningStateThreshold, O.FailedStateThreshold = x_FailedStateThreshold, O.HAstateThreshold = x_HAstateThreshold
                    WHERE TestpointOptionID=x_TestpointOptionID;",

                    "INSERT INTO TestpointClass(Name,[Value]) VALUES ('CMC',108);"
                )
            );
            // HostType values 301 and 302 are inserted with Enabled set to true.
            records.Add(
                new SchemaChangeRecord(
                    ids++,
                    "Added new Host Type SR and TT",
                    "INSERT INTO HostType(Name,[Value],FriendlyName,Enabled) VALUES ('sr',301,'SR', true);",
                    "INSERT INTO HostType(Name,[Value],FriendlyName,Enabled) VALUES ('tt',302,'TT', true);"
                )
            );

            // vw_TestpointEvent is recreated with ORDER BY UpdatedZ DESC. The statement that
            // follows then deletes the stored events whose OldState is 1 and NewState is 2.
            records.Add(
                 new SchemaChangeRecord(
                     ids++,
                     "Modified Event History to filter out Unknow->OK state change.",
                     "DROP PROCEDURE vw_TestpointEvent",
                    @"CREATE PROCEDURE vw_TestpointEvent AS
                    SELECT Testpoint.TestpointID, Testpoint.HostID, Host.Address AS HostAddr, Testpoint.Class, Testpoint.Instance, TestpointEvent.EventID, TestpointEvent.NewState, TestpointEvent.OldState, TestpointEvent.Message, TestpointEvent.UpdatedZ, TestpointEvent.Value
                    FROM (Host INNER JOIN Testpoint ON Host.HostID = Testpoint.HostID) INNER JOIN TestpointEvent ON Testpoint.TestpointID = TestpointEvent.TestpointID
                    ORDER BY TestpointEvent.UpdatedZ DESC;",
                    "DELETE * FROM TestpointEvent WHERE OldState=1 AND NewState=2;"
                )
            );

            //add an empty one to avoid comparing problems
            records.Add(
                new SchemaChangeRecord(-1, String.Empty)
            );

            // Any instance works as the comparer, so records[0], the ID 2 record before sorting,
            // is used. After the sort the order is 15, 14, …, 2, -1.
            records.Sort(records[0]);
        }

        #region IComparer Members

        public override bool Equals(object obj)
        {
            return true;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public static bool operator ==(SchemaChangeRecord s1, SchemaChangeRecord s2)
        {
            return true;
        }

        public static bool operator !=(SchemaChangeRecord s1, SchemaChangeRecord s2)
        {
            return true;
        }

        /// <summary>
        /// Descending order, the 'Latest' DB schema change record comes first
        /// </summary>
        int IComparer<SchemaChangeRecord>.Compare(SchemaChangeRecord x, SchemaChangeRecord y)
        {
            // Arguments are swapped to get descending order. For example, with x at 15 and y at 2,
            // 2.CompareTo(15) is negative, so 15 sorts before 2.
            return y.schemaChangeID.CompareTo(x.schemaChangeID);
        }
        #endregion
    }
}
