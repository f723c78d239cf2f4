using System;

namespace LibWatchdog
{
    /// <summary>
    /// Win32 ACL structure; this is reflected by hand from the C# equivalent
    /// </summary>
    public struct SECURITY_ATTRIBUTES
    {
        /// <summary>Structure size</summary>
        public Int32 nLength;
        /// <summary>File system or pipe object security settings</summary>
        public IntPtr lpSecurityDescriptor;
        /// <summary>Default handle inheritance setting</summary>
        public bool bInheritHandle;
    }
}
