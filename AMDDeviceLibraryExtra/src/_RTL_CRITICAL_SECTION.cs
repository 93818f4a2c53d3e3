/*
 * Reserves 40 bytes aligned to 8 by a long; no fields are readable.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
    private long _alignment;
}
