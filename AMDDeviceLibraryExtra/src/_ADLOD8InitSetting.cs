/*
 * Reserves 472 bytes at 4-byte alignment as an unmanaged-buffer type with no fields.
 */
using AMDDisplayLibrary;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 472), NativeCppClass, UnsafeValueType]
internal struct _ADLOD8InitSetting
{
    private int _alignment;
};
