using System;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Describes a private key structure with unencrypted key bytes contained within
    /// </summary>
    internal interface IKey : IDisposable
    {
        /// <summary>
        /// Identifier under which the key is saved and loaded.
        /// </summary>
        String KeyId { get; }

        EncryptionType EncryptionType { get; }

        KeyProtectionType ProtectionType { get; }

        /// <summary>
        /// Pinned array holding the clear key bytes; Dispose releases the key.
        /// </summary>
        PinnedArray<Byte> Bytes { get; }
    }
}
