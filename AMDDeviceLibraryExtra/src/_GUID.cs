/*
 * Reserves 16 bytes at 4-byte alignment as an unmanaged-buffer type without fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct _GUID
{
    private int _alignment;
}
