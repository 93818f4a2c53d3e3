using System.Security.Cryptography;

namespace Torritix.Client.Framework.Helper
{
    /// <summary>
    /// Bytes kept encrypted in memory with the data protection API of the scope given, decrypted only
    /// into a pinned array on demand.
    /// </summary>
    [Serializable]
    public sealed class ProtectedByteArray : IDisposable
    {
        private byte[] _protectedData;
        private readonly byte[] _optionalEntropy;
        private readonly DataProtectionScope _scope;

        public ProtectedByteArray(byte[] data, byte[] optionalEntropy = null, DataProtectionScope scope = DataProtectionScope.CurrentUser)
        {
            _optionalEntropy = optionalEntropy;
            _scope = scope;
            _protectedData = ProtectedData.Protect(data, optionalEntropy, scope);
        }

        public PinnedArray<byte> ToDecryptedBytes()
        {
            return new PinnedArray<byte>(ProtectedData.Unprotect(_protectedData, _optionalEntropy, _scope));
        }

        public void Dispose()
        {
            if (_protectedData != null)
            {
                Array.Clear(_protectedData);
                _protectedData = null;
            }
        }
    }
}
