using System;
using System.Collections.Generic;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Notifications came back from storage for these systrays.
    /// </summary>
    internal class NewNotificationsRestoredEventArgs : EventArgs
    {
        public NewNotificationsRestoredEventArgs(List<Guid> systrayIds)
        {
            SystrayIds = systrayIds;
        }

        public List<Guid> SystrayIds { get; }
    }
}
