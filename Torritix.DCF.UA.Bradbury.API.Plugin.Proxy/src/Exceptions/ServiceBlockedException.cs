using System;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// A precheck found that the update service is starting, stopping or in its first run.
    /// </summary>
    public class ServiceBlockedException : Exception
    {
        public ServiceBlockedException(string message) : base(message)
        {
        }
    }
}
