using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace LibWatchdog
{
    /// <summary>
    /// Debug trace: writes time, application, channel, level and text lines to the
    /// application's log file
    /// </summary>
    public class TraceHelp
    {
        public enum ApplicationID { Watchdog, User }
        public enum Channel { General, Testpoint, TestpointPlugin, Monitor, NORMAL }
        /// <summary>
        /// Event kinds, valued as trace levels
        /// </summary>
        public enum Event { Error = 1, Debug = 4 }

        private static TraceHelp _default;
        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static TraceHelp Default
        { get { return _default; } set { _default = value; } }

        private ApplicationID _app;
        private TextWriter _writer;

        /// <summary>
        /// Open the log file ApplicationID.log beside the program; append keeps earlier lines
        /// </summary>
        public void Initialize(ApplicationID app, string[] args, bool append)
        {
            _app = app;
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, app.ToString() + ".log");
            _writer = TextWriter.Synchronized(new StreamWriter(
                new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite),
                Encoding.UTF8) { AutoFlush = true });
        }

        public void Write(Channel channel, int level, string msg, params object[] vargs)
        {
            if (_writer == null) { return; }
            string text = vargs == null || vargs.Length == 0 ? msg : string.Format(CultureInfo.InvariantCulture, msg, vargs);
            _writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}",
                DateTime.Now, _app, channel, level, text));
        }

        public void Write(Channel channel, Event evt, string msg, params object[] vargs)
        {
            Write(channel, (int)evt, msg, vargs);
        }

        public void Write(Channel channel, string msg, params object[] vargs)
        {
            Write(channel, (int)Event.Debug, msg, vargs);
        }
    }
}
