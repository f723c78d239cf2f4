/*
 * Writes testpoint state changes to the database off the caller's thread. OnTestpointUpdated
 * ignores updates whose state did not change, traces failed ones, and queues a clone under a lock
 * on the queue. The thread started by Initialize drains that queue into a stored procedure, one
 * transaction per item, and pauses 1000 ms between drains. Shutdown sets a flag that the thread
 * reads at the top of each loop, then waits up to the given timeout for the thread to end.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using MySql.Data.MySqlClient;
using LibWatchdog;

namespace Watchdog
{
    class TestpointStateDataRecorder
    {
        /// <summary>
        /// Shared instance read and set through Default; nothing here assigns it.
        /// </summary>
        private static TestpointStateDataRecorder _default;

        public static TestpointStateDataRecorder Default
        {
            get { return TestpointStateDataRecorder._default; }
            set { TestpointStateDataRecorder._default = value; }
        }

        /// <summary>
        /// Filled by OnTestpointUpdated and emptied by the recording thread; every access takes a
        /// lock on the queue itself.
        /// </summary>
        private Queue<UpdateEventArgs> _queue = new Queue<UpdateEventArgs>();
        private Thread _thread;
        private Boolean _shutdownReq;

        public TestpointStateDataRecorder()
        {
        }

        /// <summary>
        /// Requires Initialize to have created the thread. The thread saves what is still queued
        /// before it ends; Join may time out before that.
        /// </summary>
        public void Shutdown(int timeout)
        {
            _shutdownReq = true;
            if (_thread.IsAlive)
            {
                _thread.Join(timeout);
            }
        }

        private void threadProc()
        {
            // One Database is opened for the life of the thread and shared by every save; it is
            // disposed when the loop ends.
            using (Database db = new Database())
            {
                db.Open();

                // Every queued item is saved in each loop, which then sleeps 1000 ms. The shutdown
                // flag is read before the queue is drained, so what was queued before Shutdown
                // is still saved.
                bool stop = false;
                while (!stop)
                {
                    stop = _shutdownReq;
                    try
                    {
                        UpdateEventArgs e;
                        do
                        {
                            e = null;
                            // Only the dequeue is under the lock, so the save below runs without
                            // blocking callers that enqueue.
                            lock (_queue)
                            {
                                if (_queue.Count > 0)
                                {
                                    e = _queue.Dequeue();
                                }
                            }

                            if (e != null)
                            {
                                saveItem(db, e);
                            }
                        }
                        while (e != null);
                    }
                    catch (Exception)
                    {
                        // ignore most any exception saving state data
                    }

                    try
                    {
                        // No sleep after the final drain, so the thread ends as soon as the last
                        // pass over the queue is done.
                        if (!stop)
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        // ignore thread interruption
                    }
                }
            }
        }

        static private void MyTrace(int lev, String msg, params object[] vargs)
        {
            TraceHelp.Default.Write(TraceHelp.Channel.Monitor, lev, msg, vargs);
        }

        private static void saveItem(Database db, UpdateEventArgs tp)
        {
            // Unknown to OK is skipped, so a testpoint coming up healthy leaves no row; Unknown to
            // any other state is saved.
            if (tp.OldState == TestpointState.Unknown &&
                tp.Current.State == TestpointState.OK)
            {
                // Don't record from unknown to good state
                return;
            }

            using (MySqlTransaction trans = db.RawConnection.BeginTransaction())
            {
                try
                {
                    MySqlCommand cmd = db.CreateCommand(DatabaseView.vw_TestpointEvent_c, trans);

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("x_hostAddr", tp.Current.Moniker.Hostname);
                    cmd.Parameters.AddWithValue("x_tpClass", (int) tp.Current.Moniker.TestpoingClass);
                    cmd.Parameters.AddWithValue("x_tpInstance", tp.Current.Moniker.TestpointInstance);
                    cmd.Parameters.AddWithValue("x_newState", (int) tp.Current.State);
                    cmd.Parameters.AddWithValue("x_oldState", (int) tp.OldState);
                    // A null message is stored as empty text, and a longer one is cut to its first
                    // 255 characters, so a 300-character message loses its last 45.
                    cmd.Parameters.AddWithValue("x_Message", tp.Current.Message == null ? "" : tp.Current.Message.Substring(0, Math.Min(255, tp.Current.Message.Length)));
                    // The local LastUpdate is converted to UTC and passed as an OLE Automation
                    // date number.
                    cmd.Parameters.AddWithValue("x_timestamp_Z", tp.Current.LastUpdate.ToUniversalTime().ToOADate());

                    if (tp.Current.TestpointValue.HasValue)
                    {
                        cmd.Parameters.AddWithValue("x_value", tp.Current.TestpointValue);
                    }
                    else
                    {
                        // DBNull rather than null, so the parameter carries SQL NULL when the
                        // testpoint has no value.
                        cmd.Parameters.AddWithValue("x_value", DBNull.Value);
                    }

                    cmd.ExecuteNonQuery();

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // On failure the insert is rolled back, traced and the item is dropped, not
                    // requeued.
                    MyTrace(1, "saveItem\tException caught\t{0}", ex.ToString());
                    trans.Rollback();
                }
            }

        }


        public void Initialize()
        {
            _thread = new Thread(threadProc);
            _thread.Start();
        }

        public void OnTestpointUpdated(object sender, UpdateEventArgs e)
        {
            // Any exception while filtering or queueing is swallowed, so raising this event never
            // fails here.
            try
            {
                if (e.Current.State == e.OldState)
                {
                    return;
                }

                if (e.Current.State == TestpointState.Failed)
                {
                    // Log failed transition
					string msgEx = e.Current.Message;
					// Gives "Testpoint {moniker} failed." with no message, and "Testpoint
					// {moniker} failed: text" otherwise.
					msgEx = string.IsNullOrEmpty(msgEx) ? "." : ": " + msgEx;

                    MyTrace(1, "Testpoint {0} failed{1}", e.Current.Moniker.ToString(), msgEx);
                }
                lock (_queue)
                {
                    // A clone is queued, built by UpdateEventArgs.Clone with Current cloned, since
                    // the thread reads the item later.
                    _queue.Enqueue((UpdateEventArgs)e.Clone());
                }
            }
            catch
            {
            }
        }
    }
}
