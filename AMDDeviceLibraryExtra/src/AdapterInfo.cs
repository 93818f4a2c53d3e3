/*
 * Reserves 1572 bytes, a multiple of its 4-byte alignment, with no managed fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 1572), NativeCppClass, UnsafeValueType]
internal struct AdapterInfo
{
    private int _alignment;
}
