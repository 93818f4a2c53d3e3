using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// The changes of a registry key that a <see cref="RegistryWatcher"/> reports (RegNotifyChangeKeyValue's filter).
    /// </summary>
    [Flags]
    public enum RegChangeNotifyFilter
    {
        /// <summary>A subkey is added or deleted.</summary>
        Key = 1,
        /// <summary>An attribute of the key changes.</summary>
        Attribute = 2,
        /// <summary>A value of the key is added, deleted or changed.</summary>
        Value = 4,
        /// <summary>The security descriptor of the key changes.</summary>
        Security = 8,
        /// <summary>The last-write time of the key changes.</summary>
        LastSet = 0x10,
    }

    /// <summary>
    /// Watches a registry key given by its full name (HKEY_LOCAL_MACHINE\SOFTWARE\X) and its subkeys on a thread of
    /// its own from Start to Stop: raises Changed at each change, and Error (then stops) when the key can't be
    /// watched.
    /// </summary>
    public class RegistryWatcher : IRegistryWatcher
    {
        private const int KeyNotify = 0x0010;
        private readonly string _keyName;
        private readonly object _sync = new();
        private ManualResetEvent _terminate = new(false);
        private Thread _thread;

        public RegistryWatcher(string keyName)
        {
            _keyName = keyName ?? throw new ArgumentNullException(nameof(keyName));
        }

        public event EventHandler Changed;

        public event ErrorEventHandler Error;

        public RegChangeNotifyFilter Filter { get; set; } = RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Value;

        public bool IsStarted => _thread != null;

        public void Start()
        {
            lock (_sync)
            {
                if (_thread != null)
                {
                    return;
                }

                _terminate.Reset();
                _thread = new Thread(Monitor) { IsBackground = true, Name = "RegistryWatcher" };
                _thread.Start();
            }
        }

        public void Stop()
        {
            Thread thread;
            lock (_sync)
            {
                thread = _thread;
                _terminate.Set();
            }

            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join();
            }
        }

        public void Dispose()
        {
            Stop();
            GC.SuppressFinalize(this);
        }

        private void Monitor()
        {
            try
            {
                var separator = _keyName.IndexOfAny(['\\', '/']);
                var hive = separator < 0 ? _keyName : _keyName.Substring(0, separator);
                var subKey = separator < 0 ? null : _keyName.Substring(separator + 1).Replace('/', '\\');
                var result = RegOpenKeyEx(HiveHandle(hive), subKey, 0, KeyNotify, out var key);
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }

                try
                {
                    using var changed = new AutoResetEvent(false);
                    var handles = new WaitHandle[] { changed, _terminate };
                    while (true)
                    {
                        result = RegNotifyChangeKeyValue(key, true, Filter, changed.SafeWaitHandle.DangerousGetHandle(), true);
                        if (result != 0)
                        {
                            throw new Win32Exception(result);
                        }

                        if (WaitHandle.WaitAny(handles) == 1)
                        {
                            break;
                        }

                        Changed?.Invoke(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    RegCloseKey(key);
                }
            }
            catch (Exception e)
            {
                Error?.Invoke(this, new ErrorEventArgs(e));
            }
            finally
            {
                lock (_sync)
                {
                    _thread = null;
                }
            }
        }

        private static IntPtr HiveHandle(string hive) => hive.ToUpperInvariant() switch
        {
            "HKEY_CLASSES_ROOT" or "HKCR" => new IntPtr(unchecked((int)0x80000000)),
            "HKEY_CURRENT_USER" or "HKCU" => new IntPtr(unchecked((int)0x80000001)),
            "HKEY_LOCAL_MACHINE" or "HKLM" => new IntPtr(unchecked((int)0x80000002)),
            "HKEY_USERS" or "HKU" => new IntPtr(unchecked((int)0x80000003)),
            "HKEY_CURRENT_CONFIG" or "HKCC" => new IntPtr(unchecked((int)0x80000005)),
            _ => throw new ArgumentException($"Unknown registry hive in {hive}"),
        };

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegOpenKeyExW")]
        private static extern int RegOpenKeyEx(IntPtr hKey, string subKey, int options, int samDesired, out IntPtr phkResult);

        [DllImport("advapi32.dll")]
        private static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool watchSubtree, RegChangeNotifyFilter notifyFilter, IntPtr hEvent, bool asynchronous);

        [DllImport("advapi32.dll")]
        private static extern int RegCloseKey(IntPtr hKey);
    }
}
