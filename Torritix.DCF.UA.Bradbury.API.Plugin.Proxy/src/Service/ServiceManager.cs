using System;
using Torritix.Obviria.Configuration;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy.Service
{
    /// <summary>
    /// Tells whether the update service can take a request.
    /// </summary>
    public static class ServiceManager
    {
        /// <summary>
        /// Throws where the update service has stopped.
        /// </summary>
        public static void CheckServiceAvailability()
        {
            var state = StateMonitorFactory.GetInstance().CurrentServiceState;
            if (ServiceStateMonitor.IsStopped(state))
            {
                throw new InvalidOperationException($"The update service is not running. CurrentServiceState: {state}");
            }
        }
    }
}
