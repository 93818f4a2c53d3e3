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

        public void SendNotification(string message)
        {
            NotificationEvent?.Invoke(this, new NotificationEventArgs(message));
        }
    }
}
