/*
 * Reserves 56 bytes at 4-byte alignment as an unmanaged-buffer type without fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass, UnsafeValueType]
internal struct tagTEXTMETRICA
{
    private int _alignment;
}
