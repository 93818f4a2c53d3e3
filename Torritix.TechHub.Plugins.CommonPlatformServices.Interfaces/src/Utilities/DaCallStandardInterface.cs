using System;
using System.Runtime.InteropServices;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Standard Tool Interface Specification.
    /// </summary>
    /// <remarks>This is the only interface allowed by the BIOS. All DaCi functions should return received parameters because all called DaCi standard function will fast fail (unhandled exception) in the future.
    /// The DaCi class, subsystem, selector, and result data structure definition are inherited from the thermal design.</remarks>
#pragma warning disable SA1201
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DaCallStandardInterface
    {
        /// <summary>
        /// Gets or sets class as defined in DaCi_Class.h.
        /// </summary>
        public UInt16 Class;

        /// <summary>
        /// Gets or sets selector defined as an enumeration in DaCi_Class.h.
        /// </summary>
        public UInt16 Selector;

        /// <summary>
        /// Gets or sets size and a pointer: a DWORD argument or the size and pointer to a 32-bit linear data buffer like a SBIOS information table in low memory.
        /// </summary>
        public UInt32 cbArg1;

        /// <summary>
        /// Gets or sets size and a pointer: a DWORD argument or the size and pointer to a 32-bit linear data buffer like a SBIOS information table in low memory.
        /// </summary>
        public UInt32 cbArg2;

        /// <summary>
        /// Gets or sets cbArg3.
        /// </summary>
        public UInt32 cbArg3;

        /// <summary>
        /// Gets or sets cbArg4.
        /// </summary>
        public UInt32 cbArg4;

        /// <summary>
        /// Gets or sets size and a pointer: a DWORD argument or the size and pointer to a 32-bit linear data buffer like a SBIOS information table in low memory.
        /// </summary>
        public DaciErrorCodeEnum cbRes1;

        /// <summary>
        /// Gets or sets size and a pointer: a DWORD argument or the size and pointer to a 32-bit linear data buffer like a SBIOS information table in low memory.
        /// </summary>
        public UInt32 cbRes2;

        /// <summary>
        /// Gets or sets size and a pointer: a DWORD argument or the size and pointer to a 32-bit linear data buffer like a SBIOS information table in low memory.
        /// </summary>
        public UInt32 cbRes3;

        /// <summary>
        /// Gets or sets size and a pointer: a DWORD argument or the size and pointer to a 32-bit linear data buffer like a SBIOS information table in low memory.
        /// </summary>
        public UInt32 cbRes4;

        /// <summary>
        /// Gets or sets arg attributes.
        /// </summary>
        public DaCbArgAttributeEnum ArgAttrib;

        /// <summary>
        /// Gets or sets length in bytes.
        /// </summary>
        public UInt32 BLength;
    }
}
