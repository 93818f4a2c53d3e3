using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Exceptions
{
    /// <summary>
    /// Loading a key failed.
    /// </summary>
    [Serializable]
    public sealed class KeyLoadException : Exception
    {
        public KeyLoadException(string keyId, Exception innerException)
            : base($"Failed to load key {keyId}", innerException)
        {
        }
    }
}
