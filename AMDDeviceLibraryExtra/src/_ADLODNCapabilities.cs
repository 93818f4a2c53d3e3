/*
 * Reserves 164 bytes at 4-byte alignment as an unmanaged-buffer type with no fields.
 */
using AMDDisplayLibrary;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 164), NativeCppClass, UnsafeValueType]
internal struct _ADLODNCapabilities
{
    private int _alignment;
};
