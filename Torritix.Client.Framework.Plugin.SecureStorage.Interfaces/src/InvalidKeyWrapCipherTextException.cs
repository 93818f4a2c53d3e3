using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// A wrapped key failed its integrity check on unwrap.
    /// </summary>
    [Serializable]
    public sealed class InvalidKeyWrapCipherTextException : Exception
    {
        public InvalidKeyWrapCipherTextException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
