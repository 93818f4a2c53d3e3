using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// A TPM result did not hold the expected key part.
    /// </summary>
    [Serializable]
    public sealed class InvalidCipherTextException : Exception
    {
        public InvalidCipherTextException(string message)
            : base(message)
        {
        }

        public InvalidCipherTextException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
