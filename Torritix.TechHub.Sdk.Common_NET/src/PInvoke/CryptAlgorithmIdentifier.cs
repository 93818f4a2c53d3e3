/*
 * Pairs an unmanaged object-identifier pointer with a parameter blob, in sequential layout.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PInvoke
{
    public struct CryptAlgorithmIdentifier
    {
        public IntPtr ObjId;
        public CryptIntegerBlob Parameters;
    }
}
