/*
 * Reserves 24 bytes at 4-byte alignment; no fields are readable from managed code.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, UnsafeValueType]
internal struct ADLODNPerformanceLevels
{
    private int _alignment;
}
