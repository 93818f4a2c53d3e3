using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// No encryption provider serves the key's encryption type.
    /// </summary>
    [Serializable]
    public sealed class NoEncryptionProviderForKeyTypeException : Exception
    {
        public NoEncryptionProviderForKeyTypeException(string keyId, EncryptionType encryptionType)
            : base($"No encryption provider for key {keyId} of type {encryptionType}")
        {
        }
    }
}
