using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces.Exceptions
{
    /// <summary>
    /// A registration value could not be written to secure storage; SubError tells which one.
    /// </summary>
    public class RegistrationStoreException : Exception
    {
        public RegistrationStoreException(string message, long subError, Exception innerException = null)
            : base(message, innerException)
        {
            SubError = subError;
        }

        public long SubError { get; }
    }
}
