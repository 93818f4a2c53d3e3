namespace Torritix.Policy.Adapter.Intune
{
    using System;

    /// <summary>
    /// Provides a definition for native Windows methods.
    /// </summary>
    public interface INativeMethods
    {
        /// <summary>
        /// Registers the application to receive a notification when the group policy changes.
        /// </summary>
        /// <param name="hEvent">The handle to the event to be signaled when the group policy changes.</param>
        /// <param name="bMachine">true to monitor machine policy, false to monitor user policy.</param>
        /// <returns>Returns true if the notification was registered successfully, otherwise false. To get extended error information, call GetLastError.</returns>
        bool RegisterGPNotificationWrapper(IntPtr hEvent, bool bMachine);

        /// <summary>
        /// Unregisters notifications.
        /// </summary>
        /// <param name="hEvent">The handle to the event.</param>
        /// <returns>Returns true if the notification was unregistered successfully, otherwise false. To get extended error information, call GetLastError.</returns>
        bool UnregisterGPNotificationWrapper(IntPtr hEvent);

        /// <summary>
        /// Creates or opens a named or unnamed event object.
        /// </summary>
        /// <param name="lpEventAttributes">A pointer to a SECURITY_ATTRIBUTES structure that determines whether the returned
        /// handle can be inherited by child processes. If attributes is IntPtr.Zero,
        /// the handle cannot be inherited<see href="https://docs.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-createeventa"/></param>
        /// <param name="bManualReset">If this parameter is TRUE, the function creates a manual-reset event object, which requires the use of the
        /// ResetEvent function to set the event state to nonsignaled<see href="https://docs.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-createeventa"/>.
        /// If this parameter is FALSE, the function creates an auto-reset event object, and
        /// system automatically resets the event state to nonsignaled after a single
        /// waiting thread has been released<see href="https://docs.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-createeventa"/></param>
        /// <param name="bInitialState">The initial state of the event object: if TRUE, the initial state is signaled; otherwise, it is nonsignaled.</param>
        /// <param name="lpName">The name of the event object. The name is limited to MAX_PATH characters.</param>
        /// <returns>If the function succeeds, the return value is a handle to the event object. If the named event object existed before the function call,
        /// the function returns a handle to the existing object and SetLastError sets the last error code to ERROR_ALREADY_EXISTS.
        /// If the function fails, the return value is NULL. To get extended error information, call GetLastError<see href="https://docs.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-createevent"/>.
        /// If lpName matches the name of an existing event, the bInitialState parameter is ignored.
        /// If lpName matches the name of an existing synchronization object, the function fails, and GetLastError returns ERROR_INVALID_HANDLE<see href="https://learn.microsoft.com/en-us/windows/win32/api/synchapi/nf-synchapi-createeventa"/>.
        /// </returns>
        IntPtr CreateEventWrapper(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string? lpName);

        /// <summary>
        /// Closes an open object handle.
        /// </summary>
        /// <param name="hObject">The handle to the object.</param>
        /// <returns>Returns true if the handle was closed successfully, otherwise false. To get extended error information, call GetLastError.</returns>
        bool CloseHandleWrapper(IntPtr hObject);
    }
}
