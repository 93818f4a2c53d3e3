using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Exceptions
{
    /// <summary>
    /// The security context combines types that do not go together.
    /// </summary>
    [Serializable]
    public sealed class InValidContextException : Exception
    {
        public InValidContextException(SecurityContextType contextType, EncryptionType encryptionType, HardwareSecurityType hardwareType)
            : base($"Invalid security context: {contextType}, {encryptionType}, {hardwareType}")
        {
        }
    }
}
