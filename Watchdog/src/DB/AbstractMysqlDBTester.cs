/*
 * Template for a database check. The constructor creates a MysqlQuerist on the connection and
 * calls the subclass's Init to add queries. Run then executes all the queries and hands the
 * DataSets to DoResults, whose bool becomes the result.
 */
using System.Text;
using MySql.Data.MySqlClient;
using LibWatchdog;
using System.Collections;

namespace Watchdog.DB
{
    public abstract class AbstractMysqlDBTester : IDBTestable
    {
        IQueryExecutable _querist;
        ArrayList _results;

        protected abstract void Init();
        protected abstract bool DoResults(ref StringBuilder msg, ref double resultValue);

        protected IQueryExecutable Querist
        {
            get { return _querist; }
            set { _querist = value; }
        }
        protected ArrayList Results
        {
            get { return _results; }
        }

        protected AbstractMysqlDBTester(MySqlConnection con) {
            _querist = new MysqlQuerist(con);
            // Init runs inside the base constructor, before the derived constructor body, so it
            // cannot rely on fields that body sets.
            Init();
        }

        /// <summary>
        /// Explicit implementation, so callers must hold the tester as IDBTestable. _results is
        /// cleared first so a failed query leaves it null. An empty result list fails with
        /// NoDataReturn before DoResults is reached.
        /// </summary>
        bool IDBTestable.Run(out StringBuilder msg, ref double result)
        {
            msg = new StringBuilder();
            _results = null;

            try
            {
                _results = _querist.SelectRows();
                if (_results.Count == 0)
                {
                    msg.Append(Watchdog.Properties.Resources.NoDataReturn);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                // A query exception returns false with the exception's message.
                msg.Append(ex.Message);
                return false;
            }

            return DoResults(ref msg, ref result);
        }

        protected static void Run()
        {
        }

        ~AbstractMysqlDBTester()
        {
        }
    }
}
