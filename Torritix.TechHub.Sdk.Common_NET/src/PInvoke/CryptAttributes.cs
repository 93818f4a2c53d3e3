/*
 * Holds an attribute count and a pointer to the unmanaged attribute data.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PInvoke
{
    public struct CryptAttributes
    {
        public int AttrNumber;
        public IntPtr Attr;
    }
}
