using System;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Global WMI function signatures.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WmiDescriptorStruct
    {
        /// <summary>
        /// Vendor signature.
        /// </summary>
        public UInt32 VendorSignature;

        /// <summary>
        /// WMI object signature.
        /// </summary>
        public UInt32 ObjectSignature;

        /// <summary>
        /// WMI interface version.
        /// </summary>
        public UInt32 WmiInterfaceVersion;

        /// <summary>
        /// Length of WMI buffer.
        /// </summary>
        public UInt32 WmiBufferLength;
    }
}
