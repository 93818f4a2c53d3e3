/*
 * Reserves 32 bytes at 4-byte alignment; managed code sees no fields inside.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass, UnsafeValueType]
internal struct ADLODNFanControl
{
    private int _alignment;
}
