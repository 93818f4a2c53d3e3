using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Exceptions
{
    /// <summary>
    /// The security context or key protection type is not known.
    /// </summary>
    [Serializable]
    public sealed class UnknownContextException : Exception
    {
        public UnknownContextException(string contextType, string encryptionType)
            : base($"Unknown security context: {contextType}, {encryptionType}")
        {
        }
    }
}
