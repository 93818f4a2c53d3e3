/*
 * Fixes a 24-byte layout aligned to 8, nesting two 24-byte explicit unions; each holds a long at
 * offset 0 and nests struct and union types down to a 16-byte innermost struct.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct tagVARIANT
{
    [StructLayout(LayoutKind.Explicit, Size = 24), NativeCppClass, UnsafeValueType]
    internal struct Union9
    {
        [FieldOffset(0)]
        private long _value;

        /// <summary>
        /// A nested type, not a field, so the union's storage stays the long at offset 0 while Size
        /// = 24 sets its length.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
        internal struct Struct9
        {
            private long _value;

            [StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
            internal struct InnerUnion9
            {
                [FieldOffset(0)]
                private long _value;

                /// <summary>
                /// Size = 16 pads this beyond the eight bytes its single long needs.
                /// </summary>
                [StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
                internal struct InnerStruct9
                {
                    private long _value;
                }
            }
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 24), NativeCppClass, UnsafeValueType]
    internal struct Union4
    {
        [FieldOffset(0)]
        private long _value;

        [StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
        internal struct Struct4
        {
            private long _value;

            [StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
            internal struct InnerUnion4
            {
                [FieldOffset(0)]
                private long _value;

                [StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
                internal struct InnerStruct4
                {
                    private long _value;
                }
            }
        }
    }

    /// <summary>
    /// Sole instance field of the outer struct, setting its 8-byte alignment.
    /// </summary>
    private long _alignment;
}
