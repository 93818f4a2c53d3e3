using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Exceptions
{
    /// <summary>
    /// The security context needs hardware that is not available.
    /// </summary>
    [Serializable]
    public sealed class UnavailableContextException : Exception
    {
        public UnavailableContextException(string contextType, EncryptionType encryptionType)
            : base($"Security context not available: {contextType}, {encryptionType}")
        {
        }
    }
}
