using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using PInvoke;
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    [DefaultProvider]
    [UserProcess(OperationMode.Exclusive)]
    internal class SystemForegroundEventProvider : BaseEventNotificationProvider<SystemForegroundEvent>
    {
        private readonly IDtpLog _log = Shared.Log;
        private Win32EventCore _win32EventCore => Win32EventCore.Instance;
        /// <summary>
        /// The delegate is kept in a field so the GC cannot collect it while native code still
        /// holds the callback.
        /// </summary>
        private readonly User32.WinEventProc _winEventCallbackDelegate;

        public SystemForegroundEventProvider()
        {
            _winEventCallbackDelegate = WinEventCallback;
        }

        public override void Activate()
        {
            using (System.Threading.AutoResetEvent signal = new System.Threading.AutoResetEvent(false))
            {
                // The hook is installed on the Win32EventCore thread, and Activate waits up to 5
                // seconds for it, then throws if it timed out or the hook failed.
                _win32EventCore.PostBatch(() =>
                {
                    const uint EVENT_SYSTEM_FOREGROUND = 3;
                    _winEventHookHandle = User32.SetWinEventHook(EVENT_SYSTEM_FOREGROUND, EVENT_SYSTEM_FOREGROUND, IntPtr.Zero, _winEventCallbackDelegate, 0, 0, 0);
                    if (_winEventHookHandle == IntPtr.Zero)
                    {
                        _log.Error($"failed to SetWinEventHook: {Marshal.GetLastWin32Error()}");
                    }
                    signal.Set();
                });

                if (!signal.WaitOne(TimeSpan.FromSeconds(5)) || _winEventHookHandle == IntPtr.Zero)
                {
                    throw new DtpException("failed to SetWinEventHook");
                }
            }
        }

        public override void Deactivate()
        {
            _win32EventCore.PostBatch(() =>
            {
                // The handle is not reset after unhooking, so a second Deactivate would unhook the
                // same handle again.
                if (_winEventHookHandle != IntPtr.Zero)
                {
                    User32.UnhookWinEvent(_winEventHookHandle);
                }
            });
        }

        public override void OnStop()
        {
            base.OnStop();

            _win32EventCore.Exit();
        }

        private void WinEventCallback(IntPtr windowHandleEventHook, uint eventType, IntPtr windowHandle, int objectId, int childId, uint eventThread, uint eventTime)
        {
            // Only foreground changes for the window object itself (objectId 0, childId 0) are
            // delivered; the event time passed on is always DateTime.MinValue.
            if (eventType == 0x00000003 && objectId == 0 && childId == 0)
            {
                DeliverEvent(new SystemForegroundEvent(windowHandle, DateTime.MinValue));
            }
        }

        private IntPtr _winEventHookHandle = IntPtr.Zero;
    }
}
