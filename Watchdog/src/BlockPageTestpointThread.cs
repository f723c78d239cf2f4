/*
 * Checks a host's HTTP blocking by requesting a list of test URLs without following redirects and
 * looking for a block-page redirect in the Location header. Each pulse tries the URLs in order and
 * stops at the first block page. It then classifies that page as served by the monitored host
 * (OK), by one of its HA backups (HA) or by some other host (Unknown). When no URL yields a block
 * page, a miss counter drives the Warning and Failed states and, once it reaches the HA threshold,
 * a failover request to the backup; a working host with a Node-state HA row instead leads to a
 * failback request. The state persists between pulses in _state and is reported through
 * FireUpdated.
 */
#pragma warning disable 1591

using System;
using System.Globalization;
using System.Net;
using LibWatchdog;

namespace Watchdog
{
    // httpblock testpoint analyzer thread.
    internal class BlockPageTestpointThread : TestpointThread
    {
        /// <summary>
        /// Raw test URLs; only loadURI reads them.
        /// </summary>
        private string[] _testUrls = null;
        /// <summary>
        /// Parsed URLs in try order. Pulse swaps the last answering one to index 0, and an entry
        /// stays null if its URL failed to parse.
        /// </summary>
        private Uri[] _Uris;
        private CommonDataset.vw_TestpointOptionRow _opt = null;
		/// <summary>
		/// Consecutive pulses without any block page. It is reset when a block page is seen or a
		/// failover is queued, and compared against the warning, failed and HA thresholds.
		/// </summary>
		private int warnCounter = 0;
		/// <summary>
		/// Incremented before each failback attempt; doHA resets it after a handled reply, unless
		/// that reply was a failover to a different backup.
		/// </summary>
		private int okCounter = 0;
        private IP_Help _ipHelp = new IP_Help();
        /// <summary>
        /// Last reported state, kept between pulses. Misses only move it toward Warning or Failed,
        /// so a single miss leaves the previous state in place.
        /// </summary>
        private TestpointState _state = TestpointState.Unknown;

        public BlockPageTestpointThread(string[] testUrls, CommonDataset.vw_TestpointOptionRow opt)
        {
            this._opt = opt;
            this._testUrls = testUrls;
			loadURI();
            // Seconds to milliseconds, e.g. TestFreqSeconds 30 gives a 30000 ms pulse.
            this.PulseInterval = opt.TestFreqSeconds * 1000;
        }

		private void loadURI()
		{
			_Uris = new Uri[_testUrls.Length];
			for (int i = 0, c = _testUrls.Length; i < c; i++)
			{
				try
				{
					// UriBuilder also accepts a bare host name and supplies the http scheme.
					_Uris[i] = new UriBuilder(_testUrls[i]).Uri;
				}
				catch (UriFormatException e)
				{
					// A bad URL is only traced. Its slot stays null, so each later request for it
					// fails inside getLocation's catch and yields no Location.
					this.MyTrace(1, string.Format(CultureInfo.InvariantCulture, "Got errors when creating URI : {0}", e.ToString()));
				}
			}
		}

		protected override void Pulse()
		{
			string host = Monikers[0].Hostname;
			// The defaults assume failure and are replaced only once a block page is found, which
			// is how the code after the loop detects a miss.
			string message = Properties.Resources.BlockFail;
			var oldState = this._state;
			TestpointState resultState = TestpointState.Failed;

			
            // get all HA updated
			HA[] has = Config.Default.HAs.FindByAddress(host);

            // for each uri
			for (int i = 0; i < _Uris.Length; i++)
            {
                // try get the page from the sync
				string loc = getLocation(_Uris[i]);

				// An empty or missing Location header means this URL gave no redirect, so the loop
				// moves on to the next one.
				if (string.IsNullOrEmpty(loc) == false)
				{
					try
					{
						// determine if it is a block page or not
                        if (isBlockPage(loc))
                        {
                            // Any block page, even one served by another host, counts as a
                            // response and clears the miss counter.
                            this.warnCounter = 0;
                            // The blocking host is taken from the redirect target and compared
                            // with the monitored host through IP_Help.IsSameHost.
                            string blockHost = parseHost(loc);

							if (string.IsNullOrEmpty(blockHost) == false && _ipHelp.IsSameHost(blockHost, host))
							{
                                // the hosts are blocked
								resultState = TestpointState.OK;
								message = String.Empty;
								// has holds the HA rows for this host, and the helpers are only
								// reached after it is checked for null. queueExists runs first, so
								// an already queued task suppresses new HA work. Once isNode
								// returns true the result is HA whatever doHA does, so OK survives
								// only when no row is in Node state.
								if (Config.Default.EnableHA && has != null && !queueExists(ref message, ref resultState) && isNode(ref resultState))
								{
								    // node is working, do HA if needed.
                                    if (++okCounter >= 1 && !doHA(ref message, ref resultState, false))
                                    {
                                        // A failback that was not accepted leaves the host
                                        // reported as HA.
                                        resultState = TestpointState.HA;
                                    }
								}
							}
							else
							{
								// block but blocked by others.
								resultState = TestpointState.Unknown;
								// Unknown, with the blocking host named, unless the loop below
								// finds that host among this host's backups.
								message = String.Format(CultureInfo.InvariantCulture, Properties.Resources.BlockedByOther, blockHost);
								if (Config.Default.EnableHA && has != null)
								{
									foreach (var ha in has)
									{
                                        // A row that is no longer in its table throws
                                        // RowNotInTableException when read and is skipped.
                                        try
                                        {
                                            string backup = ha.Backup;
                                            if (_ipHelp.IsSameHost(blockHost, backup))
                                            {
                                                // it is a HA, trigger.
                                                resultState = TestpointState.HA;
                                                // There is no break, so a later matching backup
                                                // overwrites the message.
                                                message = String.Format(CultureInfo.InvariantCulture, Properties.Resources.BlockedByBackup, backup);
                                            }
                                        }
                                        catch (System.Data.RowNotInTableException)
                                        {
                                        }
									}
								}
							}
                        	// move the answering URI to the first place
                        	if (i > 0)
                        	{
                        		// Swap the answering URI to the front so the next pulse tries it
                        		// first; e.g. if index 2 answered, [a,b,c] becomes [c,b,a].
                        		Uri tmpUri = _Uris[0];
                        		_Uris[0] = _Uris[i];
                        		_Uris[i] = tmpUri;
                        	}
                            // Stop at the first block page; the remaining URLs are not tried.
                            break;
						}
					}
					catch (Exception exp)
					{
                        // An exception skips the break, so the loop goes on with the next URL.
                        this.MyTrace(1, "HTTP block test failed on parsing http response for host: {0} --- {1} --- {2}", host, loc, exp.ToString());
					}
				}
			}
			// no block page found: update warnCounter
			if (resultState == TestpointState.Failed)
			{
				// No URL produced a block page, so the miss is counted and _state may degrade.
				setState();
				// Failover is requested only when HA is enabled, HA rows exist, no task is already
				// queued and the miss count has reached HAstateThreshold.
				if (Config.Default.EnableHA && has != null && !queueExists(ref message, ref resultState) &&
				    warnCounter >= _opt.HAstateThreshold)
				{
				    doHA(ref message, ref resultState, true);
				}
				else if(message == Properties.Resources.BlockFail)
				{
				   // Traced only when queueExists left the default failure message unchanged.
				   MyTrace(1, message);
				}
			}
			else
			{
				// A block page was found, so its classification becomes the stored state directly.
				_state = resultState;
			}
			// On a miss, the state reported is whatever setState, queueExists or doHA left in
			// _state.
			this.FireUpdated(_state, oldState, message);
			// >> DANGER WILL ROBINSON<< Do not try sending alarms from either of these threads
		}
		/// <summary>
		/// Example with WarningStateThreshold 2 and FailedStateThreshold 4: the first miss leaves
		/// _state unchanged, the second sets Warning, and the fourth and later set Failed. Failed
		/// is tested first, so a count meeting both thresholds gives Failed.
		/// </summary>
		private void setState()
		{
            if (++warnCounter >= this._opt.FailedStateThreshold)
            {
                this._state = TestpointState.Failed;
            }
            else
            {
                if (this.warnCounter >= this._opt.WarningStateThreshold)
                {
                    this._state = TestpointState.Warning;
                }
            }
		}
		/// <summary>
		/// Re-reads the HA rows and reports whether any is in Node state; when one is, resultState
		/// is set to HA.
		/// </summary>
		private bool isNode(ref TestpointState resultState)
		{
			var has = Config.Default.HAs.FindByAddress(Monikers[0].Hostname);
			
			foreach (var ha in has)
			{
				if (ha.State == HAState.Node)
				{
					resultState = TestpointState.HA;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Looks for an HA row with a failover or failback already queued. The first one found sets
		/// the message with its backup and the time derived from its task id, and returns true so
		/// the caller starts no new HA request. The state becomes HA only when that row's backup
		/// differs from its node.
		/// </summary>
		private bool queueExists(ref string message, ref TestpointState resultState)
		{
			var has = Config.Default.HAs.FindByAddress(Monikers[0].Hostname);

			foreach (var ha in has)
			{
				var state = ha.State;
				if (state == HAState.FailbackQueued || state == HAState.FailoverQueued)
				{
					message = String.Format(CultureInfo.CurrentUICulture,
					                        state ==
					                        HAState.FailbackQueued ? Properties.Resources.CMCDoFailbackQueued : Properties.Resources.CMCDoFailoverQueued, ha.Backup,
					                        HA.idToDate(ha.TaskID));
					MyTrace(4, message);
					if (ha.Backup != ha.Node)
					{
						resultState = TestpointState.HA;
						this._state = TestpointState.HA;
					}
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Asks the backup's CMC on port 4800 for a failover (2401), when the HA row is in None
		/// state, or a failback (2402), when it is in Node state. Returns true once a task is
		/// queued or already done, and the row is saved.
		/// </summary>
		private bool doHA(ref string message, ref TestpointState resultState, bool failover)
		{
			string node = Monikers[0].Hostname;
			// determine what else should be done, write/queue notification, start HA (will need TCP client), etc.
            HA[] has = Config.Default.HAs.FindByAddress(Monikers[0].Hostname);
			string backup;
			TcpConnect client;
			string request, response, taskId;

			foreach (var ha in has)
			{
				// && binds tighter than ||, so a failback targets rows in Node state and a
				// failover targets rows in None state; other rows are skipped.
				if (!failover && ha.State == HAState.Node || failover && ha.State == HAState.None)
				{
					backup = ha.Backup;
					client = new TcpConnect(backup, CMC.Port);
						// The body is just the node name and a newline. The header lines carry the
						// command, the user agent and a content length equal to the body's length,
						// then a blank line, then the body.
						request = node + Environment.NewLine;
						request = (failover ? CMC.DoFailover : CMC.DoFailback) + Environment.NewLine
						          + CMC.UserAgent + Environment.NewLine
						          + string.Format(CultureInfo.InvariantCulture, CMC.ContentLength, request.Length)
						          + Environment.NewLine + Environment.NewLine + request;
					response = client.Connect(request);
						// The connection is disposed right after the single request and response
						// exchange.
						client.Dispose();

					// When normalResponse rejects the reply, the loop moves on to the next
					// matching row instead of returning.
					if (CMCTestpointThread.normalResponse(ref message, response, backup))
					{
						if (response.StartsWith(CMC.TaskQueued) || response.StartsWith(CMC.Duplicated))
						{
							taskId = CMCTestpointThread.parseTaskID(response);
	
						    // With a task id the row becomes queued. A duplicate without an id is
						    // taken as already done, so the row goes straight to Node after a
						    // failover or to None after a failback.
						    if (!string.IsNullOrEmpty(taskId))
						    {
							    ha.TaskID = taskId;
							    ha.State = failover ? HAState.FailoverQueued : HAState.FailbackQueued;
							    message = String.Format(CultureInfo.CurrentUICulture, failover ? Properties.Resources.CMCDoFailoverQueued : Properties.Resources.CMCDoFailbackQueued, backup, HA.idToDate(taskId));
						    }
						    else if (response.StartsWith(CMC.Duplicated))
						    {
							    ha.State = failover ? HAState.Node : HAState.None;
							    message = String.Format(CultureInfo.InvariantCulture, failover ? Properties.Resources.CMCDoFailoverCompleted : Properties.Resources.CMCDoFailbackCompleted, node, backup);
						    }
	
						    // The row is saved even when neither branch above changed it.
						    ha.Save();
							MyTrace(4, message);
	
						    // A failover to a different backup clears the miss counter; every
						    // other handled reply clears okCounter.
						    if (failover && backup != node)
						    {
							    warnCounter = 0;
						    }
						    else
						    {
							    okCounter = 0;
						    }
						    // A backup equal to the node itself does not switch the state to HA.
						    if (backup != node)
						    {
							    resultState = TestpointState.HA;
							    this._state = TestpointState.HA;
						    }
						    return true;
						}
						else if (response.StartsWith(CMC.NotFound))
						{
							message = String.Format(CultureInfo.InvariantCulture,
							                        Properties.Resources.CMCNotFound, 
							                        backup, response);
							return false;
						}
						else
						{
							// Any other reply is reported with the failover failure text, for a
							// failback as well.
							message = String.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCDoFailoverFail, node);
							MyTrace(1, message);
							return false;
						}
					}
				}
			}
			// Reached when no row matched, or when every contacted backup gave a reply that
			// normalResponse rejected.
			return false;
		}

		// -- On failure: log it and return null
		private string getLocation(Uri uri)
		{
			string retLoc = null;

			try
			{
				System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
				// Redirects are not followed, so the block-page redirect's Location header can be
				// read from the first response.
				req.AllowAutoRedirect = false;
				HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

				retLoc = resp.Headers["Location"];
				resp.Close();
			}
			catch (Exception exp)
			{
				WebException webExp = exp as WebException;
				// Error statuses arrive as a WebException with a response attached, which is
				// closed so the connection is released.
				if (webExp != null && webExp.Response != null) webExp.Response.Close();
				this.MyTrace(1, "HTTP block test for {0} failed to get HttpWebRequest from: {1} - {2}", Monikers[0].Hostname, uri, exp.Message);
			}

			return retLoc;
		}

		private static string parseHost(string url)
		{
			int p1 = url.IndexOf("//") + 2;
			// No "//" gives p1 = 1, and "//" at the very start gives 2; both return null.
			if (p1 <= 2) return null;
			int p2 = url.IndexOf("/", p1);
			// A URL with no slash after the host returns null.
			if (p2 <= p1) return null;

			string sub = url.Substring(p1, p2 - p1);
			// Text from "?URL=" onward is cut before the first path slash, and then any port is
			// cut.
			if (sub.Contains("?URL=")) return sub.Remove(sub.IndexOf("?URL="));
			if (sub.Contains(":")) return sub.Remove(sub.IndexOf(":"));
			return sub;
		}

		private static bool isBlockPage(string location)
		{
            // A Location counts as a block page only when it contains both "URL=" and "CAT="
            // anywhere in it.
            return (location.Contains("URL=") && location.Contains("CAT="));
		}
	}
}
