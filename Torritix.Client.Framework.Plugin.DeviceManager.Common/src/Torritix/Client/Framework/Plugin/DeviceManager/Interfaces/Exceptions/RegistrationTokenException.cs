using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces.Exceptions
{
    /// <summary>
    /// The registration token could not be built from the claims given.
    /// </summary>
    public class RegistrationTokenException : Exception
    {
        public RegistrationTokenException(string message) : base(message)
        {
        }
    }
}
