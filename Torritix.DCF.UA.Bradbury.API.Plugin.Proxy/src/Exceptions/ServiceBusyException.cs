using System;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// A precheck found that the update service is running another operation.
    /// </summary>
    public class ServiceBusyException : Exception
    {
        public ServiceBusyException(string message) : base(message)
        {
        }
    }
}
