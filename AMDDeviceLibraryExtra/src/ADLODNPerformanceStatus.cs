/*
 * Reserves 72 bytes at 4-byte alignment as an unmanaged-buffer type exposing no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 72), NativeCppClass, UnsafeValueType]
internal struct ADLODNPerformanceStatus
{
    private int _alignment;
}
