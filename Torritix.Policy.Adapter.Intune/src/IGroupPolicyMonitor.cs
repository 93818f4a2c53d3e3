namespace Torritix.Policy.Adapter.Intune
{
    using System;

    /// <summary>
    /// IGroupPolicyMonitor interface.
    /// </summary>
    public interface IGroupPolicyMonitor
    {
        /// <summary>
        /// Registers for group policy change notifications.
        /// </summary>
        /// <param name="hEvent">The handle to the event.</param>
        /// <param name="bMachine">true to monitor machine policy, false to monitor user policy.</param>
        /// <returns>Returns true if the notification was registered successfully, otherwise false. If not, call GetLastError<see href="https://learn.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-getlasterror"/>.</returns>
        bool RegisterGPNotification(IntPtr hEvent, bool bMachine);
    }
}
