/*
 * Checks that TestpointFactory derives the testpoint set from the configured hosts. One host of
 * each of two types is added to an empty Config, the states table is filled, and the monikers,
 * port lookups and friendly names are compared with expected lists and resource strings. Running
 * CreateOrUpdate again after deleting one host must drop only that host's testpoints and keep the
 * other host's objects.
 */
using System.Collections.Generic;
using System.Resources;
using LibWatchdog;
using Xunit;

namespace Watchdog.Tests.Lib
{
    public class TestpointFactoryTests
    {
        /// <summary>
        /// Reads the library's own resources, so the expected friendly names follow whatever text
        /// those resources hold.
        /// </summary>
        private static readonly ResourceManager Strings =
            new ResourceManager("LibWatchdog.Properties.Resources", typeof(Config).Assembly);

        [Fact]
        public void TestpointsFollowTheConfiguredHosts()
        {
            Config cfg = new Config();
            Config.Default = cfg;
            CommonDataset.vw_HostRow r3000 = TestDb.AddHost(cfg.Hosts, 1, "127.0.0.11", HostType.r3000);
            TestDb.AddHost(cfg.Hosts, 2, "127.0.0.12", HostType.tt);
            TestpointFactory factory = new TestpointFactory(cfg);
            TestpointStates states = new TestpointStates();

            factory.CreateOrUpdate(states);

            // Assert.Equal compares the lists element by element, so the check also fixes the
            // order in which GetMonikerList returns the testpoints.
            List<string> r3000Tps = states.GetMonikerList().FindAll(m => m.StartsWith("127.0.0.11/"));
            Assert.Equal(new[] { "127.0.0.11/IP_Ping/1", "127.0.0.11/TCP_Connect/1", "127.0.0.11/TCP_Connect/2",
                "127.0.0.11/TCP_Connect/3", "127.0.0.11/HTTP_Block/1", "127.0.0.11/CMC/1" }, r3000Tps);
            // tt: ping, 7 ports, block page, CMC, ER and TAR database testpoints
            Assert.Equal(13, states.GetMonikerList().FindAll(m => m.StartsWith("127.0.0.12/")).Count);
            Assert.True(states.Contains("127.0.0.12/SQL_TAR_DBStatus/1"));

            TestpointMoniker port2 = new TestpointMoniker("127.0.0.11", TestpointClass.TCP_Connect, 2);
            // The second TCP_Connect testpoint of this host maps to port 88, while a fourth
            // instance, which the host does not have, gives -1.
            Assert.Equal(88, factory.GetIpPort(port2));
            Assert.Equal(-1, factory.GetIpPort(new TestpointMoniker("127.0.0.11", TestpointClass.TCP_Connect, 4)));
            Assert.Equal(Strings.GetString("Port88TitleR3000"), factory.GetTestpointFriendlyName(port2, true));
            Assert.Equal(Strings.GetString("TestpointDescPing"),
                factory.GetTestpointFriendlyName(new TestpointMoniker("127.0.0.11", TestpointClass.IP_Ping, 1), false));

            // the testpoints of a removed host go, those of the others stay as they are
            Testpoint kept = states.QueryState("127.0.0.12/IP_Ping/1");
            r3000.Delete();
            factory.CreateOrUpdate(states);
            Assert.Empty(states.GetMonikerList().FindAll(m => m.StartsWith("127.0.0.11/")));
            // Assert.Same checks identity, so the surviving testpoint must be the same object, not
            // a rebuilt one.
            Assert.Same(kept, states.QueryState("127.0.0.12/IP_Ping/1"));
        }
    }
}
