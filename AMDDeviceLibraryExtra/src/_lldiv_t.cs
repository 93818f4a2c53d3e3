/*
 * Reserves 16 bytes aligned to 8 as an unmanaged-buffer type without fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct _lldiv_t
{
    private long _alignment;
}
