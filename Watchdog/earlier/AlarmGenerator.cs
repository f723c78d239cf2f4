/*
 * Batches queued alert text files into at most one notification per 24 hours. The constructor
 * loads the last-notification time from a state file and registers onPulse with the Pulse. A pulse
 * with more than 60000 elapsed checks the 24-hour window. If email is off, it discards the queued
 * *.txt files; if email is on, it reads, deletes and mails them as one message. The time is saved
 * only after a mail is sent, so with email off the window check passes on every qualifying pulse.
 */
using System;
using System.IO;
using System.Text;
using LibWatchdog;

namespace Watchdog
{
    class AlarmGenerator
    {
        static AlarmGenerator _default;
        public static AlarmGenerator Default
        {
            set { _default = value; }
        }

        Config _cfg;
        AlarmGeneratorState _state;

        // <summary>
        //  construct and initialize the alarm generator using a state file in the configured
        //  data directory, and register the class to receive pulse events.
        // </summary>
        public AlarmGenerator(Config cfg, Pulse pulse) {
            _cfg = cfg;
            // The state file sits in the configured data directory. It is loaded before the
            // handler is registered, so the first pulse already sees the saved time.
            _state = new AlarmGeneratorState(_cfg.DataDir + @"\alarm_generator.state.txt");
            _state.Load();
            pulse.Register(new Pulse.PulseHandler(onPulse), null);
        }

        // <summary>
        //  implementation of a pulse event handler.  it's the entry point for external
        //  interaction into the object.
        // </summary>
        bool onPulse(object unused, int elapsed) {
            if (elapsed > 60000) {
                // With nothing saved, LastNotificationTime reads as DateTime.MinValue, so the
                // first check passes.
                if (_state.LastNotificationTime < DateTime.Now.AddHours(-24)) {
                    if (!_cfg.NotifyOptions.Email.Enabled) {
                        DirectoryInfo d = new DirectoryInfo(_cfg.AlertQueueDir);
                        try {
                            foreach (System.IO.FileInfo f in d.GetFiles("*.txt"))
                                f.Delete();
                        } catch (IOException) {}
                    }
                    else {
                        StringBuilder body = new StringBuilder();
                        // files.Length is the count passed to the message template, and it
                        // includes any file that failed to read.
                        string[] files = Directory.GetFiles(_cfg.AlertQueueDir, "*.txt");
                        foreach (string file in files)
                            appendAlertToMessage(body, file);

                        if (body.Length > 0) {
                            AdminEmail.Default.SendMail(
                                string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.EmailAlert, Environment.MachineName,
                                    _cfg.NotifyOptions.Email.SenderAddress, _cfg.NotifyOptions.Email.Recipient, Environment.MachineName,
                                    files.Length, _cfg.NotifyOptions.Email.ServerAddress),
                                body.ToString(),
                                null);
                            _state.LastNotificationTime = DateTime.Now;
                            _state.Save();
                        }
                    }
                }
                return true;
            }
            return false;
        }

        static void appendAlertToMessage(StringBuilder body, string filename) {
            try {
                // FileShare.None makes the open fail while another handle holds the file. The
                // exception is swallowed and the file stays queued, because deletion only follows
                // a successful read.
                using (TextReader r = new StreamReader(File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None))) {
                    body.Append(r.ReadToEnd());
                }
                File.Delete(filename);
            }
            catch {
            }
        }
    }
}
