/*
 * Reserves 8 bytes aligned to 8 by a long, exposing no fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct _iobuf
{
    private long _alignment;
}
