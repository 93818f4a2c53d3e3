/*
 * Reserves 48 bytes aligned to 8, exposing no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 48), NativeCppClass]
internal struct tagMSG
{
    private long _alignment;
}
