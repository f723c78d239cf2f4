using System;

namespace LibWatchdog
{
    /// <summary>
    /// Different test classes for individual testpoints
    /// </summary>
    public enum TestpointClass
    {
        /// <summary>
        /// Undefined or invalid testpoint type
        /// </summary>
        None = 0,
        /// <summary>
        /// Ping - sends ICMP detnet messages to the device,
        /// valid if a response is returned before timeout
        /// </summary>
        IP_Ping = 100,
        /// <summary>
        /// TCP listen - this testpoint verifies that a certain
        /// well-known port can be opened
        /// </summary>
        TCP_Connect = 101,
        /// <summary>
        /// A trial request is sent to the nailed-up destination
        /// via TCP/80 where it is rejected and blocked.
        /// </summary>
        HTTP_Block = 102,
        /// <summary>
        /// Enforcement Reporting;
        /// Time of last log arrival, in seconds
        /// </summary>
        SQL_ER_LastLogTime = 103,
        /// <summary>
        /// Enforcement Reporting Database;
        /// Percent of log partition in use (0-100)
        /// </summary>
        SQL_ER_DB_DiskUsed = 104,
        /// <summary>
        /// Enforcement Reporting;
        /// Percent of homed sites that are reporting history
        /// </summary>
        SQL_ER_PassedSites = 105,
        /// <summary>
        /// Web Security Gateway Anywhere Reporting;
        /// Database offline/online from golden status query
        /// </summary>
        SQL_TAR_DBStatus = 106,
        /// <summary>
        /// ProxyBlocker HTTP_Block testpoint
        /// </summary>
        ProxyBlocker_HTTP_Block = 107,
        /// <summary>
        /// HA Cluster Management Console probe
        /// </summary>
        CMC = 108
    }
}
