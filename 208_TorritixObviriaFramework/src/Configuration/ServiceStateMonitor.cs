using System;

namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// The update service's state monitor: a notification sent through it reaches every handler of
    /// its NotificationEvent.
    /// </summary>
    public class ServiceStateMonitor
    {
        /// <summary>
        /// The kinds of notification; a notification's content starts with the kind's name, then a
        /// semicolon and its payload.
        /// </summary>
        public enum SSMNotificationTypes
        {
            ProxyChanged,
            DTP_TELEMETRY_EVENT,
        }

        public event EventHandler<NotificationEventArgs> NotificationEvent;

        public event EventHandler<ServiceStateChangedEventArgs> StateChangedEvent;

        public ServiceState CurrentServiceState { get; private set; }

        /// <summary>
        /// The service tells its new state; each client monitor hears of the change.
        /// </summary>
        public void SetState(ServiceState state)
        {
            if (CurrentServiceState != state)
            {
                CurrentServiceState = state;
                StateChangedEvent?.Invoke(this, new ServiceStateChangedEventArgs(state));
            }
        }

        public void SendNotification(string message)
        {
            NotificationEvent?.Invoke(this, new NotificationEventArgs(message));
        }
    }
}
