/*
 * Reserves 8 bytes at 4-byte alignment, without the UnsafeValueType flag, exposing no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct ADLTemperature
{
    private int _alignment;
}
