/*
 * Batches queued alert text files into at most one administrator email per 24 hours. The
 * constructor loads the last-notification time from a state file in the data directory and
 * registers onPulse with the Pulse object. On a pulse whose elapsed value exceeds 60000, and whose
 * last send is more than a day old, onPulse acts on the queue directory. With email off it empties
 * the directory. Otherwise it reads and deletes each queued .txt file, joins their text into one
 * body and sends it. A send writes the new time back to the state file.
 */
using System;
using System.Text;

using System.Globalization;
using System.IO;
using LibWatchdog;

namespace Watchdog
{
    class AlarmGenerator
    {
        /// <summary>
        /// Shared instance read and set through Default; nothing here assigns it.
        /// </summary>
        private static AlarmGenerator _default;

        public static AlarmGenerator Default
        {
            get { return AlarmGenerator._default; }
            set { AlarmGenerator._default = value; }
        }
        private Config _cfg;
        private AlarmGeneratorState _state;
        /// <summary>
        /// Swaps only the config: the state file path was fixed from DataDir at construction, so a
        /// new DataDir does not move it.
        /// </summary>
        public void Reload(Config cfg)
        {
            _cfg = cfg;
        }
        public AlarmGenerator(Config cfg, Pulse pulse)
        {
            _cfg = cfg;
            _state = new AlarmGeneratorState(_cfg.DataDir + "\\alarm_generator.state.txt");
            _state.Load();
            pulse.Register(onPulse, null);
        }

        private static void appendAlertToMessage(StringBuilder body, String filename)
        {
            try
            {
                // FileShare.None makes the open fail while another process still holds the file,
                // so a file being written is skipped and left in the queue for a later pass.
                using (TextReader tr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None)))
                {
                    body.Append(tr.ReadToEnd());
                }

                // Runs only after the text was appended, so a file that could not be read stays
                // queued; a failed delete after a good read leaves the text both in this body and
                // in the queue.
                File.Delete(filename);
            }
            catch
            {
                // Attempt failed to read or delete the specified file
            }
        }

        private bool onPulse(object unused, int elapsed)
        {
            if (elapsed > 60000)
            {				
                // With no saved time the getter gives DateTime.MinValue, so the first qualifying
                // pulse passes this check.
                if (_state.LastNotificationTime < DateTime.Now.AddHours(-24))
                {
                    // When email is off no time is saved, so the queue is emptied again on every
                    // qualifying pulse.
                    if (!_cfg.NotifyOptions.Email.Enabled)
                    {
                        // Delete any files from alert queue.

                        DirectoryInfo alertqueue = new DirectoryInfo(_cfg.AlertQueueDir);

                        foreach (FileInfo f in alertqueue.GetFiles("*.txt"))
                        {
                            try
                            {
                                f.Delete();
                            }
                            catch (IOException)
                            {
                                // ignore attempts to delete in use files and directories
                            }
                            catch (UnauthorizedAccessException)
                            {
                                // and hidden/readonly file exceptions
                            }
                        }
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        // Build one message from alerts in queue directory

                        string[] queuefilenames = Directory.GetFiles(_cfg.AlertQueueDir, "*.txt");

                        foreach (string filename in queuefilenames)
                        {
                            appendAlertToMessage(sb, filename);
                        }

                        // An empty body sends nothing and saves no time, so the next qualifying
                        // pulse looks again; the count given to the subject format is of files
                        // listed, including any that failed to read.
                        if (sb.Length > 0)
                        {
                            AdminEmail.Default.SendMail(string.Format(CultureInfo.InvariantCulture, Properties.Resources.EmailAlert, Environment.MachineName,
                                _cfg.NotifyOptions.Email.SenderAddress, _cfg.NotifyOptions.Email.Recipient, Environment.MachineName,
                                queuefilenames.Length, _cfg.NotifyOptions.Email.ServerAddress), sb.ToString(), null);
                            _state.LastNotificationTime = DateTime.Now;
                            _state.Save();
                        }
                    }
                }
                // True marks a pulse with elapsed over 60000, whether or not anything was sent.
                return true;
            }
            return false;
        }
    }

    class AlarmGeneratorState : KVSet
    {
        public AlarmGeneratorState(string path)
            : base(path, null, null)
        {
        }

        /// <summary>
        /// Stored as an invariant-culture string with whole seconds, so fractions of a second are
        /// lost on the round trip.
        /// </summary>
        public DateTime LastNotificationTime
        {
            get
            {
                return ContainsKey("LastNotificationTime") ?
                        Convert.ToDateTime(this["LastNotificationTime"], CultureInfo.InvariantCulture) : 
                        DateTime.MinValue;
            }
            set
            {
                this["LastNotificationTime"] = value.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
