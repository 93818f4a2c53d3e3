/*
 * Reserves 120 bytes at 4-byte alignment as an unmanaged-buffer type with no fields.
 */
using AMDDisplayLibrary;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 120), NativeCppClass, UnsafeValueType]
internal struct _ADLOD8CurrentSetting
{
    private int _alignment;
};
