/*
 * Pairs a size with a pointer to unmanaged data; field order fixes the layout.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PInvoke
{
    public struct CryptIntegerBlob
    {
        public int DataSize;
        public IntPtr Data;
    }
}
