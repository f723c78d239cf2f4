/*
 * Periodically probes one CMC host over TCP and reports its health, and follows failover and
 * failback tasks that run on a configured backup server. Each Pulse asks the host for its version,
 * and only a version above CMC.SupportedVersion leads on to a backup query. The backup name picks
 * or creates an HA entry in Config.Default.HAs through checkHATask. For a queued HA entry the task
 * status is asked from the backup, and a task the backup no longer knows is reissued through doHA;
 * HA state and TaskID are saved after each change. Non-OK pulses count up _warnCounter until the
 * state turns Failed, and alert emails pass through sendAlertEmail, which holds back repeats.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

using Watchdog.Properties;

using LibWatchdog;
using MySql.Data.MySqlClient;

namespace Watchdog
{
    class CMCTestpointThread : TestpointThread
    {
        /// <summary>
        /// Number of consecutive non-OK pulses after which the state becomes Failed; at the 180000
        /// ms interval, ten pulses span about 30 minutes.
        /// </summary>
        private const int failedStateThreshold = 10;
        /// <summary>
        /// An identical alert message is not emailed again within this many minutes of the last
        /// send.
        /// </summary>
        private const int notRepeatAlermEmailMinutes = 5;
        /// <summary>
        /// Pulse period in milliseconds, which is three minutes.
        /// </summary>
        private const int interval = 180000;

        private TestpointState _state = TestpointState.Unknown;
        /// <summary>
        /// Consecutive non-OK pulses; incremented at the end of Pulse and reset to zero only by
        /// setStateOK.
        /// </summary>
        private int _warnCounter = 0;
        /// <summary>
        /// Time and text of the last alert email, used by sendAlertEmail to hold back repeats;
        /// since the text starts as null, the first non-null message is always sent.
        /// </summary>
        private DateTime alertEmailSent = DateTime.Now;
        private string alertEmailMessage;
        /// <summary>
        /// After one node-status query this instance skips it for the rest of its life.
        /// </summary>
        private bool nodeStatusQueried = false;

        /// <summary>
        /// Uses a single moniker, whose Hostname is the CMC host that the version and backup
        /// requests go to.
        /// </summary>
        public CMCTestpointThread()
        {
            PulseInterval = interval;
            SetMonikerCount(1);
        }

        protected override void Pulse()
        {
            // Kept so the update event and getNodeStatus can report the state held before this
            // pulse.
            TestpointState oldState = _state;
            string host = Monikers[0].Hostname;
            string backup = null;
            string message = string.Empty;
            string content;
            string response = null;
            string version = getVersion(host);
            bool alertEmail = false;

            // No reply, or a reply starting with the same error prefix that normalResponse
            // rejects, counts as unreachable: Warning until _warnCounter has already reached the
            // threshold, then Failed.
            if (version == null || version.StartsWith("10065"))
            {
                _state = _warnCounter >= failedStateThreshold ? TestpointState.Failed : TestpointState.Warning;
                message = string.Format(CultureInfo.InvariantCulture, Resources.CMCFailed, host, version);
                MyTrace(1, message);
            }
            else
            {
                // Also gates the alert email sent when the state turns Failed at the end of the
                // pulse, so an unreachable host never triggers that email.
                alertEmail = supportCMC(version);
                if (alertEmail)
                {   // get CMC backup
                    TcpConnect conn = new TcpConnect(host, CMC.Port);
                    // The request is the command line, the user-agent line and an empty line, with
                    // no body.
                    content = CMC.GetBackups + Environment.NewLine + CMC.UserAgent + Environment.NewLine + Environment.NewLine;
                    response = conn.Connect(content);
                    conn.Dispose();
                    if (response != null && response.StartsWith(CMC.Ok))
                    {
                        // The backup name is what remains after skipping as many characters as the
                        // Ok text, a line break and the ContentLength text take together, trimmed
                        // of whitespace.
                        backup = response.Substring((CMC.Ok + Environment.NewLine + CMC.ContentLength).Length).Trim();
                        // Finds the saved HA entry for this host and backup, or replaces stale
                        // entries with a new one.
                        HA ha = checkHATask(backup);

                        if (backup != null)
                        {
                            message = string.Format(CultureInfo.InvariantCulture, Resources.CMCGetBackupsOK, host);
                            MyTrace(4, message);
                        }
                        else
                        {
                            message = string.Format(CultureInfo.InvariantCulture, Resources.CMCFailed, host, response);
                            MyTrace(1, message);
                        }

                        if (ha != null)
                        {
                            // Asked once per instance, so the first pulse that reaches this point
                            // syncs the saved HA state with what the backup reports; a queued
                            // answer there can hold this pulse in one-minute waits.
                            if (!nodeStatusQueried)
                            {
                                getNodeStatus(ha, oldState);
                            }
                            backup = ha.Backup;
                            HAState state = ha.State;
                            string taskID = ha.TaskID;

                            // None and Node mean no task is pending, so the pulse is healthy; any
                            // other state is a queued failover or failback that is followed up on
                            // the backup.
                            switch (state)
                            {
                                case HAState.None:
                                case HAState.Node:
                                    setStateOK();
                                    break;
                                default:
                                    if (!string.IsNullOrEmpty(taskID))
                                    {
                                        conn = new TcpConnect(backup, CMC.Port);
                                        content = taskID + Environment.NewLine;
                                        // The body is the task ID plus a line break, and the
                                        // content-length header carries the body length; an ID of
                                        // 21 characters with a two-character line break gives 23.
                                        content = CMC.GetTaskStatus + Environment.NewLine + CMC.UserAgent +
                                            Environment.NewLine + string.Format(CultureInfo.InvariantCulture, CMC.ContentLength, content.Length) +
                                            Environment.NewLine + Environment.NewLine + content;
                                        response = conn.Connect(content);
                                        conn.Dispose();
                                        // A missing or rejected reply leaves the HA entry
                                        // untouched and only marks this pulse Warning.
                                        if (!normalResponse(ref message, response, backup))
                                        {
                                            _state = TestpointState.Warning;
                                            break;
                                        }

                                        // A completed queued failover becomes Node and a completed
                                        // failback becomes None; the change is saved and announced
                                        // by email.
                                        if (response.StartsWith(CMC.TaskCompleted))
                                        {
                                            setStateOK();
                                            // successfully failover or failback
                                            if (state == HAState.FailoverQueued)
                                            {
                                                ha.State = HAState.Node;
                                            }
                                            else
                                            {
                                                ha.State = HAState.None;
                                            }

                                            ha.Save();
                                            // notify
                                            message = string.Format(CultureInfo.InvariantCulture, (state == HAState.FailoverQueued) ?
                                                Resources.CMCDoFailoverCompleted : Resources.CMCDoFailbackCompleted, host, backup);
                                            MyTrace(4, message);
                                            sendAlertEmail(message);
                                            break;
                                        }
                                        else if (response.StartsWith(CMC.NotFound))
                                        {   // reissue failover/failback request
                                            // The request is sent again; if it is not accepted,
                                            // the entry is reset to None with no task ID, so later
                                            // pulses stop following it.
                                            if (!doHA(ref message, ha))
                                            {
                                                ha.State = HAState.None;
                                                ha.TaskID = string.Empty;
                                                ha.Save();
                                                break;
                                            }
                                        }
                                        else if (response.StartsWith(CMC.TaskQueued) || response.StartsWith(CMC.Duplicated))
                                        {   // task queued or duplicated
                                            // Only reports that the task is still waiting; _state
                                            // keeps the value it already had, and the counter
                                            // check at the end of the pulse applies to it.
                                            if (state == HAState.FailbackQueued || state == HAState.FailoverQueued)
                                            {
                                                message = string.Format(CultureInfo.CurrentUICulture, state == HAState.FailoverQueued ?
                                                    Resources.CMCDoFailoverQueued : Resources.CMCDoFailbackQueued, backup, HA.idToDate(ha.TaskID));
                                                MyTrace(4, message);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A queued state without a task ID has nothing to poll, so
                                        // the pulse counts as healthy.
                                        setStateOK();
                                    }
                                    break;
                            }
                        }
                        else if (backup != null)
                        {
                            setStateOK();
                        }
                        else
                        {
                            _state = TestpointState.Warning;
                        }
                    }
                    else if (response != null && (response.StartsWith(CMC.NoContent) || response.StartsWith(CMC.NotSupported)))
                    {   // server has no downloaded backup
                        // remove ha element
                        Config.Default.HAs.Remove(host);
                        message = string.Format(CultureInfo.InvariantCulture, Resources.CMCGetBackupsNoContent, host);
                        MyTrace(4, message);
                        setStateOK();
                    }
                    else
                    {
                        // Any other reply, including none, is a Warning for this pulse.
                        _state = TestpointState.Warning;
                        message = string.Format(CultureInfo.InvariantCulture, Resources.CMCFailed, host, response);
                        MyTrace(1, message);
                    }
                }
                else
                {   // cmc does not support level 2 watchdog
                    // The host's HA entries are dropped and the pulse is OK, so an older version
                    // never counts toward Failed.
                    Config.Default.HAs.Remove(host);
                    message = string.Format(CultureInfo.InvariantCulture, Resources.CMCNotSupported, host);
                    MyTrace(4, message);
                    setStateOK();
                }
            }
            
            // Only non-OK pulses count; example: after nine Warning pulses the counter is 9, the
            // tenth makes it 10 and turns the state Failed, and every further non-OK pulse stays
            // Failed until setStateOK resets it.
            if (_state != TestpointState.OK && ++_warnCounter >= failedStateThreshold)
            {
                _state = TestpointState.Failed;
                if (alertEmail)
                {
                    sendAlertEmail(message);
                }
            }

            // The update goes to moniker 0 with the message of the last branch that set one.
            FireUpdated(_state, oldState, message);
        }
        
        /// <summary>
        /// Asks the backup for the status of ha.Node and saves Failbacked as None and Failovered as
        /// Node. While the backup answers TaskQueued it reports the HA state, waits one minute and
        /// asks again by recursion, so each queued minute adds a call frame; an exception during
        /// the wait, such as the interrupt from Stop, ends the retries. No reply is treated as an
        /// empty string and changes nothing.
        /// </summary>
        private void getNodeStatus(HA ha, TestpointState oldState)
        {
            string backup = ha.Backup;
            string content = ha.Node + Environment.NewLine;
            TcpConnect conn = new TcpConnect(backup, CMC.Port);
            string request = CMC.GetNodeStatus + Environment.NewLine + CMC.UserAgent +
                Environment.NewLine + string.Format(CultureInfo.InvariantCulture, CMC.ContentLength, content.Length) +
                Environment.NewLine + Environment.NewLine + content;
            string response = conn.Connect(request) ?? string.Empty;
            conn.Dispose();

            if (response.StartsWith(CMC.Failbacked))
            {
                ha.State = HAState.None;
                ha.Save();
            }
            else if (response.StartsWith(CMC.Failovered))
            {
                ha.State = HAState.Node;
                ha.Save();
            }
            else if (response.StartsWith(CMC.TaskQueued))
            {
                string message = string.Format(CultureInfo.InvariantCulture, Resources.CMCTaskQueued, backup);
                MyTrace(4, message);
                // The HA state is fired here at once, because Pulse does not fire its own update
                // until this call has returned.
                _state = TestpointState.HA;
                FireUpdated(_state, oldState, message);

                try
                {
                    System.Threading.Thread.Sleep(60000);
                    getNodeStatus(ha , oldState);
                }
                catch (Exception) { }
            }
            // Set after any answer, including none or an unknown one, so the query is not
            // repeated.
            nodeStatusQueried = true;
        }

        /// <summary>
        /// Returns the first saved HA entry for this host whose Backup matches, or the first entry
        /// at all when backup is null. If entries exist but none matches, all entries for the host
        /// are removed; then a non-null backup gets a newly added entry and a null backup returns
        /// null. Example: a saved backup A with a reported backup B removes A's entry and returns a
        /// new entry for B.
        /// </summary>
        private HA checkHATask(string backup)
        {
            string host = Monikers[0].Hostname;
            HA[] has = Config.Default.HAs.FindByAddress(host);

            if (has != null)
            {
                for (int i = 0; i < has.Length; i++)
                {
                    if (has[i].Backup == backup || backup == null)
                    {
                        return has[i];
                    }
                }
                // remove deprecated ha element
                Config.Default.HAs.Remove(host);
            }

            if (backup == null)
            {
                return null;
            }

            return Config.Default.HAs.Add(backup, host);
        }

        /// <summary>
        /// The only place that resets _warnCounter, so any OK pulse restarts the count toward
        /// Failed.
        /// </summary>
        private void setStateOK()
        {
            _state = TestpointState.OK;
            _warnCounter = 0;
        }

        /// <summary>
        /// Sends 2401 for failover or 2402 for failback and returns true only on Task Queued or
        /// Duplicated. A state other than FailoverQueued or FailbackQueued returns false with no
        /// request sent.
        /// </summary>
        private bool doHA(ref string message, HA ha)
        {
            string host = Monikers[0].Hostname;
            HAState state = ha.State;
            // This flag chooses both the request command and the queued state written back on
            // success.
            bool failover = (state == HAState.FailoverQueued);

            if (failover || state == HAState.FailbackQueued)
            {
                string backup = ha.Backup;
                TcpConnect conn = new TcpConnect(backup, CMC.Port);
                // The body is this host's name followed by a line break.
                string content = host + Environment.NewLine;
                string request = (failover ? CMC.DoFailover : CMC.DoFailback) + Environment.NewLine + CMC.UserAgent +
                     Environment.NewLine + string.Format(CultureInfo.InvariantCulture, CMC.ContentLength, content.Length) +
                     Environment.NewLine + Environment.NewLine + content;
                string response = conn.Connect(request);
                conn.Dispose();

                if (normalResponse(ref message, response, backup))
                {
                    if (response.StartsWith(CMC.TaskQueued) || response.StartsWith(CMC.Duplicated))
                    {
                        // An accepted request clears the warning count before the task ID is
                        // examined.
                        setStateOK();
                        string taskID = parseTaskID(response);
                        // With a parsed ID the entry keeps its queued state and takes the new ID,
                        // so the next pulse polls that task; a Duplicated reply without an ID is
                        // taken as already done, so the entry is marked completed and an email
                        // goes out.
                        if (!string.IsNullOrEmpty(taskID))
                        {
                            ha.TaskID = taskID;
                            ha.State = failover ? HAState.FailoverQueued : HAState.FailbackQueued;
                            message = string.Format(CultureInfo.CurrentUICulture, failover ?
                                Resources.CMCDoFailoverQueued : Resources.CMCDoFailbackQueued, backup, HA.idToDate(taskID));
                        }
                        else if (response.StartsWith(CMC.Duplicated))
                        {
                            ha.State = failover ? HAState.Node : HAState.None;
                            message = string.Format(CultureInfo.InvariantCulture, failover ?
                                    Resources.CMCDoFailoverCompleted : Resources.CMCDoFailbackCompleted, host, backup);
                            sendAlertEmail(message);
                        }
                        ha.Save();
                        MyTrace(4, message);
                        return true;
                    }
                    else if (response.StartsWith(CMC.NotFound))
                    {   // failover/failback task not found
                        // Only the message changes here; the false result makes Pulse reset the
                        // entry.
                        message = string.Format(CultureInfo.InvariantCulture, Resources.CMCNotFound, backup, response);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sends when the text differs from the last alert or more than five minutes have passed;
        /// example: the same text at three-minute pulses is held back at 3 minutes and sent again
        /// at 6. Time and text are recorded after SendMail returns.
        /// </summary>
        private void sendAlertEmail(string message)
        {
            if (alertEmailMessage != message || DateTime.Now > alertEmailSent.AddMinutes(notRepeatAlermEmailMinutes))
            {
                AdminEmail ae = new AdminEmail();
                ae.Initialize(Config.Default.NotifyOptions.Email);
                ae.SendMail(null, message, new AdminEmail.SendCompletionHandler(this.onSendTestResult));
                alertEmailSent = DateTime.Now;
                alertEmailMessage = message;
            }
        }

        /// <summary>
        /// Completion callback for SendMail; the result is ignored.
        /// </summary>
        private void onSendTestResult(string subj, string body, string result)
        {
        }

        /// <summary>
        /// Sends a version request with no body to the host's CMC port and takes the version from
        /// the reply.
        /// </summary>
        private string getVersion(string host)
        {
            TcpConnect conn = new TcpConnect(host, CMC.Port);
            string request = CMC.GetVersion + Environment.NewLine + CMC.UserAgent +
                Environment.NewLine + Environment.NewLine;
            string response = conn.Connect(request);
            conn.Dispose();

            // Returns the text after the last line break when the response does not end with one;
            // otherwise returns the whole response, which may be an error or null.
            if (response != null && response.Contains(Environment.NewLine) && !response.EndsWith(Environment.NewLine))
            {
                return response.Substring(response.LastIndexOf(Environment.NewLine)).Trim();
            }
            // response might be error message
            return response;
        }

        /// <summary>
        /// The comparison is strict, so a host reporting exactly CMC.SupportedVersion is treated as
        /// unsupported; null or empty is unsupported too.
        /// </summary>
        private bool supportCMC(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return false;
            }

            // Compared as numbers, so "10.0" ranks above "2.1.00"; a text that is no version
            // (an error) is not supported.
            Version number;
            return Version.TryParse(version, out number) && number > new Version(CMC.SupportedVersion);
        }

        /// <summary>
        /// Classifies a reply from host: null or the error prefix sets a CMCFailed message,
        /// NotSupported sets a CMCNotSupported message, and both are traced at level 1 and return
        /// false. Any other reply returns true and leaves message unchanged, so callers then check
        /// the reply's prefix themselves.
        /// </summary>
        public static bool normalResponse(ref string message, string response, string host)
        {
            if (response == null || (response != null && response.StartsWith("10065")))
            {   // error
                message = string.Format(CultureInfo.InvariantCulture, Resources.CMCFailed, host, response);
                TraceHelp.Default.Write(TraceHelp.Channel.TestpointPlugin, 1, message);
                return false;
            }
            if (response.StartsWith(CMC.NotSupported))
            {   // not supported function
                message = string.Format(CultureInfo.InvariantCulture, Resources.CMCNotSupported, host);
                TraceHelp.Default.Write(TraceHelp.Channel.TestpointPlugin, 1, message);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Returns the 21 characters that end two characters before the end of the reply, treating
        /// the last two as a line break; example: a 60-character TaskQueued reply yields characters
        /// 37 to 57. The reply must begin with TaskQueued or Duplicated and be longer than that
        /// prefix plus four characters, or null is returned; a non-null reply is expected.
        /// </summary>
        public static string parseTaskID(string response)
        {
            string taskID = null;
            int duplicatedLength = CMC.Duplicated.Length + 2 + 2;
            int taskLength = CMC.TaskQueued.Length + 2 + 2;

            if (response.Length > taskLength && response.StartsWith(CMC.TaskQueued))
            {
                taskID = response.Substring(response.Length - 21 - 2, 21); // yyyyMMddHHmmss-mmmm, response end with \r\n
            }
            else if (response.Length > duplicatedLength && response.StartsWith(CMC.Duplicated))
            {
                taskID = response.Substring(response.Length - 21 - 2, 21); // yyyyMMddHHmmss-mmmm, response end with \r\n
            }
            return taskID;
        }
    }
}
