/*
 * Fixes a 16-byte native layout aligned to 8 by its long field, and nests four explicit 4-byte
 * unions, each overlaying an int at offset 0.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, UnsafeValueType]
internal struct _EVENT_DATA_DESCRIPTOR
{
    /// <summary>
    /// Nested types declare no storage in the outer struct, so its size comes only from Size = 16,
    /// not from these unions.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4), NativeCppClass]
    internal struct Union6
    {
        [FieldOffset(0)]
        private int _value;

        /// <summary>
        /// Size = 4 pads this struct past its two-byte short; it is a type nested in the union, not
        /// a field of it, so the union holds only its int.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
        internal struct Struct6
        {
            private short _value;
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 4), NativeCppClass]
    internal struct Union9
    {
        [FieldOffset(0)]
        private int _value;

        [StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
        internal struct Struct9
        {
            private short _value;
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 4), NativeCppClass]
    internal struct Union7
    {
        [FieldOffset(0)]
        private int _value;

        [StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
        internal struct Struct7
        {
            private short _value;
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 4), NativeCppClass]
    internal struct Union4
    {
        [FieldOffset(0)]
        private int _value;

        [StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
        internal struct Struct4
        {
            private short _value;
        }
    }

    private long _alignment;
}
