using System;
using System.Security.Principal;

namespace LibWatchdog
{
    /// <summary>
    /// Structure for Discretionary ACLs
    /// </summary>
    public struct SECURITY_DESCRIPTOR
    {
        // For field documentation please refer SDK Help for SECURITY_DESCRIPTOR Structure
        private byte Revision;
        /// <summary>
        /// Field order and types follow the native layout, so members must not be reordered or
        /// retyped.
        /// </summary>
        private byte Sbz1;
        private ushort Control;
        private IntPtr Owner;
        private IntPtr Group;
        private IntPtr Sacl;
        private IntPtr Dacl;
    }
}
