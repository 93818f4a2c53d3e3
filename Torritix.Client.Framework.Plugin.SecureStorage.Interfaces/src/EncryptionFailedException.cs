using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Encrypting data with a key failed.
    /// </summary>
    [Serializable]
    public sealed class EncryptionFailedException : Exception
    {
        public EncryptionFailedException(string keyId, Exception innerException)
            : base($"Encryption failed with key {keyId}", innerException)
        {
        }
    }
}
