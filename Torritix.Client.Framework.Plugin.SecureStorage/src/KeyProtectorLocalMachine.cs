using Torritix.Client.Framework.Helper;
using System;
using System.Runtime.Versioning;
using System.Security.Cryptography;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Represents an object that can protect a secure key for the local machine.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class KeyProtectorLocalMachine : IKeyProtector, IDisposable
    {
        /// <summary>
        /// The entropy is kept DPAPI-protected in memory and decrypted only for each call; the same
        /// entropy must be given when unprotecting or Unprotect fails.
        /// </summary>
        public KeyProtectorLocalMachine(byte[]? optionalEntropy)
        {
            if (optionalEntropy != null)
            {
                _ProtectedEntropy = new ProtectedByteArray(optionalEntropy, null, DataProtectionScope.LocalMachine);
            }
        }

        /// <summary>
        /// Returns the type of key protection that is used.
        /// </summary>
        public KeyProtectionType Protection
        {
            get
            {
                return KeyProtectionType.LocalMachine;
            }
        }

        /// <summary>
        /// Protects a key for the local machine.
        /// </summary>
        /// <param name="unprotectedKey">The key to be stored.</param>
        /// <returns>The key in byte array form.</returns>
        public byte[] ProtectKey(ProtectedByteArray unprotectedKey)
        {
            // Both decrypted buffers live only for the duration of the Protect call and are
            // released by the using blocks.
            using (var unprotectedKeyBytes = unprotectedKey.ToDecryptedBytes())
            using (var optionalEntropyBytes = _ProtectedEntropy?.ToDecryptedBytes())
            {
                // LocalMachine scope lets any process on this machine with the same entropy
                // unprotect the result; the entropy is the only extra barrier.
                return ProtectedData.Protect(
                    unprotectedKeyBytes.Data,
                    optionalEntropyBytes?.Data,
                    DataProtectionScope.LocalMachine);
            }
        }

        /// <summary>
        /// Unprotects the key for the local machine.
        /// </summary>
        /// <param name="protectedKey">The secure key to be retrieved.</param>
        /// <returns>The raw data containing the key.</returns>
        public ProtectedByteArray UnprotectKey(byte[] protectedKey)
        {
            using (var optionalEntropyBytes = _ProtectedEntropy?.ToDecryptedBytes())
            {
                // Throws CryptographicException when the blob was protected on another machine or
                // with different entropy.
                return new ProtectedByteArray(ProtectedData.Unprotect(
                    protectedKey,
                    optionalEntropyBytes?.Data,
                    DataProtectionScope.LocalMachine));
            }
        }

        /// <summary>
        /// Optional entropy when protecting the key.
        /// </summary>
        private readonly ProtectedByteArray? _ProtectedEntropy;

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                _ProtectedEntropy?.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }
    }
}
