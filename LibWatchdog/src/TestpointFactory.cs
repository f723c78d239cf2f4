using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LibWatchdog
{
    /// <summary>
    /// Singleton instance to create, destroy and update testpoints in a collection
    /// </summary>
    public class TestpointFactory
    {
        /// <summary>
        /// This is null until a caller assigns Default; the class never creates it itself.
        /// </summary>
        private static TestpointFactory _default;
        private Config _cfg;
        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static TestpointFactory Default
        { get { return TestpointFactory._default; } set { TestpointFactory._default = value; } }

        /// <summary>
        /// Shortcut method to create or update testpoints based on host list
        /// </summary>
        /// <param name="col"></param>
        public void CreateOrUpdate(TestpointStates col)
        {
            // Create preliminary removal list from stuff already in the Testpoints collection;
            //   we don't want to remove testpoints that exist in the collection
            List<string> prelist = col.GetMonikerList();

            // The host's product definition decides which testpoint classes are created for it.
            ProductTypeDefinition dTargetHostType;
            // Pending testpoint addition, first get control host from Config
            foreach (CommonDataset.vw_HostRow row in Config.Default.Hosts)
            {
                // A HostType value that GetByType does not know would reach the definition calls
                // below.
                dTargetHostType = ProductTypeDefinition.GetByType((HostType)row.HostType);
                // Discover testpoints to add
                // 1. All machines get this one
                createOrUpdate_single(col, prelist, row.Address, TestpointClass.IP_Ping, 1);
                // 2. All machines get one or more of this type
                // 2.1 If sockets are defined, assume all socket types are applicable
                //     (consider making this assumption more selective)
                for (int i = 0, socklen = dTargetHostType.SocketsLength(); i < socklen; i++)
                {
                    // Socket instances are numbered from 1, so socket index i maps to instance i +
                    // 1. GetIpPort and GetTestpointFriendlyName undo this by subtracting 1.
                    createOrUpdate_single(col, prelist, row.Address, TestpointClass.TCP_Connect, i + 1);
                }
                // 2.2 HTTP block will always be created for R3-family
                if (dTargetHostType.BlocksHttp)
                {
                    createOrUpdate_single(col, prelist, row.Address, TestpointClass.HTTP_Block, 1);
                    // 2.3 Create single CMC testpoint on family machine when HA enabled
                    if (Config.Default.EnableHA)
                    {
                        // A CMC testpoint is created only on HTTP-block hosts, and only when HA is
                        // enabled.
                        createOrUpdate_single(col, prelist, row.Address, TestpointClass.CMC, 1);
                    }
                }
                // 3. r3000_pba only
                if (dTargetHostType.PbaBlocks)
                {
                    createOrUpdate_single(col, prelist, row.Address, TestpointClass.ProxyBlocker_HTTP_Block, 1);
                }

                // 4. Server 2K5-family
                // 4.1 ER stuff
                if (dTargetHostType.HasErDbFunctions)
                {
                    createOrUpdate_single(col, prelist, row.Address, TestpointClass.SQL_ER_LastLogTime, 1);
                    createOrUpdate_single(col, prelist, row.Address, TestpointClass.SQL_ER_DB_DiskUsed, 1);
                }
                // 4.2 TAR stuff
                if (dTargetHostType.HasTarDbFunctions)
                {
                    createOrUpdate_single(col, prelist, row.Address, TestpointClass.SQL_TAR_DBStatus, 1);
                }
            }

            // Pending testpoint removal
            foreach (string moniker in prelist)
            {
                // Monikers left in the list are those that no configured host produced in this
                // pass, so they are removed.
                col.Remove(moniker);
            }
        }

        // Create-or-update; this is synchronous and must be run by a control thread
        private static void createOrUpdate_single(TestpointStates col, List<string> prelist,
            string hostAddr, TestpointClass xclass, int instance)
        {
            // This throwaway testpoint exists only to build the moniker string used for lookup.
            Testpoint p = new Testpoint();
            p.Moniker.Hostname = hostAddr;
            p.Moniker.TestpoingClass = xclass;
            p.Moniker.TestpointInstance = instance;
            // An existing moniker is kept by striking it off the removal list. A new one is added,
            // and since it was never on the list, it is not removed.
            if (col.QueryState(p.Moniker.ToString()) == null)
            {
                col.Add(p);
            }
            else
            {
                prelist.Remove(p.Moniker.ToString());
            }
        }

        /// <summary>
        /// Get the TCP/tls wellknown port number (administratively set) for an t2_tcp testpoint,
        ///  or -1 if no such testpoint exists in the running collection
        /// </summary>
        /// <param name="testpointMoniker"></param>
        /// <returns></returns>
        public int GetIpPort(TestpointMoniker testpointMoniker)
        {
            // The host in the moniker must be in the config, because GetProductTypeDefinition does
            // not check for a missing host.
            if (testpointMoniker == null) { throw new ArgumentNullException("testpointMoniker"); }

            // NOTE: We now call GetProductTypeDefinition on all hosts to create representative tps;
            //   redundancy between 2 hosts is not implemented
            ProductTypeDefinition ptd = GetProductTypeDefinition(testpointMoniker.Hostname);

            // NOTE: testpoint class not checked; instance number matching will 
            //  work as long as TCP sockets are the only multi-instance testpoint
            if (testpointMoniker.TestpointInstance > 0 &&
                testpointMoniker.TestpointInstance - 1 < ptd.SocketsLength())
            {
                // An instance outside the range 1 to socket count returns -1 instead of throwing.
                return ptd.GetSocket(testpointMoniker.TestpointInstance - 1).IpPort;
            }
            return -1;
        }

        /// <summary>
        /// Get a ProductTypeDefinition object by host address.  Run-time query instead of TP matching.
        /// </summary>
        /// <param name="hostAddress"></param>
        /// <returns></returns>
        public ProductTypeDefinition GetProductTypeDefinition(string hostAddress)
        {
            // This uses the _cfg given at construction, while CreateOrUpdate reads Config.Default.
            Host fhost = _cfg.Hosts.FindByHostAddress(hostAddress);
            return ProductTypeDefinition.GetByType(fhost.Type);
        }

        /// <summary>
        /// return the friendly name (short or full) for a specific testpoint type
        /// </summary>
        /// <param name="mon"></param>
        /// <param name="shortName"></param>
        /// <returns></returns>
        public string GetTestpointFriendlyName(TestpointMoniker mon, bool shortName)
        {
            if (mon == null) { throw new ArgumentNullException("mon"); }

            ProductTypeDefinition productDef = GetProductTypeDefinition(mon.Hostname);
            switch (mon.TestpoingClass)
            {
                case TestpointClass.HTTP_Block:
                case TestpointClass.ProxyBlocker_HTTP_Block:
                    return shortName ?
                        Properties.Resources.TestpointTitleBlock :
                        Properties.Resources.TestpointDescBlock;
                case TestpointClass.IP_Ping:
                    return shortName ?
                        Properties.Resources.TestpointTitlePing :
                        Properties.Resources.TestpointDescPing;
                case TestpointClass.TCP_Connect:
                    if (!shortName)
                    {
                        // Socket lookups here do no range check, unlike GetIpPort. A bad instance
                        // number goes straight to GetSocket.
                        ProductTypeDefinition.TcpSock sock = productDef.GetSocket(mon.TestpointInstance - 1);
                        return sock.Description;
                    }
                    // NOTE: No factoid here, it is cached in the object as a friendly name
                    return productDef.GetSocket(mon.TestpointInstance - 1).SockTitle;
                case TestpointClass.SQL_ER_LastLogTime:
                    return shortName ?
                        Properties.Resources.TestpointTitleERDBStatus :
                        Properties.Resources.TestpointDescLog;
                case TestpointClass.SQL_ER_DB_DiskUsed:
                    return shortName ?
                        Properties.Resources.TestpointTitleDisk :
                        Properties.Resources.TestpointDescDisk;
                case TestpointClass.SQL_ER_PassedSites:
                    return shortName ?
                        Properties.Resources.TestpointTitlePass :
                        Properties.Resources.TestpointDescPass;
                case TestpointClass.SQL_TAR_DBStatus:
                    return shortName ?
                        Properties.Resources.TestpointTitleTARDBStatus :
                        Properties.Resources.TestpointDescDBStatus;
                case TestpointClass.CMC:
                    return shortName ?
                        Properties.Resources.TestpointTitleCMC :
                        Properties.Resources.TestpointDescCMC;
                default:
                    // Any class without a friendly name yields an empty string.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Default ctor; requires initialized config object
        /// </summary>
        /// <param name="cfg"></param>
        public TestpointFactory(Config cfg)
        {
            // The config is stored as given; GetProductTypeDefinition later reads its Hosts.
            _cfg = cfg;
        }

    }
}
