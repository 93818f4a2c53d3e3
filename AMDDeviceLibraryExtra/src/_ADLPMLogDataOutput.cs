/*
 * Reserves 2052 bytes at 4-byte alignment; managed code reads no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 2052), NativeCppClass, UnsafeValueType]
internal struct _ADLPMLogDataOutput
{
    private int _alignment;
}
