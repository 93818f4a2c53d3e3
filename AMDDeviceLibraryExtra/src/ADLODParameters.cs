/*
 * Sets a 56-byte sequential layout aligned to 4 bytes; the single int only fixes that alignment.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using AMDDisplayLibrary;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass, UnsafeValueType]
internal struct ADLODParameters
{
    private int _alignment;
}
