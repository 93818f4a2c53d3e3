/*
 * Reserves 16 bytes at 4-byte alignment as an unmanaged-buffer type without fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct __s_GUID
{
    private int _alignment;
}
