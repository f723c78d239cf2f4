/*
 * Checks on a timer that test URLs are redirected to a block page, and drives HA failover and
 * failback from the result. Pulse requests each URL without following redirects and stops at the
 * first Location header holding both URL= and CAT=, moving that URL to the front for later pulses.
 * A block page served by the monitored host gives OK and, if an HA row is in Node state, a
 * failback request; one served by a configured backup gives FailOver. Pulses with no block page
 * raise warnCounter toward Warning and Failed and, past HAstateThreshold, send a failover request.
 * The counters and _state persist between pulses.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace Watchdog
{
    class BlockPageTestpointThread : TestpointThread
    {
        /// <summary>
        /// The fields must be set before loadURI, which reads _testUrls. PulseInterval is in
        /// milliseconds, so a TestFreqSeconds of 30 gives 30000.
        /// </summary>
        public BlockPageTestpointThread(string[] testUrls, LibWatchdog.CommonDataset.vw_TestpointOptionRow opt)
        {
            this._opt = opt;
            this._testUrls = testUrls;
            // Bad URLs are only traced, and their slots stay null.
            this.loadURI();

            PulseInterval = opt.TestFreqSeconds * 1000;
        }

        private void loadURI()
        {
            // _Uris starts index-aligned with _testUrls, but Pulse swaps its entries, so the
            // alignment lasts only until the first swap.
            this._Uris = new Uri[this._testUrls.Length];

            for (int i = 0, j = this._testUrls.Length; i < j; i++)
            {
                // A UriFormatException skips only this entry.
                try
                {

                    this.MyTrace(2,
                        string.Format(CultureInfo.InvariantCulture, "Creating URI for url : {0}", this._testUrls[i]));

                    this._Uris[i] = new Uri(this._testUrls[i]);
                }
                catch (UriFormatException utfe)
                {
                    this.MyTrace(1, string.Format(CultureInfo.InvariantCulture, "Got errors when creating URI : {0}", utfe.ToString()));
                }
            }
        }

        /// <summary>
        /// The pulse starts from Failed with the BlockFail message. Only a block page found in the
        /// loop changes newState, so Failed at the end means no URL gave one.
        /// </summary>
        protected override void Pulse()
        {
            string host = Monikers[0].Hostname;
            string message = Properties.Resources.BlockFail;
            LibWatchdog.TestpointState oldState = this._state;
            LibWatchdog.TestpointState newState = LibWatchdog.TestpointState.Failed;
            // This may be null when no HA row matches the host. isNode, queueExists and doHA fetch
            // the rows again themselves, and they are reached only after this array is found
            // non-null.
            LibWatchdog.HA[] has = LibWatchdog.Config.Default.HAs.FindByAddress(host);

            for (int i = 0; i < this._Uris.Length; i++)
            {
                // The location is null or empty when the request failed or carried no Location
                // header, and such URLs are skipped.
                string location = this.getLocation(this._Uris[i]);

                if (string.IsNullOrEmpty(location))
                {
                    continue;
                }
                try
                {
                    if (this.isBlockPage(location))
                    {
                        // Any block page, whoever serves it, clears the run of failed pulses.
                        this.warnCounter = 0;

                        string blocker = this.parseHost(location);

                        // A Location that is not an absolute URL gives a null blocker and falls to
                        // the other-blocker branch.
                        if (!string.IsNullOrEmpty(blocker) && this._ipHelp.IsSameHost(blocker, host))
                        {
                            // This entry is blocked by myself, OK.
                            newState = LibWatchdog.TestpointState.OK;
                            message = string.Empty;

                            // The short-circuit order matters. A queued task found by queueExists
                            // sets the message (and FailOver when backup and node differ) and
                            // stops a new request. isNode then turns newState to FailOver when any
                            // row is in Node state, and only after that does doHA send a failback.
                            if (LibWatchdog.Config.Default.EnableHA && has != null && !this.queueExists(ref message, ref newState) && isNode(ref newState))
                            {
                                this.okCounter++;

                                if (this.okCounter >= 1)
                                {
                                    // doHA with false sends DoFailback to the backup, and on
                                    // success it sets message and state itself.
                                    if (!this.doHA(ref message, ref newState, false))
                                    {
                                        // Keeps doHA's not-found text, compared without the
                                        // resource's first four characters. Any other failure is
                                        // replaced by the generic failback-failed message.
                                        if (!message.Contains(Properties.Resources.CMCNotFound.Substring(4)))
                                        {
                                            message = string.Format(CultureInfo.InvariantCulture,
                                                Properties.Resources.CMCDoFailbackFail, host);
                                        }
                                        this.MyTrace(1, message);
                                        // A failed failback leaves the host reported as failed
                                        // over.
                                        newState = LibWatchdog.TestpointState.FailOver;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Is blocked by someone else, not me.
                            newState = LibWatchdog.TestpointState.Unknown;
                            message = Properties.Resources.BlockedByOther;

                            // A blocker matching any row's backup upgrades Unknown to FailOver,
                            // and with several matches the last one sets the message. A row whose
                            // Backup cannot be read is skipped.
                            if (LibWatchdog.Config.Default.EnableHA && has != null)
                            {
                                foreach (LibWatchdog.HA ha in has)
                                {
                                    string backup;
                                    try
                                    {
                                        backup = ha.Backup;
                                        if (this._ipHelp.IsSameHost(blocker, backup))
                                        {
                                            newState = LibWatchdog.TestpointState.FailOver;
                                            message = string.Format(CultureInfo.InvariantCulture,
                                                Properties.Resources.BlockedByBackup, backup);
                                        }
                                    }
                                    catch (RowNotInTableException)
                                    {
                                    }
                                }
                            }
                        }

                        // Moves the block-page URL to slot 0 so the next pulse requests it first.
                        // With URLs A, B, C and a block page at C, the order becomes C, B, A.
                        if (i > 0)
                        {
                            Uri t = this._Uris[0];
                            this._Uris[0] = this._Uris[i];
                            this._Uris[i] = t;
                        }
                        // The first block page decides the pulse, and later URLs are not
                        // requested.
                        break;
                    }
                }
                catch (Exception e)
                {
                    // Only isBlockPage, IsSameHost and the HA calls can throw here. The loop then
                    // goes on to the next URL.
                    this.MyTrace(1, "HTTP block test failed on parsing http response for host: {0} --- {1} --- {2}", host, location, e.ToString());
                }
            }

            if (newState == LibWatchdog.TestpointState.Failed)
            {
                // Counts the failure. _state changes only once a threshold is reached, so it may
                // stay as it was, for example OK, on the first failures.
                this.setState();

                // queueExists runs before the threshold test, so a pending task is reported
                // instead of a second request being sent. With HAstateThreshold 3, failover is
                // requested from the third consecutive failed pulse on.
                if (LibWatchdog.Config.Default.EnableHA && has != null && !this.queueExists(ref message, ref newState) && this.warnCounter >= this._opt.HAstateThreshold)
                {
                    // doHA with true sends DoFailover to the backup. When that backup differs from
                    // this host, success resets warnCounter and sets FailOver.
                    if (!this.doHA(ref message, ref newState, true))
                    {
                        if (!message.Contains(Properties.Resources.CMCNotFound.Substring(4)))
                        {
                            message = string.Format(CultureInfo.InvariantCulture,
                                Properties.Resources.CMCDoFailoverFail, host);
                        }
                        this.MyTrace(1, message);
                    }
                }
                else if (message == Properties.Resources.BlockFail)
                {
                    this.MyTrace(1, message);
                }
            }
            else
            {
                // Success states are applied at once, while the Failed path leaves _state to
                // setState and the HA helpers.
                this._state = newState;
            }
            // Called on every pulse, whether or not the state changed.
            this.FireUpdated(this._state, oldState, message);
        }

        /// <summary>
        /// Increments warnCounter and checks the Failed threshold first. With WarningStateThreshold
        /// 2 and FailedStateThreshold 4, four failed pulses give unchanged, Warning, Warning,
        /// Failed.
        /// </summary>
        private void setState()
        {
            if (++this.warnCounter >= this._opt.FailedStateThreshold)
            {
                this._state = LibWatchdog.TestpointState.Failed;
            }
            else if (this.warnCounter >= this._opt.WarningStateThreshold)
            {
                this._state = LibWatchdog.TestpointState.Warning;
            }
        }

        /// <summary>
        /// Returns true when any HA row for the host is in Node state, and in that case resultState
        /// becomes FailOver. Otherwise resultState is untouched.
        /// </summary>
        private bool isNode(ref LibWatchdog.TestpointState resultState)
        {
            LibWatchdog.HA[] has = LibWatchdog.Config.Default.HAs.FindByAddress(Monikers[0].Hostname);
            foreach (LibWatchdog.HA ha in has)
            {
                if (ha.State == LibWatchdog.HAState.Node)
                {
                    resultState = LibWatchdog.TestpointState.FailOver;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the first row with a queued failback (Backup) or failover (CMCManage) task and
        /// reports it with the task's date from idToDate. FailOver is set only when the row's
        /// backup and node differ. Returning true tells callers not to send another request.
        /// </summary>
        private bool queueExists(ref string message, ref LibWatchdog.TestpointState resultState)
        {
            LibWatchdog.HA[] has = LibWatchdog.Config.Default.HAs.FindByAddress(Monikers[0].Hostname);
            foreach (LibWatchdog.HA ha in has)
            {
                LibWatchdog.HAState state = ha.State;
                if (state == LibWatchdog.HAState.Backup || state == LibWatchdog.HAState.CMCManage)
                {
                    message = string.Format(CultureInfo.CurrentUICulture,
                        state == LibWatchdog.HAState.Backup ? Properties.Resources.CMCDoFailbackQueued : Properties.Resources.CMCDoFailoverQueued,
                        ha.Backup, LibWatchdog.HA.idToDate(ha.TaskID));
                    this.MyTrace(4, message);

                    if (ha.Backup != ha.Node)
                    {
                        this._state = resultState = LibWatchdog.TestpointState.FailOver;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the request through the first row in Node or Idle state whose backup answers
        /// normally; rows in other states, or whose backup fails normalResponse, are passed over.
        /// Returns true once a task is queued or duplicated, and false on NotFound or when no row
        /// was handled.
        /// </summary>
        private bool doHA(ref string message, ref LibWatchdog.TestpointState resultState, bool failover)
        {
            string host = Monikers[0].Hostname;
            LibWatchdog.HA[] has = LibWatchdog.Config.Default.HAs.FindByAddress(Monikers[0].Hostname);

            foreach (LibWatchdog.HA ha in has)
            {
                if (ha.State == LibWatchdog.HAState.Node || ha.State == LibWatchdog.HAState.Idle)
                {

                    string backup = ha.Backup;

                    LibWatchdog.TcpConnect tcpConnect = new LibWatchdog.TcpConnect(backup,
                        CMC.Port);

                    // The body is the host name plus a newline, and Content-Length counts its
                    // characters, so host web1 with a two-character newline gives 6.
                    string content = host + Environment.NewLine;
                    string request = (failover ? CMC.DoFailover : CMC.DoFailback) + Environment.NewLine +
				                     CMC.UserAgent + Environment.NewLine +
				                     string.Format(CultureInfo.InvariantCulture, CMC.ContentLength, content.Length) + Environment.NewLine + Environment.NewLine +
				                     content;

                    string response = tcpConnect.Connect(request);
                    tcpConnect.Dispose();

                    if (CMCTestpointThread.normalResponse(ref message, response, backup))
                    {
                        // A queued task with a parsable ID moves the row to CMCManage or Backup
                        // until CMCTestpointThread sees it complete. A duplicate without an ID is
                        // taken as already done, giving Node or Idle. A queued answer without an
                        // ID is saved unchanged.
                        if (response.StartsWith(CMC.TaskQueued) || response.StartsWith(CMC.Duplicated))
                        {
                            string taskId = CMCTestpointThread.parseTaskID(response);
                            if (!string.IsNullOrEmpty(taskId))
                            {
                                ha.TaskID = taskId;
                                ha.State = failover ? LibWatchdog.HAState.CMCManage : LibWatchdog.HAState.Backup;
                                message = string.Format(CultureInfo.CurrentUICulture,
                                    failover ? Properties.Resources.CMCDoFailoverQueued : Properties.Resources.CMCDoFailbackQueued,
                                    backup, LibWatchdog.HA.idToDate(taskId));
                            }
                            else if (response.StartsWith(CMC.Duplicated))
                            {
                                ha.State = failover ? LibWatchdog.HAState.Node : LibWatchdog.HAState.Idle;
                                message = string.Format(CultureInfo.InvariantCulture,
                                    failover ? Properties.Resources.CMCDoFailoverCompleted : Properties.Resources.CMCDoFailbackCompleted,
                                    host, backup);
                            }

                            ha.Save();
                            this.MyTrace(4, message);

                            // A failover to another machine clears the failure run, and any other
                            // success clears okCounter.
                            if (failover && backup != host)
                            {
                                this.warnCounter = 0;
                            }
                            else
                            {
                                this.okCounter = 0;
                            }

                            // Only a move to a different machine is reported as FailOver.
                            if (backup != host)
                            {
                                this._state = resultState = LibWatchdog.TestpointState.FailOver;
                            }

                            return true;
                        }

                        // Stops at the first NotFound without trying further rows, and Pulse keeps
                        // this message.
                        if (response.StartsWith(CMC.NotFound))
                        {
                            message = string.Format(CultureInfo.InvariantCulture,
                                Properties.Resources.CMCNotFound, backup, response);

                            return false;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Redirects are not followed, so a 3xx answer's Location header is read directly. Any
        /// exception inside is traced and yields null.
        /// </summary>
        private string getLocation(Uri uri)
        {
            string location = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(uri);
                request.AllowAutoRedirect = false;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                location = response.Headers["Location"];
                response.Close();
            }
            catch (Exception e)
            {
                // An error status comes as a WebException whose response must still be closed.
                WebException we = e as WebException;
                if (we != null && we.Response != null)
                {
                    we.Response.Close();
                }
                this.MyTrace(1, "HTTP block test for {0} failed to get HttpWebRequest from: {1} - {2}",
                    Monikers[0].Hostname, uri, e.Message);
            }

            return location;
        }

        /// <summary>
        /// Returns the host of an absolute URL, without IPv6 brackets, or null for anything else.
        /// </summary>
        private string parseHost(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return uri.DnsSafeHost;
            }
            return null;
        }

        /// <summary>
        /// Both markers must appear, matched case-sensitively anywhere in the text, so url= or a
        /// lone URL= does not qualify.
        /// </summary>
        private bool isBlockPage(string location)
        {
            return (location.Contains("URL=") && location.Contains("CAT="));
        }

        string[] _testUrls;
        /// <summary>
        /// May hold null entries for URLs that failed to parse, and Pulse reorders it.
        /// </summary>
        Uri[] _Uris;
        LibWatchdog.CommonDataset.vw_TestpointOptionRow _opt;

        LibWatchdog.IP_Help _ipHelp = new LibWatchdog.IP_Help();
        /// <summary>
        /// Starts as Unknown and is what FireUpdated reports. On failed pulses it moves only at
        /// setState's thresholds.
        /// </summary>
        LibWatchdog.TestpointState _state = LibWatchdog.TestpointState.Unknown;

        /// <summary>
        /// Both persist across pulses: warnCounter counts consecutive pulses without a block page,
        /// and okCounter counts pulses that reached the failback branch.
        /// </summary>
        int warnCounter, okCounter;
    }
}
