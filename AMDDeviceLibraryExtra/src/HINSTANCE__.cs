/*
 * Library holds pointers to this 4-byte, 4-aligned type; no fields are readable.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct HINSTANCE__
{
    private int _alignment;
}
