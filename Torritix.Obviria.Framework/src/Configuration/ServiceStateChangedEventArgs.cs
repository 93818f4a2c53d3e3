using System;

namespace Torritix.Obviria.Configuration
{
    public class ServiceStateChangedEventArgs : EventArgs
    {
        public ServiceStateChangedEventArgs(ServiceState newState)
        {
            NewState = newState;
        }

        public ServiceState NewState { get; }
    }
}
