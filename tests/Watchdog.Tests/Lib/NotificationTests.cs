/*
 * Tests the two notification paths. mailConfig builds a one-row email settings table with a given
 * enabled flag and port, so AdminEmail sends to a local SMTP sink. The mail test sends once while
 * disabled, once with an empty body and once with a real body, and expects only the last message
 * to arrive. The pipe test starts a PipeServer and a PipeClient and checks that a state-change
 * event sent by the server arrives with its code and payload intact.
 */
using System;
using System.Threading;
using LibWatchdog;
using Stubs;
using Xunit;

namespace Watchdog.Tests.Lib
{
    public class NotificationTests
    {
        private static EmailNotificationConfig mailConfig(bool enabled, int port)
        {
            EmailNotificationConfig cfg = new EmailNotificationConfig();
            // Only the enabled flag and the port vary between calls, and the server address is
            // loopback, so mail goes to the sink this test started.
            CommonDataset.vw_EmailNotifySettingsRow row = cfg.Newvw_EmailNotifySettingsRow();
            row.EmailNotifySettingsID = 1;
            row.Enabled = enabled;
            row.Recipient = "admin@localhost";
            row.SenderAddress = "watchdog@localhost";
            row.ServerAddress = "127.0.0.1";
            row.Port = port;
            cfg.Rows.Add(row);
            return cfg;
        }

        [Fact]
        public void AdminEmailIsDeliveredOnlyWhenEnabledAndNotEmpty()
        {
            TestDb.Open();
            SmtpSink sink = new SmtpSink(0, null);
            sink.Start();
            try
            {
                AdminEmail mail = new AdminEmail();
                string result = null;
                ManualResetEvent done = new ManualResetEvent(false);
                mail.Initialize(mailConfig(false, sink.Port));
                // All three sends share one event, so the wait below proves only that some
                // callback ran. The sink's message count and the single message carry the real
                // check.
                mail.SendMail("disabled", "not sent", (s, b, r) => done.Set());
                mail.Initialize(mailConfig(true, sink.Port));
                mail.SendMail("empty", "", (s, b, r) => done.Set());
                // Only this callback records the result text, which is then checked for the server
                // address and the recipient.
                mail.SendMail("Testpoint alert", "port 81 failed", (s, b, r) => { result = r; done.Set(); });

                Assert.True(done.WaitOne(20000));
                Assert.True(sink.WaitFor(1, 5000));
                Assert.Contains("127.0.0.1", result);
                Assert.Contains("admin@localhost", result);
                // The pause gives a late delivery of the disabled or empty mail time to arrive, so
                // that Single would catch it.
                Thread.Sleep(500);
                string message = Assert.Single(sink.Messages);
                Assert.Contains("Subject: Testpoint alert", message);
                Assert.Contains("port 81 failed", message);
            }
            finally
            {
                sink.Stop();
            }
        }

        [Fact]
        public void PipeServerPushesMessagesToConnectedClients()
        {
            TestDb.Open();
            PipeServer server = new PipeServer();
            server.Start();
            PipeClient client = new PipeClient();
            WDMessage received = null;
            ManualResetEvent got = new ManualResetEvent(false);
            client.MessageReceived += m => { received = m; got.Set(); };
            client.Start();
            try
            {
                // The pause lets the client connect before the server sends.
                Thread.Sleep(300);
                TestpointEvent te = new TestpointEvent { OldState = TestpointState.OK,
                    Testpoint = new Testpoint("127.0.0.1/TCP_Connect/2") { State = TestpointState.Failed, Message = "refused" } };
                server.SendMessage(new WDMessage(MessageCode.TP_STATECHANGE, te));

                Assert.True(got.WaitOne(5000));
                Assert.Equal(MessageCode.TP_STATECHANGE, received.Code);
                TestpointEvent payload = (TestpointEvent)received.Payload;
                Assert.Equal("127.0.0.1/TCP_Connect/2", payload.Testpoint.Moniker.ToString());
                Assert.Equal(TestpointState.Failed, payload.Testpoint.State);
                Assert.Equal(TestpointState.OK, payload.OldState);
            }
            finally
            {
                client.Shutdown(1000);
                server.Stop();
            }
        }
    }
}
