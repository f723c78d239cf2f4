/*
 * Runs BlockPageTestpointThread against local appliances that answer as a gateway. probe wraps
 * Probe.Run for a host's HTTP_Block testpoint with a chosen HA threshold and returns one update
 * per pulse. The first test covers a block page served by the host itself, one served by another
 * address, and no block page at all. The second lets the probed host miss its pages up to the
 * threshold, then checks that the backup receives a failover request and that the HA row is stored
 * as queued.
 */
using System;
using System.Collections.Generic;
using LibWatchdog;
using Stubs;
using Xunit;
using Res = Watchdog.Properties.Resources;

namespace Watchdog.Tests.Service
{
    public class BlockPageTests
    {
        private static readonly string[] BlockUrls = { Res.BlockURL_1, Res.BlockURL_2, Res.BlockURL_3 };

        /// <summary>
        /// count is the number of updates collected, and haThreshold defaults to 3 when the caller
        /// does not set it.
        /// </summary>
        private static List<UpdateEventArgs> probe(string[] urls, string host, int count, int haThreshold = 3)
        {
            return Probe.Run(new BlockPageTestpointThread(urls, Probe.Options(TestpointClass.HTTP_Block, haThreshold)), host + "/HTTP_Block/1", count);
        }

        [Fact]
        public void BlockPageOfTheHostIsOkOfAnotherIsReportedAndNoneFails()
        {
            Probe.LoadConfig();
            Appliance gateway = new Appliance("127.0.0.23", HostType.r3000_pba);
            gateway.Start(3128);
            try
            {
                // On OK the message is empty, and the gateway must have seen the first listed URL
                // as its first request.
                UpdateEventArgs own = probe(BlockUrls, "127.0.0.23", 1)[0];
                Assert.Equal(TestpointState.OK, own.Current.State);
                Assert.Equal("", own.Current.Message);
                Assert.Contains("www.in-times.com", gateway.GatewayUrls[0]);
                // a malformed URL in the list is skipped, the ones after it are still tried
                Assert.Equal(TestpointState.OK, probe(new[] { "http://a b/", Res.BlockURL_2 }, "127.0.0.23", 1)[0].Current.State);
                Assert.Equal(TestpointState.OK, Probe.Run(new BlockPageTestpointThread(new[] { Res.PBAURL_1, Res.PBAURL_2, Res.PBAURL_3 },
                    Probe.Options(TestpointClass.HTTP_Block)), "127.0.0.23/ProxyBlocker_HTTP_Block/1", 1)[0].Current.State);

                gateway.BlockPageHost = "127.0.0.99";
                UpdateEventArgs other = probe(BlockUrls, "127.0.0.23", 1)[0];
                // A block page from another address is not a failure: the state is Unknown and the
                // message names the other address.
                Assert.Equal(TestpointState.Unknown, other.Current.State);
                Assert.Equal(string.Format(Res.BlockedByOther, "127.0.0.99"), other.Current.Message);

                gateway.Blocking = false;
                // Three pulses with no block page step the state from Unknown to Warning to
                // Failed, and the third carries the failure message.
                List<UpdateEventArgs> none = probe(BlockUrls, "127.0.0.23", 3);
                Assert.Equal(new[] { TestpointState.Unknown, TestpointState.Warning, TestpointState.Failed }, Probe.States(none));
                Assert.Equal(Res.BlockFail, none[2].Current.Message);
            }
            finally
            {
                gateway.Stop();
            }
        }

        [Fact]
        public void MissedBlockPagesAskTheBackupForAFailover()
        {
            Config cfg = Probe.LoadConfig();
            // Clears any leftover row, then registers the second appliance as the backup of the
            // probed host.
            cfg.HAs.Remove("127.0.0.24");
            cfg.HAs.Add("127.0.0.25", "127.0.0.24");
            Appliance gateway = new Appliance("127.0.0.23", HostType.r3000);
            Appliance backup = new Appliance("127.0.0.25", HostType.r3000);
            gateway.Blocking = false;
            gateway.Start(3128);
            backup.Start(3129);
            try
            {
                // With a threshold of 2, the second missed pulse is where the HA state is
                // expected.
                List<UpdateEventArgs> updates = probe(BlockUrls, "127.0.0.24", 2, haThreshold: 2);

                Assert.Equal(TestpointState.HA, updates[1].Current.State);
                Assert.Contains(backup.Requests, r => r.Code == "2401" && r.Body == "127.0.0.24");
                HAs stored = new HAs();
                stored.Load(TestDb.Open());
                HA ha = Assert.Single(stored.FindByAddress("127.0.0.24"));
                Assert.Equal(HAState.FailoverQueued, ha.State);
                // The stored task id is checked only for its length of 21 characters.
                Assert.Equal(21, ha.TaskID.Length);
            }
            finally
            {
                cfg.HAs.Remove("127.0.0.24");
                gateway.Stop();
                backup.Stop();
            }
        }
    }
}
