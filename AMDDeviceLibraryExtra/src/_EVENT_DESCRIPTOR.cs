/*
 * Reserves 16 bytes aligned to 8, marked as an unmanaged-buffer type without fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct _EVENT_DESCRIPTOR
{
    private long _alignment;
}
