/*
 * Builds and runs one analyzer thread per testpoint, or one per host for the SQL groups, after
 * making sure each testpoint has a database row. Threads report through testpointUpdated, which
 * updates the shared state set and forwards a state change or a plain update to PipeServer, and
 * also through the state data recorder. Reload and Shutdown stop all threads with a bounded wait;
 * Reload then builds a new state set and starts the pool again.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using System.Resources;
using System.Threading;
using LibWatchdog;
using Microsoft.Win32;

namespace Watchdog
{
    // Create a pool of testpoints threads
    internal class TestpointThreadPool
    {
		/// <summary>
		/// Reload replaces the object, so a reference taken earlier keeps the old set.
		/// </summary>
		public TestpointStates Testpoints
		{
			get { return _states; }
		}
		/// <summary>
		/// Opened lazily by the simulator lookup and closed in Shutdown.
		/// </summary>
		private RegistryKey _SimTestpointsRegKey = null;
        private List<TestpointThread> _threads = new List<TestpointThread>();
        private TestpointStates _states = new TestpointStates();
		private LibWatchdog.Database _db = null;

        public TestpointThreadPool(LibWatchdog.Database db)
        {
			_db						   = db;
        }


        public void StartPool()
        {
			// The factory fills the state set first; the database rows and the threads are both
			// built from it.
			TestpointFactory.Default.CreateOrUpdate(_states);
           
			generateDatabaseTestpointRecords(_states, _db);
	
	// Collect all the testpoints
			Dictionary<string, TestpointThread> erSqlThreads = new Dictionary<string, TestpointThread>();

			Dictionary<string, TestpointThread> tarSqlThreads = new Dictionary<string, TestpointThread>();

			Config cfg = Config.Default;

			foreach (Testpoint t in _states.UnsyncData.Values)
			{
				TestpointThread ttTp = null;

				// See if this is a requested simulated testpoint
				if ((ttTp = getTestpointSimulator(t)) != null)
				{
					// Yes it is
					ttTp.Monikers[0] = t.Moniker;
				}
				// LibWatchdog.TestpointGroup.ICMP
				//   - 100
				else if (t.Moniker.TestpoingClass == TestpointClass.IP_Ping)
				{
					ttTp = new IcmpEchoTestpointThread(cfg.TestpointOptions.FindByTestpointClass(TestpointClass.IP_Ping));
					ttTp.Monikers[0] = t.Moniker;
				}
				// LibWatchdog.TestpointGroup.TCP
				//   - 101
				else if (t.Moniker.TestpoingClass == TestpointClass.TCP_Connect)
				{
					ttTp = new TcpConnectTestpointThread(TestpointFactory.Default.GetIpPort(t.Moniker), cfg.TestpointOptions.FindByTestpointClass(TestpointClass.TCP_Connect));
					ttTp.Monikers[0] = t.Moniker;
				}
				// LibWatchdog.TestpointGroup.HTML
				//   - 102
				else if (t.Moniker.TestpoingClass == TestpointClass.HTTP_Block)
				{
					string[] urls = new string[] { Properties.Resources.BlockURL_1, Properties.Resources.BlockURL_2, Properties.Resources.BlockURL_3 };
					ttTp = new BlockPageTestpointThread(urls, cfg.TestpointOptions.FindByTestpointClass(TestpointClass.HTTP_Block));
					ttTp.Monikers[0] = t.Moniker;
				}
                // LibWatchdog.TestpointGroup.HTML
                //   - 107
                else if (t.Moniker.TestpoingClass == TestpointClass.ProxyBlocker_HTTP_Block)
                {
                    string[] urls = new string[] { Properties.Resources.PBAURL_1, Properties.Resources.PBAURL_2, Properties.Resources.PBAURL_3 };
                    // The proxy blocker variant uses its own three URLs but the HTTP_Block
                    // options.
                    ttTp = new BlockPageTestpointThread(urls, cfg.TestpointOptions.FindByTestpointClass(TestpointClass.HTTP_Block));
                    ttTp.Monikers[0] = t.Moniker;
                }
				// LibWatchdog.TestpointGroup.SqlER
				else if (LibWatchdog.TestpointGroup.SqlER.Contains(t.Moniker.TestpoingClass))
				{
					ttTp = addErSqlThread(t.Moniker, erSqlThreads, cfg);
					// Null means the moniker joined an existing host thread, which is already
					// registered.
					if (ttTp == null) continue;
				}
				// LibWatchdog.TestpointGroup.SqlTar
				//   - 106
				else if (t.Moniker.TestpoingClass == TestpointClass.SQL_TAR_DBStatus)
				{
					ttTp = addTarSqlThread(t.Moniker, tarSqlThreads, cfg);
	
					if (ttTp == null) continue;
				}
				
				// LibWatchdog.TestpointGroup.CMC
				//   - 108
				else if (Config.Default.EnableHA && t.Moniker.TestpoingClass == TestpointClass.CMC)
				{
					ttTp = new CMCTestpointThread();
					ttTp.Monikers[0] = t.Moniker;

				}
				else continue;

				// Each thread reports both to the pool and to the state data recorder.
				ttTp.TestpointUpdated += testpointUpdated;
				ttTp.TestpointUpdated += TestpointStateDataRecorder.Default.OnTestpointUpdated;
				this._threads.Add(ttTp);
			}

            // Startup all the threads
            foreach (TestpointThread tt in this._threads) tt.Start();
        }

		#region SQL testpoint threads

		/// <summary>
		/// Returns the thread only when it was created for this host. Later monikers just fill a
		/// slot indexed by the class offset from SQL_TAR_DBStatus, so SQL_TAR_DBStatus itself lands
		/// in slot 0. An unknown host is traced and returns null, so the testpoint is skipped.
		/// </summary>
		private static TestpointThread addTarSqlThread(TestpointMoniker t, Dictionary<string, TestpointThread> threads, Config cfg)
		{
			TestpointThread ttTp = null;
			bool isNewThread = false;

			if (threads.TryGetValue(t.Hostname, out ttTp) == false)
			{
				Host h = cfg.Hosts.FindByHostAddress(t.Hostname);

				if (h == null)
				{
					MyTrace("TestpointThreadPool\tHost not found for: {0}", t.Hostname);
					return null;
				}

                if (h.Type == HostType.tar)
                {
                    ttTp = new TarSql_TestpointThread(h);
                }
                else
                {
                    // Hosts that are not of the tar type get the explicit port argument.
                    ttTp = new TarSql_TestpointThread(h, 3307);
                }

				threads.Add(t.Hostname, ttTp);
				isNewThread = true;
			}
			ttTp.Monikers[t.TestpoingClass - TestpointClass.SQL_TAR_DBStatus] = t;
			if (isNewThread == false) return null;

			return ttTp;
		}

		/// <summary>
		/// Same scheme as the TAR case, with slots offset from SQL_ER_LastLogTime.
		/// </summary>
		private static TestpointThread addErSqlThread(TestpointMoniker t, Dictionary<string, TestpointThread> erSqlThreads, Config cfg)
		{
			TestpointThread ttTp = null;
			bool isNewThread = false;

			if (erSqlThreads.TryGetValue(t.Hostname, out ttTp) == false)
            {
                ttTp = new ErSql_TestpointThread(cfg.Hosts.FindByHostAddress(t.Hostname));
				erSqlThreads.Add(t.Hostname, ttTp);
				isNewThread = true;
			}
			ttTp.Monikers[t.TestpoingClass - TestpointClass.SQL_ER_LastLogTime] = t;
			if (isNewThread == false) return null;

			return ttTp;
		}
		#endregion "SQL testpoint threads"

		/// <summary>
		/// Makes sure each testpoint has a row, in a single transaction. Existing rows are left as
		/// they are. Any exception rolls back every insert made in this pass and is traced.
		/// </summary>
		private static void generateDatabaseTestpointRecords(TestpointStates states, LibWatchdog.Database db)
		{
			bool isAllGood = true;
			using (var dbTransaction = db.RawConnection.BeginTransaction())
			{
				try
				{
					// UnsyncData is iterated under the states lock, so other code locking states
					// waits for the whole pass.
					lock (states)
					{
						foreach (Testpoint t in states.UnsyncData.Values)
						{
							MySqlCommand dbCommand = db.CreateCommand(DatabaseView.vw_Testpoint_findID, dbTransaction);
							db.AddParameters(
										dbCommand.Parameters,
										DatabaseColumn.Host.Address, t.Moniker.Hostname,
										DatabaseColumn.Testpoint.Class, t.Moniker.TestpoingClass,
										DatabaseColumn.Testpoint.Instance, t.Moniker.TestpointInstance);


							// A found ID means the row already exists, so nothing is written for
							// it.
							if (dbCommand.ExecuteScalar() != null) continue;
							MyTrace("TestpointThreadPool\tInserting Testpoint record for {0}", t.Moniker);
							MySqlCommand insertCommand = db.CreateCommand(DatabaseView.vw_Testpoint_c, dbTransaction);
							db.AddParameters(insertCommand.Parameters,
										DatabaseColumn.Host.Address, t.Moniker.Hostname,
										DatabaseColumn.Testpoint.Class, t.Moniker.TestpoingClass,
										DatabaseColumn.Testpoint.Instance, t.Moniker.TestpointInstance);
							insertCommand.ExecuteNonQuery();
						}
					}
				}
				catch (Exception e)
				{
					dbTransaction.Rollback();
					isAllGood = false;
					MyTrace("TestpointThreadPool\tTestpoint records rolled back: {0}", e);
				}
				// After a rollback the commit is skipped, and leaving the using block disposes the
				// transaction.
				if (isAllGood == false) return;
				dbTransaction.Commit();
			}
		}

		
		private static void MyTrace(string msg, params object[] vargs)
		{
			TraceHelp.Default.Write(TraceHelp.Channel.NORMAL, msg, vargs);
		}

		/// Look in the registry for a testpoint simulator
		TestpointThread getTestpointSimulator(Testpoint t)
		{
			// Any registry error is swallowed, so the testpoint falls back to its real thread.
			try
			{
				return getTestpointSimulator_inner(t);
			}
			catch
			{
				return null;
			}
		}
		TestpointThread getTestpointSimulator_inner(Testpoint t)
		{
			SimTestpointThread ttTp = null;
			if (_SimTestpointsRegKey == null)
			{
				_SimTestpointsRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\8e6Watchdog\SimTestpoints");
				// A missing key leaves the field null, so every later call tries to open it again.
				if (_SimTestpointsRegKey == null) return ttTp;
			}
			RegistryKey simTestpointsRegKey = this._SimTestpointsRegKey;
			string[] regKeys = simTestpointsRegKey.GetSubKeyNames();

			foreach (string regKey in regKeys)
			{
				RegistryKey simTestpointRegKey = simTestpointsRegKey.OpenSubKey(regKey);
				string moniker = (string)simTestpointRegKey.GetValue("Moniker");
				// Subkeys are matched by their Moniker value against the moniker's string form.
				if (moniker != null && moniker == t.Moniker.ToString())
				{
					// The matching subkey stays open and is handed to the simulator; non-matching
					// subkeys are closed.
					ttTp = new SimTestpointThread(t, simTestpointRegKey);

					break;
				}
				else
				{
					simTestpointRegKey.Close();
				}
			}
			return ttTp;
		}

		void testpointUpdated(object sender, UpdateEventArgs e)
		{
			// -- Update state and move out old state
			bool isChanged = _states.Update(e.Current);

			// -- Report testpoint
			TestpointEvent te = new TestpointEvent();
			te.Testpoint	= e.Current;
			te.OldState		= e.OldState;
			// Only a change raises an alarm and a state-change message; an unchanged update is
			// sent as a plain update.
			if (isChanged)
			{
				// A change into Warning or Failed is queued for the administrator's daily mail
				if (e.Current.State == TestpointState.Warning || e.Current.State == TestpointState.Failed)
					AlarmReporter.Default.Write(TraceHelp.ApplicationID.Watchdog, string.Format(System.Globalization.CultureInfo.InvariantCulture,
						Properties.Resources.NotificationMessage, e.Current.GetStateDescription(), e.Current.Moniker));
				// "TestpointEvent" -> signal main non-periodic thread via PipeServer
				PipeServer.Instance.SendMessage(new WDMessage(MessageCode.TP_STATECHANGE, te));
			}
			else
			{
				// "TestpointEventReport" -> signal main periodic thread via PipeServer
				PipeServer.Instance.SendMessage(new WDMessage(MessageCode.TP_UPDATE, te));
			}
		}
		public void Reload()
		{
			foreach (TestpointThread tt in _threads)
			{
				// Stop(0) is sent to every thread first, and the loop below then waits for all of
				// them together.
				tt.Stop(0);
			}

			int tickCount = Environment.TickCount;
			while (true)
			{
				// Polls every 200 ms. After 2000 ms the pool is rebuilt even if some threads are
				// still alive.
				Thread.Sleep(200);
				bool isStillAlive = false;
				foreach (TestpointThread tt in _threads)
				{
					if (tt.Thread.IsAlive == false) continue;
					isStillAlive = true;
					break;
				}

				if (isStillAlive == false) break;
				if (Math.Abs(Environment.TickCount - tickCount) >= 2000) break;
			}
			_threads.Clear();
			// A new state set, so states from the old threads are not carried into the new pool.
			_states = new TestpointStates();
			StartPool();
		}

		public void Shutdown()
		{
			foreach (TestpointThread tt in _threads)
			{
				tt.Stop(0);
			}

			int tickCount = Environment.TickCount;
			while (true)
			{
				// Same wait as Reload, but with 500 ms polls and a 5000 ms limit.
				Thread.Sleep(500);
				bool isStillAlive = false;
				foreach (TestpointThread tt in _threads)
				{
					if (tt.Thread.IsAlive == false) continue;
					isStillAlive = true;
					break;
				}

				if (isStillAlive == false) break;
				if (Math.Abs(Environment.TickCount - tickCount) >= 5000) break;
			}

			// Closed here because the simulator lookup keeps it open for the pool's lifetime.
			if (_SimTestpointsRegKey != null)
			{
				_SimTestpointsRegKey.Close();
				_SimTestpointsRegKey = null;
			}
		}
	}
}
