using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Exceptions
{
    /// <summary>
    /// Saving a key failed.
    /// </summary>
    [Serializable]
    public sealed class KeySaveException : Exception
    {
        public KeySaveException(string keyId)
            : base($"Failed to save key {keyId}")
        {
        }

        public KeySaveException(string keyId, Exception innerException)
            : base($"Failed to save key {keyId}", innerException)
        {
        }
    }
}
