/*
 * Builds and runs the polling threads for every known testpoint and relays their results.
 * StartPool loads testpoint states and makes sure each has a database row. It then creates one
 * thread per testpoint, except that SQL testpoints share one thread per host, subscribes both the
 * pool and the shared state recorder to each thread, and starts them all. Every update refreshes
 * the shared state table and is forwarded to TestpointUpdated with a flag telling whether the
 * state changed. Shutdown stops the threads and waits a few seconds for them to end.
 */
namespace Watchdog
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Data;

	using LibWatchdog;
	using Microsoft.Win32;
	using System.Data.OleDb;

	class TestpointThreadPool
	{
		List<TestpointThread> _threads = new List<TestpointThread>();
		TestpointStates _states = new TestpointStates();

		/// <summary>
		/// Opened on the first simulator lookup and kept open until Shutdown closes it.
		/// </summary>
		RegistryKey _SimTestpointsRegKey;
		Database _db;

		public delegate void UpdateHandler(Testpoint tp, bool stateChanged);

		UpdateHandler _event;

		public event UpdateHandler TestpointUpdated
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { _event += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { _event -= value; }
		}

		void testpointUpdated(object sender, TestpointThread.UpdateEventArgs e)
		{
			// This runs on each testpoint's own thread, so TestpointUpdated handlers run on those
			// threads too.
			bool stateChanged = _states.Update(e.Current);
			if (_event != null)
				_event(e.Current, stateChanged);
		}

		public TestpointStates Testpoints
		{
			get { return _states; }
		}

		public TestpointThreadPool(Database db)
		{
			_db = db;
		}

		public void StartPool()
		{
			TestpointFactory.Default.CreateOrUpdate(_states);
			// If this throws, its transaction is rolled back and no thread is created or started.
			generateDatabaseTestpointRecords(_states, _db);

			// These per-host maps last for the whole loop, so SQL testpoints on the same host
			// share one thread.
			Dictionary<string, TestpointThread> openreachThreads = new Dictionary<string, TestpointThread>();
			Dictionary<string, TestpointThread> tarSqlThreads = new Dictionary<string, TestpointThread>();
			Config cfg = Config.Default;
			foreach (Testpoint t in _states.UnsyncData.Values)
			{
				TestpointThread thr = null;

				// A simulator set up in the registry for this moniker takes precedence over the
				// real test for its class.
				if ((thr = getTestpointSimulator(t)) != null)
					thr.Monikers[0] = t.Moniker;
				else if (t.Moniker.TestpoingClass == TestpointClass.IcmpEcho)
				{
					thr = new IcmpEchoTestpointThread(cfg.TestpointOptions.FindByTestpointClass(TestpointClass.IcmpEcho));
					thr.Monikers[0] = t.Moniker;
				}
				else if (t.Moniker.TestpoingClass == TestpointClass.TcpConnect)
				{
					int port = TestpointFactory.Default.GetIpPort(t.Moniker);
					thr = new TcpConnectTestpointThread(port, cfg.TestpointOptions.FindByTestpointClass(TestpointClass.TcpConnect));
					thr.Monikers[0] = t.Moniker;
				}
				else if (t.Moniker.TestpoingClass == TestpointClass.BlockPageAccess)
				{
					string[] urls = new string[] { Properties.Resources.BlockURL_1, Properties.Resources.BlockURL_2, Properties.Resources.BlockURL_3 };
					thr = new BlockPageTestpointThread(urls, cfg.TestpointOptions.FindByTestpointClass(TestpointClass.BlockPageAccess));
					thr.Monikers[0] = t.Moniker;
				}
				else if (t.Moniker.TestpoingClass == TestpointClass.PBAAgent)
				{
					string[] urls = new string[] { Properties.Resources.PBAURL_1, Properties.Resources.PBAURL_2, Properties.Resources.PBAURL_3 };
					thr = new BlockPageTestpointThread(urls, cfg.TestpointOptions.FindByTestpointClass(TestpointClass.BlockPageAccess));
					thr.Monikers[0] = t.Moniker;
				}
				else if (TestpointGroup.SqlER.Contains(t.Moniker.TestpoingClass))
				{
					thr = addErSqlThread(t.Moniker, openreachThreads, cfg);
					// Null means the host's thread already exists and was registered when it was
					// created; this moniker only filled a slot in it.
					if (thr == null)
						continue;
				}
				else if (t.Moniker.TestpoingClass == TestpointClass.SqlTAR)
				{
					thr = addTarSqlThread(t.Moniker, tarSqlThreads, cfg);
					if (thr == null)
						continue;
				}
				else if (Config.Default.EnableHA && t.Moniker.TestpoingClass == TestpointClass.CMC)
				{
					thr = new CMCTestpointThread();
					thr.Monikers[0] = t.Moniker;
				}
				else
					continue;
				thr.TestpointUpdated += new TestpointThread.UpdateHandler(testpointUpdated);
				// TestpointStateDataRecorder.Default must be assigned before StartPool runs,
				// because its handler is bound here.
				thr.TestpointUpdated += new TestpointThread.UpdateHandler(TestpointStateDataRecorder.Default.OnTestpointUpdated);
				_threads.Add(thr);
			}

			// Threads start only after all of them are built and subscribed, so no update fires
			// before both handlers are attached.
			foreach (TestpointThread t in _threads)
				t.Start();
		}

		static TestpointThread addTarSqlThread(TestpointMoniker t, Dictionary<string, TestpointThread> threads, Config cfg)
		{
			TestpointThread retval = null;
			bool createdThread = false;

			if (!threads.TryGetValue(t.Hostname, out retval))
			{
				retval = new TarSql_TestpointThread(cfg.Hosts.FindByHostAddress(t.Hostname));
				threads.Add(t.Hostname, retval);
				createdThread = true;
			}
			// The slot is the class's offset from SqlTAR, so SqlTAR itself goes to slot 0. The
			// host thread's Monikers array must already be long enough for every class that maps
			// here.
			retval.Monikers[(int)t.TestpoingClass - (int)TestpointClass.SqlTAR] = t;

			// Only a newly created thread is returned, so the caller subscribes to each host's
			// thread and lists it once.
			if (!createdThread)
				return null;
			return retval;
		}

		static TestpointThread addErSqlThread(TestpointMoniker t, Dictionary<string, TestpointThread> erSqlThreads, Config cfg)
		{
			TestpointThread retval = null;
			bool createdThread = false;

			if (!erSqlThreads.TryGetValue(t.Hostname, out retval))
			{
				retval = new ErSql_TestpointThread(cfg.Hosts.FindByHostAddress(t.Hostname));
				erSqlThreads.Add(t.Hostname, retval);
				createdThread = true;
			}
			// The slot is the class value minus 103, so a class valued 105 goes to slot 2.
			retval.Monikers[(int)t.TestpoingClass - 103] = t;

			if (!createdThread)
				return null;
			return retval;
		}

		static void generateDatabaseTestpointRecords(TestpointStates states, Database db)
		{
			bool commitTransaction = true;

			// All lookups and inserts share one transaction, so either every missing row is added
			// or none is.
			using (OleDbTransaction tran = db.RawConnection.BeginTransaction())
			{
				try
				{
					foreach (Testpoint tp in states.UnsyncData.Values)
					{
						OleDbCommand c1 = db.CreateCommand(DatabaseView.spSR_TestpointByMoniker, tran);
						db.CreateParameters(c1.Parameters,
							DatabaseColumn.Host.HostAddress, tp.Moniker.Hostname,
							DatabaseColumn.Testpoint.TestpointClass, tp.Moniker.TestpoingClass,
							DatabaseColumn.Testpoint.TestpointInstance, tp.Moniker.TestpointInstance);

						// No value back means no row exists for this host, class and instance, so
						// one is inserted.
						if (c1.ExecuteScalar() == null) // We didn't get a row returned,
						{
							MyTrace("TestpointThreadPool\tInserting Testpoint record for {0}", tp.Moniker);
							OleDbCommand c2 = db.CreateCommand(DatabaseView.spI_NewTestpoint, tran);
							db.CreateParameters(c2.Parameters,
								DatabaseColumn.Host.HostAddress, tp.Moniker.Hostname,
								DatabaseColumn.Testpoint.TestpointClass, tp.Moniker.TestpoingClass,
								DatabaseColumn.Testpoint.TestpointInstance, tp.Moniker.TestpointInstance);
							c2.ExecuteNonQuery();
						}
					}
				}
				catch (Exception)
				{
					// On any failure the whole batch is rolled back and the exception is rethrown
					// to StartPool.
					tran.Rollback();
					commitTransaction = false;
					throw;
				}
				if (commitTransaction)
					tran.Commit();
			}
		}

		static void MyTrace(string msg, params object[] vargs)
		{
			TraceHelp.Default.Write(TraceHelp.Channel.Db, msg, vargs);
		}

		TestpointThread getTestpointSimulator(Testpoint t)
		{
			try
			{
				// Any error while reading the registry is ignored, and the testpoint falls back to
				// its normal thread.
				return getTestpointSimulator_inner(t);
			}
			catch { }

			return null;
		}

		TestpointThread getTestpointSimulator_inner(Testpoint t)
		{
			SimTestpointThread thr = null;

			if (_SimTestpointsRegKey == null)
			{
				_SimTestpointsRegKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\belnoTix\\SimTestpoints");
				// The field stays null here, so the key is looked up again on the next call.
				if (_SimTestpointsRegKey == null) // Doesn't exist.
					return thr;
			}

			RegistryKey root = _SimTestpointsRegKey;
			string[] subKeyNames = root.GetSubKeyNames();
			foreach (string keyName in subKeyNames)
			{
				RegistryKey currKey = root.OpenSubKey(keyName);
				string curMoniker = (string)currKey.GetValue("Moniker", null);
				// Each subkey names the moniker it simulates in its Moniker value, which is
				// compared with the moniker's string form.
				if (curMoniker != null && curMoniker == t.Moniker.ToString())
				{
					// The matching key stays open and is handed to the simulator thread; keys that
					// do not match are closed.
					thr = new SimTestpointThread(t, currKey);
					break;
				}
				currKey.Close();
			}

			return thr;
		}

		public void Shutdown()
		{
			// Stop(0) only signals and interrupts each thread, so every thread is told to stop
			// before any waiting begins.
			foreach (TestpointThread t in _threads)
				t.Stop(0);

			// The interrupt doesn't work in all cases.  We may be stuck
			// in a call to DNS, which will block up to 60 seconds.  So,
			// give the thread 5 seconds to pack it up.
			int shutdownRef = Environment.TickCount;
			bool stillAlive;
			do
			{
				// The sleep comes before each check, so shutdown takes at least half a second. It
				// gives up after about 5 seconds even if threads are still running.
				Thread.Sleep(500);
				stillAlive = false;
				foreach (TestpointThread t in _threads)
				{
					if (t.Thread.IsAlive)
					{
						stillAlive = true;
						break;
					}
				}
			}
			while (stillAlive && Math.Abs(Environment.TickCount - shutdownRef) < 5000);

			// The cached registry key is closed and cleared, so a later lookup would open it
			// again.
			if (_SimTestpointsRegKey != null)
			{
				_SimTestpointsRegKey.Close();
				_SimTestpointsRegKey = null;
			}
		}
	}
}
