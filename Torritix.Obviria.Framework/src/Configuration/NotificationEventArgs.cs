using System;

namespace Torritix.Obviria.Configuration
{
    /// <summary>
    /// One notification of the service state monitor.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        public NotificationEventArgs(string content)
        {
            Content = content;
        }

        public string Content { get; }
    }
}
