using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Exceptions
{
    /// <summary>
    /// A key's hash did not match after unwrapping.
    /// </summary>
    [Serializable]
    public sealed class KeyUnwrapException : Exception
    {
        public KeyUnwrapException(string keyId)
            : base($"Failed to unwrap key {keyId}")
        {
        }
    }
}
