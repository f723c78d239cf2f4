/*
 * Writes testpoint state changes to the database without slowing the polling threads.
 * OnTestpointUpdated, subscribed to each testpoint thread, drops updates whose state did not
 * change and queues a copy under a lock. A worker started by Initialize drains the queue about
 * once a second and writes each item through a stored procedure. Shutdown sets a flag that lets
 * the worker run one last drain before it exits.
 */
namespace Watchdog
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Data;

	using LibWatchdog;
	using System.Data.SqlClient;
	using System.Data.OleDb;

	class TestpointStateDataRecorder
	{
		/// <summary>
		/// The pool binds this instance's handler to every testpoint thread, so it must be assigned
		/// before the pool starts.
		/// </summary>
		static TestpointStateDataRecorder _default;

		public static TestpointStateDataRecorder Default
		{
			get { return _default; }
			set { _default = value; }
		}

		// The state-cahnge events are placed in this queue.
		// A separate thread pulls them out and notrs them in the database
		// in order to avoid impacting the testpoint polling.
		Queue<TestpointThread.UpdateEventArgs> _queue = new Queue<TestpointThread.UpdateEventArgs>();
		Thread _thread;
		bool _shutdownReq;

		public void Shutdown(int timeout)
		{
			// The worker is not interrupted, so it may finish its one-second sleep and the final
			// drain before Join returns or the timeout runs out.
			_shutdownReq = true;
			if (_thread.IsAlive)
				_thread.Join(timeout);
		}

		void threadProc()
		{
			// One connection serves the worker for its whole life and is disposed when the loop
			// ends.
			using (Database _db = new Database())
			{
				_db.Open();
				bool stop = false;
				while (!stop)
				{
					// Read before the queue is drained, so what was queued before Shutdown is
					// still saved.
					stop = _shutdownReq;
					// An exception ends the current drain. Items still queued wait for the next
					// pass, but an item already dequeued is not put back.
					try
					{
						TestpointThread.UpdateEventArgs tp;

						// Every queued item is saved in each pass.
						do
						{
							tp = null;
							lock (_queue)
							{
								if (_queue.Count > 0)
									tp = _queue.Dequeue();
							}

							if (tp != null)
								saveItem(_db, tp);
						}
						while (tp != null);
					}
					catch (Exception) { }

					try
					{
						if (!stop)
							Thread.Sleep(1000);
					}
					catch (ThreadInterruptedException) { }
				}
			}
		}

		static void MyTrace(int lev, string msg, params object[] vargs)
		{
			TraceHelp.Default.Write(TraceHelp.Channel.Db, lev, msg, vargs);
		}

		static void saveItem(Database db, TestpointThread.UpdateEventArgs tp)
		{
			// Each item gets its own transaction, so a failed write is rolled back and logged
			// without touching other items.
			using (OleDbTransaction t = db.RawConnection.BeginTransaction())
			{
				try
				{
					OleDbCommand c = db.CreateCommand(DatabaseView.spU_TestpointState, t);
					c.CommandType = System.Data.CommandType.StoredProcedure;
					c.Parameters.Clear();
					c.Parameters.AddWithValue("x_hostAddr", tp.Current.Moniker.Hostname);
					c.Parameters.AddWithValue("x_tpClass", (int)tp.Current.Moniker.TestpoingClass);
					c.Parameters.AddWithValue("x_tpInstance", tp.Current.Moniker.TestpointInstance);
					c.Parameters.AddWithValue("x_newState", (int)tp.Current.State);
					c.Parameters.AddWithValue("x_oldState", (int)tp.OldState);
					// A null message is stored as an empty string, and a longer one is cut to its
					// first 255 characters.
					c.Parameters.AddWithValue("x_Message", tp.Current.Message == null ? "" : tp.Current.Message.Substring(0, Math.Min(255, tp.Current.Message.Length)));
					// The local timestamp is converted to UTC and sent as an OLE Automation date,
					// a double counting days.
					c.Parameters.AddWithValue("x_timestamp_Z", tp.Current.LastUpdate.ToUniversalTime().ToOADate());
					if (tp.Current.TestpointValue != null)
						c.Parameters.AddWithValue("x_value", tp.Current.TestpointValue);
					else
						c.Parameters.AddWithValue("x_value", System.DBNull.Value);

					int rc = c.ExecuteNonQuery();
					// A row count other than 1 is only traced, and the transaction is still
					// committed.
					if (rc == 1)
						MyTrace(4, "saveItem\tSaving new db event for {0}: {1}=>{2}", tp.Current.Moniker, tp.OldState, tp.Current.State);
					else
						MyTrace(1, "saveItem\tExecuteNonQuery reports {0} rows updated for {1}", rc, tp.Current.Moniker);
					t.Commit();
				}
				catch (Exception ex)
				{
					MyTrace(1, "saveItem\tException caught\t{0}", ex.ToString());
					t.Rollback();
				}
			}
		}

		public void Initialize()
		{
			_thread = new Thread(threadProc);
			_thread.Start();
		}

		public void OnTestpointUpdated(object sender, TestpointThread.UpdateEventArgs e)
		{
			try
			{
				// filter out non-state-change events.
				if (e.Current.State == e.OldState)
					return;

				// Failures are traced when they arrive, before the queued write reaches the
				// database.
				if (e.Current.State == TestpointState.Fail)
				{
					string detail = e.Current.Message;
					detail = string.IsNullOrEmpty(detail) ? "." : ": " + detail;

					MyTrace(1, "Testpoint {0} failed{1}",
						e.Current.Moniker.ToString(), detail);
				}
				// A clone is queued rather than e, so the worker holds its own UpdateEventArgs and
				// not the instance other handlers received.
				lock (_queue)
					_queue.Enqueue((TestpointThread.UpdateEventArgs)e.Clone());
			}
			catch
			{

			}
		}
	}
}
