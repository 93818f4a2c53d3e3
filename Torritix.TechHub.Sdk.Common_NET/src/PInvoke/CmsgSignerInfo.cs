/*
 * Signer record whose fields marshal in declaration order, since C# structs default to sequential
 * layout; blobs, algorithm identifiers and attribute sets nest inline.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PInvoke
{
    public struct CmsgSignerInfo
    {
        public int Version;
        public CryptIntegerBlob Issuer;
        public CryptIntegerBlob SerialNumber;
        public CryptAlgorithmIdentifier HashAlgorithm;
        public CryptAlgorithmIdentifier HashEncryptionAlgorithm;
        public CryptIntegerBlob EncryptedHash;
        public CryptAttributes AuthAttrs;
        public CryptAttributes UnauthAttrs;
    }
}
