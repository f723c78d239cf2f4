using System;

namespace LibWatchdog
{
    /// <summary>
    /// A testpoint update with the state it had before
    /// </summary>
    [Serializable()]
    public class TestpointEvent
    {
        private Testpoint _testpoint;
        private TestpointState _oldState;

        public Testpoint Testpoint { get { return _testpoint; } set { _testpoint = value; } }
        public TestpointState OldState { get { return _oldState; } set { _oldState = value; } }
    }

    /// <summary>
    /// The recorded testpoint events, newest first
    /// </summary>
    [Serializable()]
    public class TestpointEventList : CommonDataset.vw_TestpointEventDataTable
    {
        public TestpointEventList()
        { }

        /// <summary>
        /// Deserialize ctor
        /// </summary>
        protected TestpointEventList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        { }

        /// <summary>
        /// Database load procedure; replaces the rows
        /// </summary>
        public void Refresh(Database db)
        {
            if (db == null) { throw new ArgumentNullException("db"); }
            Clear();
            using (System.Data.IDataReader rdr = db.QueryReader(DatabaseView.vw_TestpointEvent))
            {
                Load(rdr);
            }
        }
    }
}
