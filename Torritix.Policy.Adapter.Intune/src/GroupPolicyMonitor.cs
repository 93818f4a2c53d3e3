namespace Torritix.Policy.Adapter.Intune
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// This class provides a monitor for group policy changes.
    /// </summary>
    public class GroupPolicyMonitor : IGroupPolicyMonitor
    {
        private readonly IntPtr eventHandle;
        private readonly bool isMachine; // true to monitor machine policy, false to monitor user policy
        private readonly ManualResetEvent eventToWait;
        private readonly INativeMethods nativeMethodsInstance;
        private int disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupPolicyMonitor"/> class.
        /// </summary>
        /// <param name="eventAttributes">A pointer to a SECURITY_ATTRIBUTES structure that determines whether the returned
        /// handle can be inherited by child processes. If attributes is IntPtr.Zero,
        /// the handle cannot be inherited<see href="https://docs.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-createeventa"/></param>
        /// <param name="isMachine">true to monitor machine policy, false to monitor user policy.</param>
        /// <param name="nativeMethods">Registers the instance of the INativeMethods interface.</param>
        /// <exception cref="Win32Exception">Failed to create event handle.</exception>
        public GroupPolicyMonitor(IntPtr eventAttributes, bool isMachine, INativeMethods nativeMethods)
        {
            this.nativeMethodsInstance = nativeMethods;
            this.isMachine = isMachine;

            // The event is auto-reset and starts unsignaled, so each policy change releases one
            // wait and the next WaitForNotification blocks until another change arrives.
            this.eventHandle = nativeMethodsInstance.CreateEventWrapper(eventAttributes, false, false, null);
            // A failed CreateEvent returns a null handle; the error is read right away, before any
            // other call can overwrite the thread's last Win32 error.
            if (this.eventHandle == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // This managed event is only a carrier: WaitForNotification swaps in the native
            // handle, and the handle it was created with is replaced at that point.
            this.eventToWait = new ManualResetEvent(false);
            // Registration comes after the managed event exists so that a registration failure can
            // close the native handle before throwing.
            bool registered = this.RegisterGPNotification(this.eventHandle, this.isMachine);
            if (!registered)
            {
                // CloseHandle can change the last Win32 error, so the error thrown below may come
                // from the close rather than from the failed registration.
                nativeMethodsInstance.CloseHandleWrapper(this.eventHandle);
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Registers for a group policy change notification.
        /// </summary>
        /// <param name="hEvent">The handle to the event to be signaled when the group policy changes.</param>
        /// <param name="bMachine">true to monitor machine policy, false to monitor user policy.</param>
        /// <returns>Returns true if the notification was registered successfully, otherwise false.</returns>
        public bool RegisterGPNotification(IntPtr hEvent, bool bMachine)
        {
            return nativeMethodsInstance.RegisterGPNotificationWrapper(hEvent, bMachine);
        }

        /// <summary>
        /// Wait for a group policy change notification.
        /// </summary>
        public void WaitForNotification()
        {
            // ownsHandle is false because Dispose closes the native handle itself; without it the
            // handle would be closed when the SafeWaitHandle is released and again by
            // CloseHandleWrapper.
            this.eventToWait.SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(this.eventHandle, ownsHandle: false);
            // Blocks with no timeout until policy changes; the only way to wake it is the native
            // event being signaled.
            this.eventToWait.WaitOne();
        }

        /// <summary>
        /// Dispose of the GroupPolicyMonitor instance.
        /// </summary>
        public void Dispose()
        {
            if (Interlocked.Exchange(ref this.disposed, 1) != 0)
            {
                return;
            }

            // Unregistering comes before closing so the system stops signaling the event before
            // the handle becomes invalid; only the first Dispose call releases the handle.
            nativeMethodsInstance.UnregisterGPNotificationWrapper(this.eventHandle);
            this.eventToWait.Dispose();
            // The native handle is closed last, after the managed wrapper that only borrowed it
            // has been disposed.
            nativeMethodsInstance.CloseHandleWrapper(this.eventHandle);
        }
    }

    /// <summary>
    /// Native methods.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NativeMethods : INativeMethods
    {
        /// <summary>
        /// Registers the application to receive a notification when the group policy changes.
        /// </summary>
        /// <param name="hEvent">The handle to the event to be signaled when the group policy changes.</param>
        /// <param name="bMachine">true to monitor machine policy, false to monitor user policy.</param>
        /// <returns>
        /// Returns true if successful, otherwise returns false. To get extended error information, call GetLastError.
        /// </returns>
        [DllImport("userenv.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool RegisterGPNotification(IntPtr hEvent, bool bMachine);

        /// <summary>
        /// Unregisters notifications.
        /// </summary>
        /// <param name="hEvent">The handle to the event.</param>
        /// <returns>
        /// Returns true if successful, otherwise returns false. To get extended error information, call GetLastError.
        /// </returns>
        [DllImport("userenv.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnregisterGPNotification(IntPtr hEvent);

        /// <summary>
        /// SetLastError lets callers read the failure reason through Marshal.GetLastWin32Error
        /// after a null return.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string? lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Wrapper method for RegisterGPNotification.
        /// </summary>
        /// <param name="hEvent">The handle to the event to be signaled when the group policy changes.</param>
        /// <param name="bMachine">true to monitor machine policy, false to monitor user policy.</param>
        /// <returns>Returns true if the notification was registered successfully, otherwise false. To get extended error information, call GetLastError.</returns>
        public bool RegisterGPNotificationWrapper(IntPtr hEvent, bool bMachine)
        {
            return RegisterGPNotification(hEvent, bMachine);
        }

        /// <summary>
        /// Wrapper method for UnregisterGPNotification.
        /// </summary>
        /// <param name="hEvent">The handle to the event.</param>
        /// <returns>Returns true if the notification was unregistered successfully, otherwise false. To get extended error information, call GetLastError.</returns>
        public bool UnregisterGPNotificationWrapper(IntPtr hEvent)
        {
            return UnregisterGPNotification(hEvent);
        }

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
        /// waiting thread has been released<see href="https://docs.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-createeventa"/>.</param>
        /// <param name="bInitialState">The initial state of the event object: if TRUE, the initial state is signaled; otherwise, it is nonsignaled.</param>
        /// <param name="lpName">The name of the event object. The name is limited to MAX_PATH characters.</param>
        /// <returns>If the function succeeds, the return value is a handle to the event object. If the named event object existed before the function call,
        /// the function returns a handle to the existing object and SetLastError sets the last error code to ERROR_ALREADY_EXISTS.
        /// If the function fails, the return value is NULL. To get extended error information, call GetLastError.
        /// If lpName matches the name of an existing event, the bInitialState parameter is ignored.
        /// If lpName matches the name of an existing synchronization object, the function fails, and GetLastError returns ERROR_INVALID_HANDLE<see href="https://learn.microsoft.com/en-us/windows/win32/api/synchapi/nf-synchapi-createeventa"/>.
        /// </returns>
        public IntPtr CreateEventWrapper(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string? lpName)
        {
            return CreateEvent(lpEventAttributes, bManualReset, bInitialState, lpName);
        }

        /// <summary>
        /// Closes an open object handle.
        /// </summary>
        /// <param name="hObject">The handle to the object.</param>
        /// <returns>
        /// Returns true if successful, otherwise returns false. To get extended error information, call GetLastError.
        /// </returns>
        public bool CloseHandleWrapper(IntPtr hObject)
        {
            return CloseHandle(hObject);
        }
    }
}
