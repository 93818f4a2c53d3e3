using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using static PInvoke.User32;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    /// <summary>
    /// One message-only window on its own thread, shared by the window-message providers: it
    /// registers the power-setting, device and suspend/resume notifications they ask for, raises
    /// every message it receives, and runs posted batches on its thread. The window is created on
    /// first use and destroyed by Exit; a later use creates it again.
    /// </summary>
    internal class Win32EventCore
    {
        public static Win32EventCore Instance { get; } = new Win32EventCore();

        /// <summary>
        /// Guards handler changes and registrations made by the providers.
        /// </summary>
        public object Sync { get; } = new object();

        private const uint WM_APP_BATCH = 0x8000 + 1;
        private const uint DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

        private readonly object _threadLock = new object();
        private readonly object _handlersLock = new object();
        private readonly ConcurrentQueue<Action> _batches = new ConcurrentQueue<Action>();
        private readonly Dictionary<Guid, IntPtr> _powerSettingHandles = new Dictionary<Guid, IntPtr>();
        private readonly Dictionary<Guid, IntPtr> _deviceHandles = new Dictionary<Guid, IntPtr>();
        private IntPtr _suspendResumeHandle = IntPtr.Zero;
        private EventHandler<Win32MessageArgument>? _handlers;
        private Thread? _thread;
        private IntPtr _hwnd = IntPtr.Zero;
        private WndProc? _wndProc;

        private Win32EventCore() { }

        public event EventHandler<Win32MessageArgument> OnWin32MessagesReceived
        {
            add
            {
                EnsureStarted();
                lock (_handlersLock) _handlers += value;
            }
            remove
            {
                lock (_handlersLock) _handlers -= value;
            }
        }

        /// <summary>
        /// Reads the GUID and the value bytes of the POWERBROADCAST_SETTING that lParam points at.
        /// </summary>
        public static void ExtractPowerSettingData(nint lParam, out POWERBROADCAST_SETTING setting, out byte[] data)
        {
            setting = Marshal.PtrToStructure<POWERBROADCAST_SETTING>(lParam);
            data = new byte[setting.DataLength];
            Marshal.Copy(lParam + (int)Marshal.OffsetOf<POWERBROADCAST_SETTING>(nameof(POWERBROADCAST_SETTING.Data)), data, 0, data.Length);
        }

        public void RegisterPowerSettingNotification(Guid powerSetting)
        {
            Invoke(() =>
            {
                if (_powerSettingHandles.ContainsKey(powerSetting))
                {
                    return;
                }
                var guid = powerSetting;
                IntPtr h = RegisterPowerSettingNotification(_hwnd, ref guid, DEVICE_NOTIFY_WINDOW_HANDLE);
                if (h == IntPtr.Zero)
                {
                    throw new InvalidOperationException($"RegisterPowerSettingNotification failed: {Marshal.GetLastWin32Error()}");
                }
                _powerSettingHandles[powerSetting] = h;
            });
        }

        public void DeregisterPowerSettingNotification(Guid powerSetting)
        {
            Invoke(() =>
            {
                if (_powerSettingHandles.Remove(powerSetting, out IntPtr h))
                {
                    UnregisterPowerSettingNotification(h);
                }
            });
        }

        public void RegisterDeviceNotification(Guid classGuid)
        {
            Invoke(() =>
            {
                if (_deviceHandles.Remove(classGuid, out IntPtr old))
                {
                    UnregisterDeviceNotification(old);
                }
                var filter = new DEV_BROADCAST_DEVICEINTERFACE
                {
                    Size = (uint)Marshal.SizeOf<DEV_BROADCAST_DEVICEINTERFACE>(),
                    DeviceType = (uint)DBT.DEVTYP_DEVICEINTERFACE,
                    ClassGuid = classGuid,
                };
                IntPtr h = RegisterDeviceNotificationA(_hwnd, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
                if (h == IntPtr.Zero)
                {
                    throw new InvalidOperationException($"RegisterDeviceNotification failed: {Marshal.GetLastWin32Error()}");
                }
                _deviceHandles[classGuid] = h;
            });
        }

        public void DeregisterDeviceNotification(Guid classGuid)
        {
            Invoke(() =>
            {
                if (_deviceHandles.Remove(classGuid, out IntPtr h))
                {
                    UnregisterDeviceNotification(h);
                }
            });
        }

        public void RegisterSuspendResumeNotification()
        {
            Invoke(() =>
            {
                if (_suspendResumeHandle != IntPtr.Zero)
                {
                    return;
                }
                _suspendResumeHandle = RegisterSuspendResumeNotification(_hwnd, DEVICE_NOTIFY_WINDOW_HANDLE);
                if (_suspendResumeHandle == IntPtr.Zero)
                {
                    throw new InvalidOperationException($"RegisterSuspendResumeNotification failed: {Marshal.GetLastWin32Error()}");
                }
            });
        }

        public void DeregisterSuspendResumeNotification()
        {
            Invoke(() =>
            {
                if (_suspendResumeHandle != IntPtr.Zero)
                {
                    UnregisterSuspendResumeNotification(_suspendResumeHandle);
                    _suspendResumeHandle = IntPtr.Zero;
                }
            });
        }

        /// <summary>
        /// Runs the action on the window's thread, without waiting for it.
        /// </summary>
        public void PostBatch(Action action)
        {
            EnsureStarted();
            _batches.Enqueue(action);
            PostMessage(_hwnd, WM_APP_BATCH, UIntPtr.Zero, UIntPtr.Zero);
        }

        /// <summary>
        /// Destroys the window and ends its thread; nothing happens when it isn't running.
        /// </summary>
        public void Exit()
        {
            Thread? thread;
            lock (_threadLock)
            {
                thread = _thread;
                if (thread == null)
                {
                    return;
                }
                PostMessage(_hwnd, WM_CLOSE, UIntPtr.Zero, UIntPtr.Zero);
                _thread = null;
            }
            if (thread != Thread.CurrentThread)
            {
                thread.Join(TimeSpan.FromSeconds(5));
            }
        }

        /// <summary>
        /// Runs the action on the window's thread and waits for it, passing on what it throws.
        /// </summary>
        private void Invoke(Action action)
        {
            Exception? error = null;
            var done = new ManualResetEventSlim(false);
            PostBatch(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            });
            if (!done.Wait(TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException("the window thread did not answer");
            }
            if (error != null)
            {
                throw error;
            }
        }

        private void EnsureStarted()
        {
            lock (_threadLock)
            {
                if (_thread != null)
                {
                    return;
                }
                Exception? error = null;
                using var created = new ManualResetEventSlim(false);
                var thread = new Thread(() =>
                {
                    try
                    {
                        CreateWindow();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    created.Set();
                    if (error == null)
                    {
                        MessageLoop();
                    }
                })
                { IsBackground = true, Name = nameof(Win32EventCore) };
                thread.Start();
                created.Wait();
                if (error != null)
                {
                    throw error;
                }
                _thread = thread;
            }
        }

        private void CreateWindow()
        {
            _wndProc = WindowProcedure;
            var wc = new WNDCLASSEX
            {
                cbSize = (uint)Marshal.SizeOf<WNDCLASSEX>(),
                lpfnWndProc = Marshal.GetFunctionPointerForDelegate(_wndProc),
                hInstance = GetModuleHandle(null),
                lpszClassName = $"{nameof(Win32EventCore)}-{Guid.NewGuid():N}",
            };
            if (RegisterClassEx(ref wc) == 0)
            {
                throw new InvalidOperationException($"RegisterClassEx failed: {Marshal.GetLastWin32Error()}");
            }
            _hwnd = CreateWindowEx(0, wc.lpszClassName, nameof(Win32EventCore), 0, 0, 0, 0, 0, HWND_MESSAGE, IntPtr.Zero, wc.hInstance, IntPtr.Zero);
            if (_hwnd == IntPtr.Zero)
            {
                throw new InvalidOperationException($"CreateWindowEx failed: {Marshal.GetLastWin32Error()}");
            }
        }

        private void MessageLoop()
        {
            while (GetMessage(out MSG msg, IntPtr.Zero, 0, 0) > 0)
            {
                TranslateMessage(ref msg);
                DispatchMessage(ref msg);
            }
        }

        private IntPtr WindowProcedure(IntPtr hwnd, uint message, UIntPtr wParam, UIntPtr lParam)
        {
            switch (message)
            {
                case WM_APP_BATCH:
                    while (_batches.TryDequeue(out Action? action))
                    {
                        action();
                    }
                    return IntPtr.Zero;
                case WM_CLOSE:
                    DestroyWindow(hwnd);
                    return IntPtr.Zero;
                case WM_DESTROY:
                    // The registrations belong to this window and end with it.
                    foreach (IntPtr h in _powerSettingHandles.Values) UnregisterPowerSettingNotification(h);
                    foreach (IntPtr h in _deviceHandles.Values) UnregisterDeviceNotification(h);
                    if (_suspendResumeHandle != IntPtr.Zero) UnregisterSuspendResumeNotification(_suspendResumeHandle);
                    _powerSettingHandles.Clear();
                    _deviceHandles.Clear();
                    _suspendResumeHandle = IntPtr.Zero;
                    PostQuitMessage(0);
                    return IntPtr.Zero;
            }
            EventHandler<Win32MessageArgument>? handlers;
            lock (_handlersLock) handlers = _handlers;
            handlers?.Invoke(this, new Win32MessageArgument(message, wParam, lParam, DateTime.UtcNow));
            // TRUE grants a WM_POWERBROADCAST query, the answer it expects.
            return message == (uint)WindowMessage.WM_POWERBROADCAST ? new IntPtr(1) : DefWindowProc(hwnd, message, wParam, lParam);
        }

        #region user32 and kernel32 imports of the window

        private const uint WM_DESTROY = 0x0002;
        private const uint WM_CLOSE = 0x0010;

        private delegate IntPtr WndProc(IntPtr hwnd, uint message, UIntPtr wParam, UIntPtr lParam);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WNDCLASSEX
        {
            public uint cbSize;
            public uint style;
            public IntPtr lpfnWndProc;
            public int cbClsExtra;
            public int cbWndExtra;
            public IntPtr hInstance;
            public IntPtr hIcon;
            public IntPtr hCursor;
            public IntPtr hbrBackground;
            public string? lpszMenuName;
            public string lpszClassName;
            public IntPtr hIconSm;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public UIntPtr wParam;
            public UIntPtr lParam;
            public uint time;
            public int ptX;
            public int ptY;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string? lpModuleName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern ushort RegisterClassEx(ref WNDCLASSEX lpwcx);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateWindowEx(uint exStyle, string className, string windowName, uint style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr DefWindowProc(IntPtr hwnd, uint message, UIntPtr wParam, UIntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern void PostQuitMessage(int exitCode);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetMessage(out MSG msg, IntPtr hwnd, uint filterMin, uint filterMax);

        [DllImport("user32.dll")]
        private static extern bool TranslateMessage(ref MSG msg);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr DispatchMessage(ref MSG msg);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool PostMessage(IntPtr hwnd, uint message, UIntPtr wParam, UIntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterPowerSettingNotification(IntPtr recipient, ref Guid powerSettingGuid, uint flags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterPowerSettingNotification(IntPtr handle);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotificationA(IntPtr recipient, ref DEV_BROADCAST_DEVICEINTERFACE filter, uint flags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterSuspendResumeNotification(IntPtr recipient, uint flags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterSuspendResumeNotification(IntPtr handle);

        #endregion
    }
}
