using System;
using System.Data;

namespace LibWatchdog
{
    /// <summary>
    /// A distinct collection of per-testpoint options
    /// </summary>
    [Serializable()]
    public class TestpointOptions : CommonDataset.vw_TestpointOptionDataTable
    {
        /// <summary>
        /// Default ctor; creates an empty collection
        /// </summary>
        public TestpointOptions()
        { }

        /// <summary>
        /// Deserialize ctor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TestpointOptions(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        { }

        /// <summary>
        /// Database load procedure
        /// </summary>
        /// <param name="db"></param>
        public void Load(Database db)
        {
            // A null database is rejected here, before any rows are read.
            if (db == null) { throw new ArgumentNullException("db"); }
            // This adds the rows of the view to whatever rows this table already holds; nothing is
            // cleared first.
            using (IDataReader rdr = db.QueryReader(DatabaseView.vw_TestpointOption))
            {
                this.Load(rdr);
            }
        }

        /// <summary>
        /// Database save
        /// </summary>
        /// <param name="db"></param>
        public void Save(Database db)
        {
            // Every row is passed on, but only modified rows get written. Added and deleted rows
            // are not stored by this method.
            foreach (CommonDataset.vw_TestpointOptionRow row in Rows)
            { saveRow(db, row); }
        }

        /// <summary>
        /// RowState is not reset after the update, so the same row is written again on every later
        /// Save call.
        /// </summary>
        private static void saveRow(Database db, CommonDataset.vw_TestpointOptionRow row)
        {
            // Only the four tuning columns are written, keyed by TestpointOptionID; the row's
            // class is never changed by this method.
            if (row.RowState == DataRowState.Modified)
            {
                db.ExecUpdate(DatabaseView.vw_TestpointOption_u,
                    DatabaseColumn.TestpointOption.TestpointOptionID, row.TestpointOptionID,
                    DatabaseColumn.TestpointOption.TestFreqSeconds, row.TestFreqSeconds,
                    DatabaseColumn.TestpointOption.WarningStateThreshold, row.WarningStateThreshold,
                    DatabaseColumn.TestpointOption.FailedStateThreshold, row.FailedStateThreshold,
                    DatabaseColumn.TestpointOption.HAstateThreshold, row.HAstateThreshold);
            }
        }

        /// <summary>
        /// Find options row by testpoint class
        /// </summary>
        /// <param name="testpointClass"></param>
        /// <returns></returns>
        public CommonDataset.vw_TestpointOptionRow FindByTestpointClass(TestpointClass testpointClass)
        {
            // This is a linear scan that returns the first match. If two rows share a class ID,
            // the later ones are never returned.
            foreach (CommonDataset.vw_TestpointOptionRow row in Rows)
            {
                if (row.TestpointClassID == (int)testpointClass) { return row; }
            }
            // Null means no options row exists for the class, and callers must handle that case.
            return null;
        }
    }
}
