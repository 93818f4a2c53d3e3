using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Exceptions
{
    /// <summary>
    /// A key of the id already exists.
    /// </summary>
    [Serializable]
    public sealed class KeyAlreadyExistsException : Exception
    {
        public KeyAlreadyExistsException(string keyId)
            : base($"Key {keyId} already exists")
        {
        }
    }
}
