/*
 * Exercises ClientRoot across two application domains: a Service object runs the service side in
 * one domain, and a Client object reads and writes through ClientRoot.Root in the other. The test
 * seeds the shared database with host 902, a ping testpoint row and a failed event, then starts
 * the service. From the client it checks the host name, the testpoint state, the last event, alert
 * suppression and a rename. The finally block unloads the client domain before stopping the
 * service, then resets suppression and removes the host, even when an assertion failed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LibWatchdog;
using Xunit;

namespace Watchdog.Tests.Lib
{
    public class ClientRootTests
    {
        [Fact]
        public void ClientReachesTheServiceRoot()
        {
            Database db = TestDb.Open();
            // Removes any host 902 left by an earlier run before adding it again and saving it
            // through Config.
            TestDb.DeleteHosts(902);
            Config.Default = new Config();
            Config.Default.Load(db);
            TestDb.AddHost(Config.Default.Hosts, 902, "127.0.0.92", HostType.r3000);
            Config.Default.Save(db);
            // Seeds the ping testpoint row and an OK-to-Failed event with value 2.5, which the
            // client later reads back through LastEvent.
            db.ExecUpdate(DatabaseView.vw_Testpoint_c, DatabaseColumn.Host.Address, "127.0.0.92",
                DatabaseColumn.Testpoint.Class, TestpointClass.IP_Ping, DatabaseColumn.Testpoint.Instance, 1);
            db.ExecUpdate(DatabaseView.vw_TestpointEvent_c, "hostAddr", "127.0.0.92", "tpClass", 100, "tpInstance", 1,
                "newState", (int)TestpointState.Failed, "oldState", (int)TestpointState.OK, "Message", "no reply",
                "timestamp_Z", DateTime.UtcNow.ToOADate(), "value", 2.5);
            // The new domain copies this domain's setup so it finds the same assemblies and
            // configuration file. CreateInstanceAndUnwrap returns a proxy because Service derives
            // from MarshalByRefObject.
            AppDomain serviceDomain = AppDomain.CreateDomain("service", null, AppDomain.CurrentDomain.SetupInformation);
            Service service = (Service)serviceDomain.CreateInstanceAndUnwrap(typeof(Service).Assembly.FullName, typeof(Service).FullName);
            service.Start();
            // each end runs in its own application domain, as in its own process
            AppDomain clientDomain = AppDomain.CreateDomain("client", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                Client client = (Client)clientDomain.CreateInstanceAndUnwrap(typeof(Client).Assembly.FullName, typeof(Client).FullName);

                Assert.Equal("host 902", client.HostName("127.0.0.92"));
                // The client sees Warning, the state the service set in memory, not the Failed
                // state of the seeded event.
                Assert.Equal(TestpointState.Warning, client.State("127.0.0.92/IP_Ping/1"));

                TestpointEvent ev = client.LastEvent("127.0.0.92");
                Assert.Equal(TestpointState.OK, ev.OldState);
                Assert.Equal(TestpointState.Failed, ev.Testpoint.State);
                Assert.Equal(2.5, ev.Testpoint.TestpointValue);
                Assert.Equal("127.0.0.92/IP_Ping/1", ev.Testpoint.Moniker.ToString());

                DateTime until = new DateTime(2031, 5, 6, 7, 8, 9);
                // The value set through the property must come back unchanged from its getter.
                Assert.Equal(until, client.SuppressAlerts(until));

                // setting the configuration saves it and returns once the service has reloaded
                client.Rename("127.0.0.92", "renamed");
                // Read through the service proxy, so the name comes from the service's own Config
                // after its reload handler has run.
                Assert.Equal("renamed", service.HostName("127.0.0.92"));
            }
            finally
            {
                AppDomain.Unload(clientDomain);
                service.Stop();
                AppDomain.Unload(serviceDomain);
                db.ExecUpdate(DatabaseQuery.DesktopNotifySettings.SuppressUntil_u, "x_SuppressUntil", new DateTime(2000, 1, 1));
                TestDb.DeleteHosts(902);
            }
        }
    
        /// <summary>
        /// Service side of the test. It lives in its own domain, so its Config.Default and
        /// AppGlobal are separate from the client's.
        /// </summary>
        public class Service : MarshalByRefObject
        {
            private ClientRoot _root = new ClientRoot();

            public void Start()
            {
                Database db = TestDb.Open();
                Config.Default = new Config();
                Config.Default.Load(db);
                TestpointStates states = new TestpointStates();
                states.Add(new Testpoint("127.0.0.92/IP_Ping/1") { State = TestpointState.Warning });
                // On a configuration update, the service reloads from the database and clears
                // Reloading. The rename check at the end of the test depends on this handler.
                AppGlobal.Default.ConfigUpdated += () => { Config.Default.Load(db); AppGlobal.Default.Reloading = false; };
                _root.InitializeService();
            }

            public string HostName(string address)
            {
                return Config.Default.Hosts.FindByHostAddress(address).FriendlyName;
            }

            public void Stop()
            {
                _root.ShutdownService();
            }
        }

        /// <summary>
        /// Client side of the test. Every call runs in the client domain and reaches the service
        /// only through ClientRoot.Root.
        /// </summary>
        public class Client : MarshalByRefObject
        {
            public string HostName(string address)
            {
                ClientRoot.Root.TestConn();
                return ClientRoot.Root.Config.Hosts.FindByHostAddress(address).FriendlyName;
            }

            public TestpointState State(string moniker)
            {
                return ClientRoot.Root.States.QueryState(moniker).State;
            }

            public TestpointEvent LastEvent(string host)
            {
                return ClientRoot.Root.EventHistory.Find(e => e.Testpoint.Moniker.Hostname == host);
            }

            public DateTime SuppressAlerts(DateTime until)
            {
                ClientRoot.Root.AlertSupressUntil = until;
                return ClientRoot.Root.AlertSupressUntil;
            }

            public void Rename(string address, string name)
            {
                // The configuration is read, edited and assigned back through the Config setter,
                // which is the step the test relies on to save the change and wait for the reload.
                Config cfg = ClientRoot.Root.Config;
                cfg.Hosts.FindByHostAddress(address).FriendlyName = name;
                ClientRoot.Root.Config = cfg;
            }
        }
    }
}
