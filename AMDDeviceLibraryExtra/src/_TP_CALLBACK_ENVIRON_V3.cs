/*
 * Reserves 72 bytes aligned to 8 by a long; no fields are readable.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 72), NativeCppClass]
internal struct _TP_CALLBACK_ENVIRON_V3
{
    private long _alignment;
}
