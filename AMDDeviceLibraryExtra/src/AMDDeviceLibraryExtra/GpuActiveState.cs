/*
 * Reserves 24 bytes aligned to 8 by a private long; no fields are readable from managed code.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

namespace AMDDeviceLibraryExtra
{
    [StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
    internal struct GpuActiveState
    {
        private long _alignment;
    }
}
