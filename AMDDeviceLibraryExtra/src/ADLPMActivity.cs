/*
 * Reserves 40 bytes at 4-byte alignment as an unmanaged-buffer type with no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass, UnsafeValueType]
internal struct ADLPMActivity
{
    private int _alignment;
}
