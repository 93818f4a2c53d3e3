/*
 * Wraps the Windows registry behind IConfigurationManager: it creates, deletes and checks keys and
 * values, reads and writes values, and watches a key or a single value through WMI registry change
 * events. Each path such as "HKLM\Software\X" is split by GetHiveAndKey into a hive and a subkey
 * path before use. Watch registrations are shared per (key name, value name) pair, so later
 * callbacks join the existing WMI watcher, and disposing the last callback stops and revokes it.
 * Key-only watches keep a snapshot of the key's values in _watchedKeys and compare against it on
 * every event to report added, deleted and changed values. When both semaphores are needed,
 * _registeredKeyValueAccess is taken before _watchedKeysAccess.
 */
using System.Collections.Immutable;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Microsoft.Win32;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <inheritdoc />
public class ConfigurationManager : IConfigurationManager
{
    /// <summary>
    /// Holds the running ManagementEventWatcher objects; each RegisteredObject handle it returns
    /// also keys _callbacks and _registeredKeysAndValues.
    /// </summary>
    private readonly RegisteredObjectTable _watchers = new RegisteredObjectTable();

    /// <summary>
    /// _registeredKeyValueAccess manages write access to the _registeredKeyAndValues and the _callbacks.
    /// When unregistering (disposing the watch function), the _registeredKeyValueAccess must be obtained before
    /// the watcher or the callback are canceled.
    /// </summary>
    private readonly SemaphoreSlim _registeredKeyValueAccess = new(1, 1);
    /// <summary>
    /// The value name is null for key-only watches. Lookups use the caller's key string as given,
    /// so "HKLM\X" and "HKEY_LOCAL_MACHINE\X" get separate watchers.
    /// </summary>
    private readonly Dictionary<(string, string), RegisteredObject> _registeredKeysAndValues = new();
    /// <summary>
    /// When a registration's list becomes empty in the disposable, the watcher is stopped and every
    /// entry for that handle is removed.
    /// </summary>
    private readonly Dictionary<RegisteredObject, List<ConfigurationWatchCallback>> _callbacks = new();
        
    /// <summary>
    /// _watchedKeys manages write access to the _watchedKeys.
    /// This semaphore must be obtained before changing the content of the _watchedKeys dictionary.
    /// The caller must not wait before releasing the semaphore.
    /// </summary>
    private readonly SemaphoreSlim _watchedKeysAccess = new(1, 1);
    /// <summary>
    /// The last seen values of each key-only watch, by value name, which OnKeyWatch compares
    /// against.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, object?>> _watchedKeys = new();
        
    /// <inheritdoc />
    public ConfigurationManager()
    {
    }

    /// <inheritdoc />
    public void CreateKey(string keyName)
    {
        // Every public operation checks the platform first and throws NotImplementedException off
        // Windows.
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException();
        }

        var (hive, key) = GetHiveAndKey(keyName);
        // CreateSubKey opens the key when it already exists, so creating an existing key succeeds.
        using var subKey = hive.CreateSubKey(key);

        if (subKey is null)
        {
            throw new InvalidOperationException($"Cannot create key {key} on {hive.Name}");
        }
    }

    /// <inheritdoc />
    public void DeleteKey(string keyName)
    {
        DeleteKeyInternal(keyName,true);
    }

    /// <inheritdoc />
    public void DeleteKey(string keyName, bool @throw)
    {
        DeleteKeyInternal(keyName, @throw);
    }

    private void DeleteKeyInternal(string keyName, bool @throw)
    {
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException();
        }

        var (hive, key) = GetHiveAndKey(keyName);
        // The flag decides whether a missing key throws.
        hive.DeleteSubKey(key, @throw);
    }
        
    /// <inheritdoc />
    public bool ExistsKey(string keyName)
    {
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException();
        }

        var (hive, key) = GetHiveAndKey(keyName);
        using var subKey = hive.OpenSubKey(key);
        return subKey is not null;
    }

    /// <inheritdoc />
    public bool ExistsValue(string keyName, string valueName)
    {
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException();
        }

        var (hive, key) = GetHiveAndKey(keyName);
        using var subKey = hive.OpenSubKey(key);
        // True only when the key opens and the value reads as non-null.
        return subKey is not null && subKey.GetValue(valueName) != null;
    }

    /// <inheritdoc />
    public void DeleteValue(string keyName, string valueName)
    {
        DeleteValueInternal(keyName, valueName, true);
    }

    /// <inheritdoc />
    public void DeleteValue(string keyName, string valueName, bool @throw)
    {
        DeleteValueInternal(keyName, valueName, @throw);
    }

    private void DeleteValueInternal(string keyName, string valueName, bool @throw)
    {
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException(); 
        }

        var (hive, key) = GetHiveAndKey(keyName);
        // Opened writable, because deleting a value needs write access.
        using var subKey = hive.OpenSubKey(key, true);

        if (subKey is null)
        {
            // A missing key throws whatever the flag is; the flag only decides whether a missing
            // value throws.
            throw new InvalidOperationException($"Value {valueName} in key {keyName} does not exist");
        }

        subKey.DeleteValue(valueName, @throw);
    }

    /// <inheritdoc />
    public IDisposable Watch(string keyName, ConfigurationWatchCallback callback)
    {
        return WatchInternal(keyName, null, callback);
    }

    /// <inheritdoc />
    public IDisposable Watch(string keyName, string valueName, ConfigurationWatchCallback callback)
    {
        return WatchInternal(keyName, valueName, callback);
    }

    private IDisposable WatchInternal(string keyName, string? valueName, ConfigurationWatchCallback callback)
    {
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException(); 
        }

        var (hive, keyPath) = GetHiveAndKey(keyName);
        // A null or empty value name selects RegistryKeyChangeEvent and the snapshot diffing,
        // otherwise RegistryValueChangeEvent.
        var keyOnlyWatcher = string.IsNullOrEmpty(valueName);

        // Held for the whole registration so two concurrent calls for the same pair cannot both
        // create a watcher.
        using var _ = _registeredKeyValueAccess.DisposableWait();

        // Same pair already watched: the new callback joins the existing watcher and gets its own
        // disposable.
        if (_registeredKeysAndValues.TryGetValue((keyName, valueName), out var ctx))
        {
            _callbacks[ctx].Add(callback);
            return CreateDisposable(ctx, callback, CreateEventHandler(ctx));
        }

        if (keyOnlyWatcher)
        {
            using var _2 = _watchedKeysAccess.DisposableWait();

            // The snapshot is filled before the watcher starts, so the first event is compared
            // with the state at registration; a missing key leaves it empty.
            _watchedKeys.TryAdd(keyName, new Dictionary<string, object?>());
                
            using var key = hive.OpenSubKey(keyPath);
            if (key is not null)
            {
                foreach (var v in key.GetValueNames())
                {
                    _watchedKeys[keyName][v] = key.GetValue(v);
                }
            }
        }

        // Quotes are escaped to fit WQL string literals, for example "Bob's" becomes "Bob\'s"; the
        // key path already carries doubled backslashes from GetHiveAndKey.
        var wqlKeyPath = keyPath.Replace("'", "\\'");
        var wqlValueName = valueName?.Replace("\\", "\\\\").Replace("'", "\\'");
        
        var watcher = new ManagementEventWatcher(new WqlEventQuery(
            $"SELECT * FROM {(keyOnlyWatcher ? "RegistryKeyChangeEvent" : "RegistryValueChangeEvent")} " +
            $"WHERE Hive='{hive.Name}' " +
            $"AND KeyPath='{wqlKeyPath}'" +
            $"{(keyOnlyWatcher ? "" : " AND ValueName='"+wqlValueName+"'")}"
        ));
        // The handle returned here identifies this registration everywhere else.
        var newContext = _watchers.Register(watcher);
        var handler = CreateEventHandler(newContext);

        // Subscribed before Start so no event arrives with no handler attached.
        watcher.EventArrived += handler;
        watcher.Start();

        // Cannot collide: the lookup above ran under the same semaphore.
        _registeredKeysAndValues.Add((keyName, valueName), newContext);

        _callbacks.TryAdd(newContext, new List<ConfigurationWatchCallback>());
        _callbacks[newContext].Add(callback);
            
        return CreateDisposable(newContext, callback, handler);

        // Local factory whose handlers capture the hive, paths and watch kind of this call.
        EventArrivedEventHandler CreateEventHandler(RegisteredObject ctx) => (s, e) =>
        {
            if (!OperatingSystem.IsWindows())
            {
                throw new NotImplementedException();
            }

            if (keyOnlyWatcher)
            {
                OnKeyWatch(ctx);
            }
            else 
            {
                List<ConfigurationWatchCallback> callbacks;
                // The list is copied under the semaphore and then invoked without holding it, so a
                // dispose during dispatch does not change the list being looped over; a removed
                // registration makes the event a no-op.
                using (_registeredKeyValueAccess.DisposableWait())
                {
                    if (!_callbacks.TryGetValue(ctx, out var list))
                    {
                        return;
                    }
                    callbacks = list.ToList();
                }

                foreach (var callback in callbacks)
                {
                    // The key is reopened for each callback; a missing key or value gives null.
                    using var key = hive.OpenSubKey(keyPath);
                    callback.Invoke(keyName, valueName, key?.GetValue(valueName));
                }
            }
        };

        [SupportedOSPlatform("windows")]
        void OnKeyWatch(RegisteredObject ctx)
        {
            if (!OperatingSystem.IsWindows())
            {
                throw new NotImplementedException();
            }

            // Same lock order as WatchInternal and the disposable.
            using var _ = _registeredKeyValueAccess.DisposableWait();
            using var _2 = _watchedKeysAccess.DisposableWait();

            using var key = hive.OpenSubKey(keyPath);
            
            // Key deleted: each callback gets null for name and value, then the whole registration
            // is removed, so later disposes of it find nothing and return.
            if(key is null)
            {
                _callbacks[ctx].ForEach(callback => callback.Invoke(keyName, null, null));
                
                _watchedKeys.Remove(keyName);

                // _registeredKeyValueAccess is held from the start of this method, taken before
                // _watchedKeysAccess as in WatchInternal and in the disposable.
                _callbacks.Remove(ctx);
                _registeredKeysAndValues.Remove((keyName, valueName));
                
                var watcher = _watchers.GetObject<ManagementEventWatcher>(ctx);
                StopWatcher(watcher, CreateEventHandler(ctx));
                
                _watchers.Revoke(ctx);
                
                return;
            }

            _watchedKeys.TryAdd(keyName, new Dictionary<string, object?>());

            // Values created or value updated
            var names = key.GetValueNames();
            var newValues = new Dictionary<string, object?>();
            
            // Names absent from the snapshot are reported as new.
            foreach (var n in names.Where(n => !_watchedKeys[keyName].ContainsKey(n)))
            {
                var v = key.GetValue(n);
                _callbacks[ctx].ForEach(callback => callback.Invoke(keyName, n, v));
                newValues[n] = v;
            }
            
            // Values deleted or value changed
            var delValues = new List<string>();
            // Changes are collected here because the snapshot cannot be changed while it is being
            // enumerated below.
            var chgValues = new Dictionary<string, object?>();
            
            foreach (var (n, v) in _watchedKeys[keyName])
            {
                if(!names.Contains(n))
                {
                    // Deleted
                    _callbacks[ctx].ForEach(callback => callback.Invoke(keyName, n, null));
                    delValues.Add(n);
                }
                else
                {
                    // Or Updated
                    var newValue = key.GetValue(n);
                    // Null-aware comparison: old 1 and new 2 counts as changed, null and null does
                    // not.
                    var changed =   newValue is null && v is not null ||
                                    newValue is not null && v is null ||
                                    newValue is not null && v is not null && !newValue.Equals(v);
                    if (changed)
                    {
                        _callbacks[ctx].ForEach(callback => callback.Invoke(keyName, n, newValue));
                        chgValues.Add(n, newValue);
                    }
                }
            }
            
            // The collected additions, deletions and changes are applied only after both loops
            // finish.
            var values = _watchedKeys[keyName];
            foreach (var (n, v) in newValues)
            {
                values[n] = v;
            }
            foreach (var n in delValues)
            {
                values.Remove(n);
            }
            foreach (var (n, v) in chgValues)
            {
                values[n] = v;
            }
        }
    }

    [SupportedOSPlatform("windows")]
    private IDisposable CreateDisposable(RegisteredObject context, ConfigurationWatchCallback cb, EventArrivedEventHandler handler)
    {
        // The registration handle is passed as state to the disposal action.
        return new Disposable(state =>
        {
            var ctx = (RegisteredObject)state!;

            using var _ = _registeredKeyValueAccess.DisposableWait();
                
            // Registration already removed, such as after the key was deleted, so a repeated
            // dispose does nothing.
            if (!_callbacks.ContainsKey(ctx))
            {
                return;
            }

            _callbacks[ctx].Remove(cb);

            // Other callbacks still use this watcher, so it keeps running.
            if (_callbacks[ctx].Count > 0)
            {
                return;
            }

            var watcher = _watchers.GetObject<ManagementEventWatcher>(ctx);
            StopWatcher(watcher, handler);
            _watchers.Revoke(ctx);

            // Reverse lookup of the (key, value) pair from the handle.
            var desc = _registeredKeysAndValues.FirstOrDefault(kvp => kvp.Value == ctx).Key;
            _registeredKeysAndValues.Remove((desc.Item1, desc.Item2));

            // Key-only registrations have no value name, so their snapshot is dropped too, taking
            // the second semaphore after the first.
            if (string.IsNullOrWhiteSpace(desc.Item2))
            {
                using var _2 = _watchedKeysAccess.DisposableWait();
                _watchedKeys.Remove(desc.Item1);
            }
        }, context);
    }

    [SupportedOSPlatform("windows")]
    private void StopWatcher(ManagementEventWatcher watcher, EventArrivedEventHandler handler)
    {
        // The finally clause disposes the watcher even if unsubscribing or Stop throws.
        try
        {
            watcher.EventArrived -= handler;
            watcher.Stop();
        }
        finally
        {
            watcher?.Dispose();
        }
    }

    /// <inheritdoc/>
    public object? GetValue(string keyName, string valueName, object? defaultValue) 
    {
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException();
        }
        // Takes the full path including hive name; returns null if the key is missing and
        // defaultValue if only the value is missing.
        return Registry.GetValue(keyName, valueName, defaultValue);
    }

    /// <inheritdoc/>
    public void SetValue(string keyName, string valueName, object value)
    {
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException();
        }

        // Registry.SetValue creates the key when it does not exist.
        Registry.SetValue(keyName, valueName, value);
    }
        
    /// <inheritdoc />
    public IEnumerable<string> GetValueNames(string keyName)
    {
        if (!OperatingSystem.IsWindows())
        {
            throw new NotImplementedException();
        }

        var (hive, key) = GetHiveAndKey(keyName);
        using var subKey = hive.OpenSubKey(key);

        if (subKey is null)
        {
            // A missing key gives an empty sequence rather than an exception.
            return [];
        }

        return subKey.GetValueNames();
    }
        
    [SupportedOSPlatform("windows")]
    private static (RegistryKey, string) GetHiveAndKey(string key)
    {
        var s = key.Split(@"\");
        // Colons are stripped so "HKCU:" is accepted like "HKCU"; any other first segment throws
        // ArgumentException.
        var hive = s.FirstOrDefault()?.Replace(":", "") switch
        {
            "HKLM" or "HKEY_LOCAL_MACHINE" => Registry.LocalMachine,
            "HKCU" or "HKEY_CURRENT_USER" => Registry.CurrentUser,
            "HKCR" or "HKEY_CLASSES_ROOT" => Registry.ClassesRoot,
            "HKU" or "HKEY_USERS" => Registry.Users,
            "PerformanceData" => Registry.PerformanceData,
            "CurrentConfig" => Registry.CurrentConfig,
            _ => throw new ArgumentException(key + " does not refer to a known hive")
        };

        // Example: "HKCU:\Software\X" gives Registry.CurrentUser and "Software\\X"; a path naming
        // only a hive gives an empty subkey path.
        return (hive, string.Join(@"\\", s[1..]));
    }
}
