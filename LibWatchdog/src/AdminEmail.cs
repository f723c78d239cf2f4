using System;
using System.Net.Mail;
using System.Globalization;
using System.Threading;

namespace LibWatchdog
{
    /// <summary>
    /// Singleton agent which sends mail notifications asynchronously, or not at all if mail
    ///  is disabled or misconfigured
    /// </summary>
    public class AdminEmail
    {
        /// <summary>
        /// Callback prototype
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="resultMsg"></param>
        public delegate void SendCompletionHandler(string subject, string body, string resultMsg);

        // Async pattern mail item
        private class MailItem
        {
            public string Subject;
            public string Body;
            public SendCompletionHandler Callback;
            /// <summary>
            /// Only the worker thread writes ResultMessage, and the callback reads it on that same
            /// thread.
            /// </summary>
            public string ResultMessage;
        }

        private static AdminEmail _default;
        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static AdminEmail Default
        { get { return AdminEmail._default; } set { AdminEmail._default = value; } }

        private EmailNotificationConfig _config;

        /// <summary>
        /// Load up the values for sender, recipient, server, and user/password for authentication
        ///  and do not enable on-the-fly updates.  The AdminEmail agent will reserve the supplied
        ///  object for its own private use, and it becomes irrelevant to the caller at this point.
        /// </summary>
        public void Initialize(EmailNotificationConfig config)
        {
            //  This is just a swap of the already-stored item
            //  However, we want all element-wise "reads" to be blocked while a write is occurring
            if (_config == null)
            {
                // There is no prior object to lock on for the first assignment, so it is done
                // directly.
                _config = config;
            }
            else
            {
                // The lock is taken on the old object, while readers lock whatever _config is
                // current. This orders the swap only against readers holding the old instance.
                lock (_config)
                {
                    _config = config;
                }
            }
        }

        /// <summary>
        /// Send notification by email to a single centralized person
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="callback"></param>
        public void SendMail(string subject, string body, SendCompletionHandler callback)
        {
            // SendMail throws NullReferenceException if Initialize was never called. When mail is
            // disabled it returns silently and the callback never runs.
            if (!_config.Enabled) { return; }

            if (string.IsNullOrEmpty(body))
            {
                // A missing body is logged and dropped, and the callback is not called.
                MyTrace(TraceHelp.Event.Error, "AdminEmail.SendMail\tNULL body passed in outbound admin notification, discarding message");
                return;
            }

            MailItem item = new MailItem();
            // An empty subject falls back to the resource default.
            item.Subject = string.IsNullOrEmpty(subject) ? Properties.Resources.EmailSubject : subject;
            item.Body = body;
            item.Callback = callback;
            // Sending happens on a thread pool worker, so the callback also runs there, not on the
            // caller's thread.
            ThreadPool.QueueUserWorkItem(mailThreadProc, item);
        }

        // Async model thread proc
        private void mailThreadProc(object _item)
        {
            MailItem item = (MailItem)_item;
            // The error message is set first so that the callback always receives some result
            // text.
            item.ResultMessage = Properties.Resources.EmailError;
            try
            {
                mailThreadProc_imp(item);
            }
            catch (Exception ex)
            {
                // Log exception
                MyTrace(TraceHelp.Event.Error, "mailThreadProc\tException caught\t{0}", ex.ToString());
                item.ResultMessage = Properties.Resources.EmailSendFail + ex.Message;
            }

            // Callback
            if (item.Callback != null) { item.Callback(item.Subject, item.Body, item.ResultMessage); }
        }

        // When this is called on a private worker thread, all exceptions are handled and
        //  no UI effects are taken.  Otherwise, caller is responsible to catch and respond
        //  to exceptions per application context.
        private void mailThreadProc_imp(MailItem item)
        {
            MyTrace(TraceHelp.Event.Debug, "mailThreadProc\tSending administrator SMTP notification, subject={0}", item.Subject);

            using (MailMessage mm = new MailMessage())
            {
                int port;
                string host;
                // The settings are copied under the lock, so a concurrent Initialize cannot mix
                // fields from two configs.
                lock (_config)
                {
                    mm.From = new MailAddress(_config.SenderAddress, Properties.Resources.EmailSender);
                    mm.To.Add(_config.Recipient);
                    port = _config.Port;
                    host = _config.ServerAddress;
                }

                // Body placeholders are filled in this order: machine name, message, recipient
                // list, local time.
                mm.Body = string.Format(CultureInfo.InvariantCulture,
                     Properties.Resources.EmailBody, 
                     Environment.MachineName, item.Body, mm.To, DateTime.Now);

                mm.Subject = item.Subject;

                using (SmtpClient clnt = new SmtpClient(host, port))
                {
                    clnt.Send(mm);
                }
                // _config is read again here outside the lock, so the reported recipient can
                // differ from the actual one if the config was swapped.
                item.ResultMessage =
                    string.Format(CultureInfo.InvariantCulture,
                    Properties.Resources.EmailSentOK, host, _config.Recipient);
            }
        }

        private static void MyTrace(TraceHelp.Event evt, string msg, params object[] vargs)
        {
            TraceHelp.Default.Write(TraceHelp.Channel.General, evt, msg, vargs);
        }
    }
}
