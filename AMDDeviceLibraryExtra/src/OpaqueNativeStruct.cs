/*
 * Reserves 8 bytes aligned by a private long; nothing inside is readable.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct OpaqueNativeStruct
{
    private long _alignment;
}
