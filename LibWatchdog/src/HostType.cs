namespace LibWatchdog
{
    /// <summary>
    /// Per-host product type specific settings; this enumeration is shared with the database for IDs,
    /// so don't change the numbers if you don't have to.
    /// </summary>
    public enum HostType
    {
        /// <summary>
        /// Undefined or invalid testpoint type
        /// </summary>
        Invalid = 0,
        /// <summary>
        /// R3000 LAN device (82x0,84x0)
        /// </summary>
        r3000 = 1,
        /// <summary>
        /// R3000 IR (85x0)
        /// </summary>
        r3000_ir = 4,
        /// <summary>
        /// R3000 MOB
        /// </summary>
        r3000_mob = 5,
        /// <summary>
        /// r3000 with ProxyBlocker
        /// </summary>
        r3000_pba = 6,


        /// <summary>
        /// 0x64 Server 2005 v8.x
        /// </summary>
        er = 100,
        /// <summary>
        /// 0xc8 Server Server 2005 v8.x
        /// </summary>
        tar = 200,

        /// <summary>
        /// WBS 
        /// </summary>
        sr = 301,
        /// <summary>
        /// 0x12E WBS3000 TT
        /// </summary>
        tt = 302
    };
}
