/*
 * Reserves 60 bytes at 4-byte alignment as an unmanaged-buffer type without fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 60), NativeCppClass, UnsafeValueType]
internal struct tagTEXTMETRICW
{
    private int _alignment;
}
