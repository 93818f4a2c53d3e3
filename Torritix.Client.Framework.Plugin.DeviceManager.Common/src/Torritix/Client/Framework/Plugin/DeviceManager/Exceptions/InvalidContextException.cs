using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Exceptions
{
    /// <summary>
    /// The device manager holds no registration for the context given.
    /// </summary>
    public class InvalidContextException : Exception
    {
        public InvalidContextException(string message) : base(message)
        {
        }
    }
}
