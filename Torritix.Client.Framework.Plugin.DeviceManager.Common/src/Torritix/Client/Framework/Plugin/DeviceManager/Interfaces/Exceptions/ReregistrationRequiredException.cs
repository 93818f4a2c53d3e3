using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces.Exceptions
{
    /// <summary>
    /// The stored registration can no longer be used; the device must register again.
    /// </summary>
    public class ReregistrationRequiredException : Exception
    {
        public ReregistrationRequiredException(string message) : base(message)
        {
        }
    }
}
