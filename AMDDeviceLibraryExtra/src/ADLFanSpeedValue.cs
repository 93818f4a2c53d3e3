/*
 * Fixes a 16-byte, 4-aligned native layout flagged as holding an unmanaged buffer, with no
 * readable fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using AMDDisplayLibrary;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct ADLFanSpeedValue
{
    private int _alignment;
}
