using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Exceptions
{
    /// <summary>
    /// Creating a key failed.
    /// </summary>
    [Serializable]
    public sealed class KeyCreationException : Exception
    {
        public KeyCreationException(string keyId)
            : base($"Failed to create key {keyId}")
        {
        }

        public KeyCreationException(string keyId, Exception innerException)
            : base($"Failed to create key {keyId}", innerException)
        {
        }
    }
}
