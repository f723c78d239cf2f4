/*
 * Polls the monitored host's control service every three minutes and keeps its HA record in step.
 * Pulse asks for the version and, if supportCMC accepts it, for the host's backup, and checkHATask
 * then finds or creates the HA row. getNodeStatus and a task-status request to the backup update
 * rows waiting on a queued failover (CMCManage) or failback (Backup), and doHA resends a request
 * the backup no longer knows. Each non-OK pulse raises _warnCounter; at ten the state becomes
 * Failed and an alert e-mail goes out, throttled by sendAlertEmail. normalResponse and parseTaskID
 * are static and shared with BlockPageTestpointThread.
 */
using System;
using System.Globalization;

namespace Watchdog
{
    class CMCTestpointThread : TestpointThread
    {
        /// <summary>
        /// The number of consecutive non-OK pulses before Failed. At 180000 ms per pulse, ten take
        /// about 30 minutes.
        /// </summary>
        private const int failedStateThreshold = 10;
        private const int notRepeatAlermEmailMinutes = 5;

        private int _warnCounter;
        private const int interval = 180000;

        private LibWatchdog.TestpointState _state = LibWatchdog.TestpointState.Unknown;
        private string alertEmailMessage;
        /// <summary>
        /// Starts at construction time, but alertEmailMessage starts null, so any first non-null
        /// message is sent.
        /// </summary>
        private DateTime alertEmailSent = DateTime.Now;

        public CMCTestpointThread()
        {
            // Pulse and the helpers read Monikers[0] as the host.
            PulseInterval = CMCTestpointThread.interval;
            SetMonikerCount(1);
        }

		protected override void Pulse()
        {
            LibWatchdog.TestpointState oldState = this._state;

            string host = Monikers[0].Hostname;
            string backup = null;

			string message = string.Empty;
            string request;
            string response = null;

            LibWatchdog.HA ha = null;

            // Null when the host did not answer; otherwise the version text taken from the reply's
            // last line.
            string version = getVersion(host);

            bool alertEmail = false;
            // A reply starting with 10065 counts as no reply. The state is Warning until ten
            // failures have been counted, and the counter step at the end turns the tenth into
            // Failed.
            if (version == null || version.StartsWith("10065"))
            {
                this._state = (this._warnCounter >= CMCTestpointThread.failedStateThreshold
                    ? LibWatchdog.TestpointState.Failed
                    : LibWatchdog.TestpointState.Warning);

                message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCFailed,
                    host, version);
                this.MyTrace(1, message);
            }
            else
            {
                // alertEmail is true only when the version passed supportCMC. Later alert e-mails
                // are gated on it.
                alertEmail = supportCMC(version);
                if (alertEmail)
                {
                    // Asks for the host's backups. The reply's body, after the OK line and header,
                    // is taken as one backup name.
                    LibWatchdog.TcpConnect tcpConnect = new LibWatchdog.TcpConnect(host, CMC.Port);

                    request = CMC.GetBackups + Environment.NewLine +
                              CMC.UserAgent + Environment.NewLine + Environment.NewLine;

                    response = tcpConnect.Connect(request);
                    tcpConnect.Dispose();

                    if (response != null && response.StartsWith(CMC.Ok))
                    {
                        // Skips as many characters as the OK line, a newline and the unformatted
                        // Content-Length template hold, then trims the rest.
                        backup = response.Substring(
                            (CMC.Ok + Environment.NewLine + CMC.ContentLength).Length).Trim();
                        // Returns the matching row, or replaces mismatched rows with a new one for
                        // this backup. The result is null only when backup is null and the host
                        // has no row.
                        ha = checkHATask(backup);

                        if (backup != null)
                        {
                            message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCGetBackupsOK, host);
                            this.MyTrace(4, message);
                        }
                        else
                        {
                            message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCFailed,
                                host, response);
                            this.MyTrace(1, message);
                        }
                        
                        if (ha != null)
                        {
                            // May change the row to Idle or Node, or block while a task stays
                            // queued, before the state is read below.
                            getNodeStatus(ha, oldState);
                            backup = ha.Backup;
                            LibWatchdog.HAState state = ha.State;

                            string taskId = ha.TaskID;
                            // Idle and Node are settled states, while CMCManage and Backup mean a
                            // failover or failback task is waiting, identified by TaskID.
                            switch (state)
                            {
                                case LibWatchdog.HAState.Idle:
                                case LibWatchdog.HAState.Node:
                                    setStateOK();
                                    break;
                                default:
                                    if (!string.IsNullOrEmpty(taskId))
                                    {
                                        // Asks the backup, which runs the task, for its status by
                                        // task ID.
                                        tcpConnect = new LibWatchdog.TcpConnect(backup, CMC.Port);

                                        string content = taskId + Environment.NewLine;
                                        request = CMC.GetTaskStatus + Environment.NewLine +
                                                  CMC.UserAgent + Environment.NewLine +
                                                  string.Format(CultureInfo.InvariantCulture, CMC.ContentLength, content.Length) + Environment.NewLine + Environment.NewLine +
                                                  content;

                                        response = tcpConnect.Connect(request);
                                        tcpConnect.Dispose();

                                        if (!normalResponse(ref message, response, backup))
                                        {
                                            // An unreachable or unsupporting console gives
                                            // Warning, so the counter below goes up.
                                            this._state = LibWatchdog.TestpointState.Warning;
                                            break;
                                        }

                                        if (response.StartsWith(CMC.TaskCompleted))
                                        {
                                            setStateOK();

                                            // A completed failover to another machine leaves the
                                            // row in Node, and a completed failback, or one to the
                                            // host itself, returns it to Idle.
                                            if (state == LibWatchdog.HAState.CMCManage && backup != host)
                                                ha.State = LibWatchdog.HAState.Node;
                                            else
                                                ha.State = LibWatchdog.HAState.Idle;

                                            ha.Save();

                                            message = string.Format(CultureInfo.InvariantCulture,
                                                (state == LibWatchdog.HAState.CMCManage
                                                     ? Properties.Resources.CMCDoFailoverCompleted
                                                     : Properties.Resources.CMCDoFailbackCompleted), host, backup);
                                            this.MyTrace(4, message);
                                            sendAlertEmail(message);
                                            break;
                                        }

                                        if (response.StartsWith(CMC.NotFound))
                                        {
                                            // The backup no longer knows the task, so doHA resends
                                            // the request. If that fails too, the row is reset to
                                            // Idle with no task.
                                            if (doHA(ref message, ha))
                                                break;

                                            ha.State = LibWatchdog.HAState.Idle;
                                            ha.TaskID = string.Empty;
                                            ha.Save();
                                            break;
                                        }
                                        // While the task is still queued, only the message is
                                        // refreshed. _state keeps its earlier value, so a non-OK
                                        // state keeps adding to _warnCounter.
                                        if ((response.StartsWith(CMC.TaskQueued) || response.StartsWith(CMC.Duplicated)) &&
                                            (state == LibWatchdog.HAState.CMCManage || state == LibWatchdog.HAState.Backup))
                                        {
                                            message = string.Format(CultureInfo.CurrentUICulture,
                                                (state == LibWatchdog.HAState.CMCManage ? Properties.Resources.CMCDoFailoverQueued : Properties.Resources.CMCDoFailbackQueued),
                                                backup, LibWatchdog.HA.idToDate(ha.TaskID));
                                            this.MyTrace(4, message);
                                        }
                                        break;
                                    }

                                    // Any other state without a task ID counts as OK.
                                    setStateOK();
                                    break;
                            }
                        }
                        else if (backup != null)
                        {
                            //It means there's no task for HA record yet
                            setStateOK();
                        }
                        else
                        {
                            this._state = LibWatchdog.TestpointState.Warning;
                        }
                    }
                    else if (response != null && (response.StartsWith(CMC.NoContent) || response.StartsWith(CMC.NotSupported)))
                    {
                        //remove this record since HA is not supported.
                        LibWatchdog.Config.Default.HAs.Remove(host);

                        message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCGetBackupsNoContent,
                            host);
                        this.MyTrace(4, message);
                        setStateOK();
                    }
                    else
                    {
                        // Covers no reply, a 10065 reply and any other status.
                        this._state = LibWatchdog.TestpointState.Warning;
                        message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCFailed,
                            host, response);
                        this.MyTrace(1, message);
                    }
                }
                else
                {
                    //remove HA records if not satisfied with CMC version.
                    LibWatchdog.Config.Default.HAs.Remove(host);

                    message = string.Format(CultureInfo.InvariantCulture,
                        Properties.Resources.CMCNotSupported, host);
                    this.MyTrace(4, message);
                    setStateOK();
                }
            }

            // Counts every non-OK pulse, including FailOver set by getNodeStatus, and an OK pulse
            // resets the count through setStateOK. The e-mail goes out only when the version was
            // supported. From the tenth pulse on it repeats each pulse, subject to
            // sendAlertEmail's throttle.
            if (this._state != LibWatchdog.TestpointState.OK &&
                ++this._warnCounter >= CMCTestpointThread.failedStateThreshold)
            {
                this._state = LibWatchdog.TestpointState.Failed;
                if (alertEmail)
                {
                    this.sendAlertEmail(message);
                }
            }

            this.FireUpdated(this._state, oldState, message);
        }

        /// <summary>
        /// Asks the backup for the node's status: Failbacked sets Idle and Failovered sets Node.
        /// TaskQueued reports FailOver at once, then waits 60 s and asks again, recursing until
        /// another answer comes, so Pulse is held for that time. Exceptions from the wait or the
        /// retry are dropped.
        /// </summary>
        private void getNodeStatus(LibWatchdog.HA ha, LibWatchdog.TestpointState oldState)
        {
            string host = ha.Backup;

            string message;
            string request;
            
            LibWatchdog.TcpConnect tcpConnect = new LibWatchdog.TcpConnect(host, CMC.Port);

            string content = ha.Node + Environment.NewLine;
            request = CMC.GetNodeStatus + Environment.NewLine +
                      CMC.UserAgent + Environment.NewLine +
                      string.Format(CultureInfo.InvariantCulture, CMC.ContentLength, content.Length) + Environment.NewLine + Environment.NewLine +
                      content;

            // No reply becomes empty text so the StartsWith checks below get a string.
            string response = tcpConnect.Connect(request) ?? string.Empty;
            tcpConnect.Dispose();

            // No response (backup unreachable) matches none of these and leaves the row as it is.
            if (response.StartsWith(CMC.Failbacked))
            {
                ha.State = LibWatchdog.HAState.Idle;
                ha.Save();
            }
            else if (response.StartsWith(CMC.Failovered))
            {
                ha.State = LibWatchdog.HAState.Node;
                ha.Save();
            }
            else if (response.StartsWith(CMC.TaskQueued))
            {
                message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCTaskQueued,
                    host);
                this.MyTrace(4, message);

                this._state = LibWatchdog.TestpointState.FailOver;
                this.FireUpdated(this._state, oldState, message);
                try
                {
                    System.Threading.Thread.Sleep(60000);
                    getNodeStatus(ha, oldState);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Picks the host's row whose Backup equals backup, or the first row when backup is null.
        /// If rows exist and none match, all rows for the host are removed, and a new row pairing
        /// backup with the host is added and returned.
        /// </summary>
        private LibWatchdog.HA checkHATask(string backup)
        {
            string host = Monikers[0].Hostname;

            LibWatchdog.HA[] has = LibWatchdog.Config.Default.HAs.FindByAddress(host);

            if (has != null)
            {
                foreach (LibWatchdog.HA ha in has)
                {
                    if (ha.Backup == backup || null == backup)
                    {
                        return ha;
                    }
                }
                LibWatchdog.Config.Default.HAs.Remove(host);
            }

            if (backup == null)
            {
                return null;
            }
            return LibWatchdog.Config.Default.HAs.Add(backup, host);
        }

        /// <summary>
        /// OK also restarts the count toward failedStateThreshold.
        /// </summary>
        private void setStateOK()
        {
            this._state = LibWatchdog.TestpointState.OK;
            this._warnCounter = 0;
        }

        /// <summary>
        /// Resends the queued failover (CMCManage) or failback (Backup) request to the row's
        /// backup, and rows in other states get no request and false. On a queued or duplicated
        /// answer the pulse becomes OK and true is returned. The row then gets the new task ID or,
        /// for a duplicate without an ID, its final Node or Idle state. NotFound or an abnormal
        /// reply gives false.
        /// </summary>
        private bool doHA(ref string message, LibWatchdog.HA ha)
        {
            string host = Monikers[0].Hostname;
            LibWatchdog.HAState state = ha.State;

            bool failover = state == LibWatchdog.HAState.CMCManage;
            if (failover || state == LibWatchdog.HAState.Backup)
            {
                string backup = ha.Backup;

                LibWatchdog.TcpConnect tcpConnect = new LibWatchdog.TcpConnect(backup,
                    CMC.Port);

                string content = host + Environment.NewLine;
                string request = (failover ? CMC.DoFailover : CMC.DoFailback) + Environment.NewLine +
								 CMC.UserAgent + Environment.NewLine +
								 string.Format(CultureInfo.InvariantCulture, CMC.ContentLength, content.Length) + Environment.NewLine + Environment.NewLine +
								 content;

                string response = tcpConnect.Connect(request);
                tcpConnect.Dispose();

                if (normalResponse(ref message, response, backup))
                {
                    if (response.StartsWith(CMC.TaskQueued) || response.StartsWith(CMC.Duplicated))
                    {
                        setStateOK();
                        string taskId = parseTaskID(response);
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
                            ha.State =  failover ? LibWatchdog.HAState.Node : LibWatchdog.HAState.Idle;
                            message = string.Format(CultureInfo.InvariantCulture,
                                failover ? Properties.Resources.CMCDoFailoverCompleted : Properties.Resources.CMCDoFailbackCompleted,
                                host, backup);
                            // A duplicate without an ID is treated as finished and is mailed at
                            // once.
                            this.sendAlertEmail(message);
                        }

                        ha.Save();
                        this.MyTrace(4, message);
                        return true;
                    }

                    if (response.StartsWith(CMC.NotFound))
                    {
                        message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCNotFound, backup, response);
                        return false;
                    }
                }
            }

            return false;
        }

        //alert if it's a new message or has not been sent in 5 minutes
        private void sendAlertEmail(string message)
        {
            // Also sends when the same message is older than five minutes, and both timestamp and
            // text update after the call.
            if (alertEmailMessage != message || DateTime.Now > alertEmailSent.AddMinutes(notRepeatAlermEmailMinutes))
            {
                LibWatchdog.AdminEmail email = new LibWatchdog.AdminEmail();
                email.Initialize(LibWatchdog.Config.Default.NotifyOptions.Email);
                // No subject is passed, and onSendTestResult ignores the outcome.
                email.SendMail(null, message, onSendTestResult);
                alertEmailSent = DateTime.Now;
                alertEmailMessage = message;
            }
        }

        void onSendTestResult(string subj, string body, string result)
        {
        }

        /// <summary>
        /// Asks for the version and returns the last line, trimmed, when the reply has several
        /// lines and does not end in a newline; otherwise it returns the raw reply, or null. For
        /// example, an OK line, a newline and 2.1.0 give 2.1.0.
        /// </summary>
        private string getVersion(string host)
        {
            LibWatchdog.TcpConnect tcpConnect = new LibWatchdog.TcpConnect(host, CMC.Port);

            string request = CMC.GetVersion + Environment.NewLine +
                   CMC.UserAgent + Environment.NewLine + Environment.NewLine;

            string response = tcpConnect.Connect(request);
            tcpConnect.Dispose();

            if (response != null && response.Contains(Environment.NewLine) && !response.EndsWith(Environment.NewLine))
            {
                return response.Substring(response.LastIndexOf(Environment.NewLine)).Trim();
            }
            return response;
        }

        private bool supportCMC(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return false;
            }

            // Compared as numbers, so "2.0.9" ranks below "2.0.15" and "10.0" above it. The version
            // must be strictly greater; a text that is no version (an error) is not supported.
            Version number;
            return Version.TryParse(version, out number) && number > new Version(CMC.SupportedVersion);
        }

        /// <summary>
        /// Null or a 10065 reply fails with CMCFailed, and a NotSupported reply fails with
        /// CMCNotSupported; both are traced and overwrite message. Any other reply, NotFound
        /// included, counts as normal, leaving callers to test the status.
        /// </summary>
        public static bool normalResponse(ref string message, string response, string host)
        {
            if (response == null || response.StartsWith("10065"))
            {
                message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCFailed,
                    host, response);
                LibWatchdog.TraceHelp.Default.Write(LibWatchdog.TraceHelp.Channel.Para, 1, message);
                return false;
            }
            if (response.StartsWith(CMC.NotSupported))
            {
                message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.CMCNotSupported,
                    host);
                LibWatchdog.TraceHelp.Default.Write(LibWatchdog.TraceHelp.Channel.Para, 1, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes the 21 characters that end two characters before the reply's end, when the reply
        /// starts with TaskQueued or Duplicated and is longer than that prefix plus four; otherwise
        /// it returns null. For a 60-character reply that is Substring(37, 21), characters 37 to
        /// 57.
        /// </summary>
        public static string parseTaskID(string response)
        {
            string taskId = null;
            int taskLength = CMC.TaskQueued.Length + 4;
            int duplicatedLength = CMC.Duplicated.Length + 4;
            if (response.Length > taskLength && response.StartsWith(CMC.TaskQueued))
            {
                taskId = response.Substring(response.Length - 21 - 2, 21);
            }
            else if (response.Length > duplicatedLength && response.StartsWith(CMC.Duplicated))
            {
                taskId = response.Substring(response.Length - 21 - 2, 21);
            }

            return taskId;
        }
    }
}
