/*
 * Reserves 28 bytes, a multiple of its 4-byte int alignment, with no readable fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass, UnsafeValueType]
internal struct ADLODNPerformanceLevelsX2
{
    private int _alignment;
}
