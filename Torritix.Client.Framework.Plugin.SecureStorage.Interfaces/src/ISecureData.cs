using System;
using Torritix.Client.Framework.Helper;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// A named, encrypted item of a store.
    /// </summary>
    public interface ISecureData
    {
        string Name { get; }

        DateTime Created { get; }

        /// <summary>
        /// The encrypted form, as the store keeps it.
        /// </summary>
        string ProtectedData { get; }

        /// <summary>
        /// Reading decrypts into a new buffer that the caller owns; setting encrypts the given
        /// buffer and disposes it.
        /// </summary>
        PinnedArray<byte> Bytes { get; set; }
    }
}
