using System.Security.Cryptography;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Secret bytes kept encrypted in memory with the data protection API, under an entropy of this
    /// instance's own, and decrypted only into a pinned array that the caller disposes.
    /// </summary>
    public sealed class SecureByteArray : IDisposable
    {
        private const DataProtectionScope DefaultScope = DataProtectionScope.CurrentUser;

        private byte[] _protectedData;
        private byte[] _entropy;

        public SecureByteArray(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            _entropy = RandomNumberGenerator.GetBytes(16);
            _protectedData = ProtectedData.Protect(data, _entropy, DefaultScope);
        }

        /// <summary>
        /// A copy of another secure array; the bytes stay encrypted while they are copied.
        /// </summary>
        public SecureByteArray(SecureByteArray other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            other.ThrowIfDisposed();
            _entropy = (byte[])other._entropy.Clone();
            _protectedData = (byte[])other._protectedData.Clone();
        }

        public PinnedArray<byte> ToDecryptedBytes()
        {
            return ToDecryptedBytes(DefaultScope);
        }

        /// <summary>
        /// Decrypts the bytes into a new pinned array, that the caller disposes to clear them.
        /// </summary>
        public PinnedArray<byte> ToDecryptedBytes(DataProtectionScope scope)
        {
            ThrowIfDisposed();
            return new PinnedArray<byte>(ProtectedData.Unprotect(_protectedData, _entropy, scope));
        }

        public void Dispose()
        {
            if (_protectedData != null)
            {
                Array.Clear(_protectedData);
                Array.Clear(_entropy);
                _protectedData = null;
                _entropy = null;
            }
        }

        private void ThrowIfDisposed()
        {
            if (_protectedData == null)
            {
                throw new ObjectDisposedException(nameof(SecureByteArray));
            }
        }
    }
}
