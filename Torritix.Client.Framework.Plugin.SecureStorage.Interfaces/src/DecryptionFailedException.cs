using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Decrypting data with a key failed.
    /// </summary>
    [Serializable]
    public sealed class DecryptionFailedException : Exception
    {
        public DecryptionFailedException(string keyId, Exception innerException)
            : base($"Decryption failed with key {keyId}", innerException)
        {
        }
    }
}
