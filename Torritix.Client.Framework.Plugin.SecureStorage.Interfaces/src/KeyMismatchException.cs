using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The data was encrypted with another key than the one given.
    /// </summary>
    [Serializable]
    public sealed class KeyMismatchException : Exception
    {
        public KeyMismatchException(string keyId, string dataKeyId)
            : base($"Key {keyId} does not match the key {dataKeyId} of the data")
        {
        }
    }
}
