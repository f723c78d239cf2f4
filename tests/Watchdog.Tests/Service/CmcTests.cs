/*
 * Follows a console failover through CMCTestpointThread against two local appliances: a node that
 * reports a backup, and that backup. The first pulse must store the backup as an HA row. The
 * handler then sends the failover request to the backup directly and marks the row as queued, so
 * the second pulse follows the task to completion, sets the row to Node and mails the result to a
 * local SMTP sink. A final pulse with an old console version must remove the HA row.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LibWatchdog;
using Stubs;
using Xunit;
using Res = Watchdog.Properties.Resources;

namespace Watchdog.Tests.Service
{
    public class CmcTests
    {
        private static UpdateEventArgs pulse()
        {
            return Probe.Run(new CMCTestpointThread(), "127.0.0.31/CMC/1", 1)[0];
        }

        /// <summary>
        /// Reads the node's HA row from a fresh load. It is null when there is none, and the
        /// assertion fails if there is more than one.
        /// </summary>
        private static HA stored()
        {
            HAs has = new HAs();
            has.Load(TestDb.Open());
            HA[] found = has.FindByAddress("127.0.0.31");
            return found == null ? null : Assert.Single(found);
        }

        [Fact]
        public void ConsoleBackupBecomesAnHaRowWhoseTaskIsFollowedToCompletion()
        {
            Config cfg = Probe.LoadConfig();
            cfg.HAs.Remove("127.0.0.31");
            SmtpSink sink = new SmtpSink(0, null);
            sink.Start();
            cfg.NotifyOptions.Email.Enabled = true;
            cfg.NotifyOptions.Email.Port = sink.Port;
            Appliance node = new Appliance("127.0.0.31", HostType.r3000) { BackupAddress = "127.0.0.32" };
            // The backup is set so that the second pulse already finds the task completed, as
            // asserted below.
            Appliance backup = new Appliance("127.0.0.32", HostType.r3000) { CompleteAfterPolls = 0 };
            node.Start(3131);
            backup.Start(3132);
            try
            {
                // one console thread, two pulses: after the first, a failover is queued on the
                // backup's console, as the block page test asks for it
                HA afterFirst = null;
                CMCTestpointThread console = new CMCTestpointThread { PulseInterval = 500 };
                console.TestpointUpdated += (s, e) =>
                {
                    // Acts on the first update only, so afterFirst keeps the row as read after
                    // pulse one.
                    if (afterFirst != null) return;
                    afterFirst = stored();
                    // Content-Length counts the body including its trailing newline.
                    string body = "127.0.0.31" + Environment.NewLine;
                    TcpConnect conn = new TcpConnect("127.0.0.32", CMC.Port);
                    string response = conn.Connect("CMCP/1.0 2401" + Environment.NewLine + "User-Agent: watchdog" + Environment.NewLine +
                        "Content-Length: " + body.Length + Environment.NewLine + Environment.NewLine + body);
                    conn.Dispose();
                    // The index assumes the first pulse has already added the row to cfg's HA
                    // list.
                    HA row = cfg.HAs.FindByAddress("127.0.0.31")[0];
                    row.TaskID = CMCTestpointThread.parseTaskID(response);
                    row.State = HAState.FailoverQueued;
                    row.Save();
                };
                List<UpdateEventArgs> pulses = Probe.Run(console, "127.0.0.31/CMC/1", 2);
                UpdateEventArgs first = pulses[0];
                Assert.Equal(TestpointState.OK, first.Current.State);
                Assert.Equal(string.Format(Res.CMCGetBackupsOK, "127.0.0.31"), first.Current.Message);
                Assert.Equal("127.0.0.32", afterFirst.Backup);
                Assert.Equal(HAState.None, afterFirst.State);

                UpdateEventArgs done = pulses[1];
                Assert.Equal(TestpointState.OK, done.Current.State);
                Assert.Equal(string.Format(Res.CMCDoFailoverCompleted, "127.0.0.31", "127.0.0.32"), done.Current.Message);
                // After completion the stored row is in the Node state, and the mail sent for it
                // carries the pulse message.
                Assert.Equal(HAState.Node, stored().State);
                Assert.True(sink.WaitFor(1, 20000));
                Assert.Contains(done.Current.Message, sink.Messages[0]);

                // a console that does not support the watchdog drops the HA rows
                node.Version = "2.0.00";
                // pulse() runs a new thread for a single update that sees the node's changed
                // version.
                Assert.Equal(string.Format(Res.CMCNotSupported, "127.0.0.31"), pulse().Current.Message);
                Assert.Null(stored());
            }
            finally
            {
                cfg.HAs.Remove("127.0.0.31");
                node.Stop();
                backup.Stop();
                sink.Stop();
            }
        }
    }
}
