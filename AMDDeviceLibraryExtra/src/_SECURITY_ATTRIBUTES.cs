/*
 * Reserves 24 bytes aligned to 8 by a long; no fields are readable.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct _SECURITY_ATTRIBUTES
{
    private long _alignment;
}
