using System;
using System.Collections.Generic;
using LibWatchdog;
using Stubs;
using Xunit;

namespace Watchdog.Tests.Service
{
    public class ProbeTests
    {
        [Fact]
        public void PingAnsweredIsOkUnansweredGoesWarningThenFailed()
        {
            TestDb.Open();
            // A single update is enough here, because the first answered ping must already report
            // OK.
            List<UpdateEventArgs> ok = Probe.Run(new IcmpEchoTestpointThread(Probe.Options(TestpointClass.IP_Ping)), "127.0.0.1/IP_Ping/1", 1);
            Assert.Equal(TestpointState.OK, ok[0].Current.State);
            // a name that does not resolve fails as an unanswered ping does
            Assert.Equal(new[] { TestpointState.Unknown, TestpointState.Warning, TestpointState.Failed },
                Probe.States(Probe.Run(new IcmpEchoTestpointThread(Probe.Options(TestpointClass.IP_Ping)), "no-such-host.invalid/IP_Ping/1", 3)));

            // a link of the test's own to a namespace, where nobody holds 169.254.77.3
            Probe.Sh("ip netns add wdping; ip link add wdping0 type veth peer name wdping1; ip link set wdping1 netns wdping; " +
                "ip addr add 169.254.77.1/29 dev wdping0; ip link set wdping0 up; " +
                "ip netns exec wdping ip addr add 169.254.77.2/29 dev wdping1; ip netns exec wdping ip link set wdping1 up");
            // The finally block removes the namespace and link even when an assertion fails, so
            // they are not left behind for later runs.
            try
            {
                List<UpdateEventArgs> lost = Probe.Run(new IcmpEchoTestpointThread(Probe.Options(TestpointClass.IP_Ping)), "169.254.77.3/IP_Ping/1", 3);
                Assert.Equal(new[] { TestpointState.Unknown, TestpointState.Warning, TestpointState.Failed }, Probe.States(lost));
                // The Failed update must come directly from Warning.
                Assert.Equal(TestpointState.Warning, lost[2].OldState);
            }
            finally
            {
                Probe.Sh("ip link del wdping0; ip netns del wdping");
            }
        }

        [Fact]
        public void TcpPortOpenIsOkClosedGoesWarningThenFailed()
        {
            TestDb.Open();
            Appliance appliance = new Appliance("127.0.0.22", HostType.r3000);
            appliance.Start(3128);
            try
            {
                Assert.Equal(TestpointState.OK,
                    Probe.Run(new TcpConnectTestpointThread(81, Probe.Options(TestpointClass.TCP_Connect)), "127.0.0.22/TCP_Connect/1", 1)[0].Current.State);
                appliance.SetPortOpen(88, false);
                // Instance 2 makes this a separate testpoint from the one checked on port 81.
                List<UpdateEventArgs> closed = Probe.Run(new TcpConnectTestpointThread(88, Probe.Options(TestpointClass.TCP_Connect)), "127.0.0.22/TCP_Connect/2", 3);
                Assert.Equal(new[] { TestpointState.Unknown, TestpointState.Warning, TestpointState.Failed }, Probe.States(closed));
                // The failed update's message must begin with the code that the refused connect
                // reports.
                Assert.StartsWith("10061", closed[2].Current.Message);
            }
            finally
            {
                appliance.Stop();
            }
        }
    }
}
