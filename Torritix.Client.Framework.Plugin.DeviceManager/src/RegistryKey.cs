/*
 * Wraps Microsoft.Win32.RegistryKey behind IRegistryKey and uses a one-shot life cycle. An
 * instance starts unbound, and Open or Create binds it once, through OpenHive, to a hive base key
 * and then optionally to a subkey. OpenSubKey, CreateSubKey and EnumSubKeys return new,
 * already-bound wrappers that the caller must dispose. Every other member except ToString first
 * passes CheckInitialized, which rejects disposed or unbound instances. RegistryKeyFactory creates
 * and binds instances and deletes subkeys, and value read or write failures surface as
 * RegistryValueTypeException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.AccessControl;
using Microsoft.Win32;

namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    public sealed class RegistryKey : IRegistryKey
    {
        /// <summary>
        /// This field holds the hive base key, a subkey or null, and CheckInitialized treats null
        /// as unbound.
        /// </summary>
        private Microsoft.Win32.RegistryKey _key;
        /// <summary>
        /// Once set, this flag stops any further use, because OpenHive and CheckInitialized both
        /// throw when it is true.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// This flag is only read by ToString, and the other checks look at _key instead.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Creates a RegistryKey object but doesn't connect to anywhere
        /// </summary>
        public RegistryKey()
        {
        }

        /// <summary>
        /// INTERNAL use only
        /// Creates a RegistryKey object from an existing OpenSubKey or CreateSubKey instance
        /// </summary>
        public RegistryKey(Microsoft.Win32.RegistryKey key, string subKeyName)
        {
            // The wrapper takes over the passed key, so disposing this wrapper closes that key.
            _key = key;
            initialized = true;
        }

        /// <summary>
        /// Closes the key on destruction
        /// </summary>
        ~RegistryKey()
        {
            // Goes through Close, and so through Dispose(true), which means the finalizer also
            // closes the underlying key.
            Close();
        }

        /// <summary>
        /// Open an existing registry key using the specified hive and view
        /// </summary>
        /// <param name="hive">required root hive to open</param>
        /// <param name="subKey">required subkey that will be opened</param>
        /// <param name="view">optional alternate view, defaults to Registry64</param>
        public void Open(RegistryHive hive, string subKey = null, RegistryView view = RegistryView.Registry64)
        {
            // OpenHive sets _key to the base key. When subKey is null, the instance stays bound to
            // the hive root itself.
            var hklm = OpenHive(hive, view);

            if (subKey != null)
            {
                try
                {
                    // Opens the subkey with write access. The base key held in _key is replaced by
                    // the subkey handle.
                    _key = _key.OpenSubKey(subKey, writable: true);

                    if (_key == null)
                    {
                        throw new KeyNotFoundException($"OpenSubKey {subKey} failed");
                    }

                    initialized = true;
                }
                finally
                {
                    // The returned hive is non-null only for PerformanceData, so the base key is
                    // disposed here only in that case.
                    hklm?.Dispose();
                }
            }
        }

        public void Create(RegistryHive hive, string subKey, RegistrySecurity accessControl = null, RegistryView view = RegistryView.Registry64)
        {
            var hklm = OpenHive(hive, view);

            try
            {
                // Opens the subkey, or creates it when missing, with read/write access to the
                // whole subtree, and applies the ACL only when one is supplied.
                _key = accessControl == null ?
                    _key.CreateSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree) :
                    _key.CreateSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, accessControl);

                if (_key == null)
                {
                    throw new InvalidOperationException($"CreateSubKey {subKey} failed");
                }

                initialized = true;
            }
            finally
            {
                hklm?.Dispose();
            }
        }

        public IRegistryKey OpenSubKey(string subKey)
        {
            CheckInitialized();

            // A missing subkey raises KeyNotFoundException instead of returning null, so callers
            // never get back an unbound wrapper.
            var result = _key.OpenSubKey(subKey, writable: true) ??
                throw new KeyNotFoundException($"OpenSubKey {subKey} failed");

            return new RegistryKey(result, subKey);
        }

        public IRegistryKey CreateSubKey(string subKey, RegistrySecurity accessControl = null)
        {
            CheckInitialized();
            var result = accessControl == null ?
                _key.CreateSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree) :
                _key.CreateSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, accessControl);

            if (result == null)
            {
                throw new InvalidOperationException($"CreateSubKey {subKey} failed");
            }

            return new RegistryKey(result, subKey);
        }

        public void Close()
        {
            Dispose();
        }

        public T QueryValue<T>(string valueName, T defaultValue = default)
        {
            CheckInitialized();

            // When the value is missing, GetValue returns defaultValue, which then goes through
            // the same conversion.
            var rawValue = _key.GetValue(valueName, defaultValue);

            try
            {
                // Converts with the invariant culture. For example, a DWord stored as -1 and
                // queried as uint makes ChangeType overflow, and that error is wrapped in
                // RegistryValueTypeException.
                return (T)Convert.ChangeType(rawValue, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new RegistryValueTypeException($"QueryValue {valueName} failed", ex);
            }
        }

        public void SetValue<T>(string valueName, T value)
        {
            CheckInitialized();
            try
            {
                // Determine the RegistryValueKind to use based on T
                if (typeof(T) == typeof(uint) || typeof(T) == typeof(int) || typeof(T) == typeof(bool))
                {
                    // Use DWord for 32-bit integers (uint, int, bool)
                    _key.SetValue(valueName, value is uint u ? unchecked((int)u) : value, RegistryValueKind.DWord);
                }
                else if (typeof(T) == typeof(ulong) || typeof(T) == typeof(long))
                {
                    // Use QWord for 64-bit integers (ulong, long)
                    _key.SetValue(valueName, value is ulong ul ? unchecked((long)ul) : value, RegistryValueKind.QWord);
                }
                else
                {
                    // Default to Unknown for other types, letting the runtime decide
                    _key.SetValue(valueName, value);
                }
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException from SetValue is wrapped. Other exceptions pass through
                // unchanged.
                throw new RegistryValueTypeException($"SetValue {valueName} failed", e);
            }
        }

        /// <summary>
        /// The list is built eagerly, so a read failure on any one value aborts the whole
        /// enumeration with RegistryValueTypeException.
        /// </summary>
        public IEnumerable<Tuple<string, object>> EnumValues()
        {
            CheckInitialized();
            var valueNames = _key.GetValueNames();

            var results = new List<Tuple<string, object>>();

            foreach (var valueName in valueNames)
            {
                try
                {
                    var value = _key.GetValue(valueName);
                    results.Add(new Tuple<string, object>(valueName, value));
                }
                catch (Exception exception)
                {
                    throw new RegistryValueTypeException($"GetValue {valueName} failed", exception);
                }
            }

            return results;
        }

        public IEnumerable<IRegistryKey> EnumSubKeys()
        {
            CheckInitialized();
            var subKeys = _key.GetSubKeyNames();

            var results = new List<RegistryKey>();

            foreach (var subKeyName in subKeys)
            {
                try
                {
                    // CreateSubKey opens each listed child with read/write subtree permission, and
                    // creates it if it is missing by the time it is reached.
                    var result = _key.CreateSubKey(subKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    results.Add(new RegistryKey(result, subKeyName));
                }
                catch (Exception)
                {
                    // The wrappers built so far are disposed before rethrowing, so a partial
                    // failure leaves no child handles open.
                    foreach(var res in results) { res?.Dispose(); }

                    throw;
                }
            }

            return results;
        }

        public override string ToString()
        {
            // Reports one of three states: the key path when bound, "{disposed}" after disposal,
            // or "{uninitialized}" before binding.
            return initialized ? (!disposedValue ? _key.Name : "{disposed}") : "{uninitialized}";
        }

        private Microsoft.Win32.RegistryKey OpenHive(RegistryHive hive, RegistryView view)
        {
            if (disposedValue)
            {
                throw new InvalidOperationException("RegistryKey cannot be reused");
            }

            // This check makes each instance bind only once. Calling Open or Create a second time
            // throws.
            if (_key != null)
            {
                throw new InvalidOperationException("RegistryKey already initialized");
            }

            _key = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, view);

            initialized = true;

            // Only the PerformanceData base key is returned to the caller for disposal after the
            // subkey step. For any other hive the caller gets null.
            return hive == RegistryHive.PerformanceData ? _key : null;
        }

        private void CheckInitialized()
        {
            if (disposedValue)
            {
                throw new InvalidOperationException("RegistryKey cannot be reused");
            }

            // This checks _key rather than the initialized flag, so an instance is usable exactly
            // when it holds a handle.
            if (_key == null)
            {
                throw new InvalidOperationException("RegistryKey not initialized");
            }
        }

        private void Dispose(bool disposing)
        {
            // Because of the disposedValue guard, repeated Dispose or Close calls do nothing after
            // the first one.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _key?.Close();
                    _key?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Full cleanup has already run at this point, so the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }
    }



    public class RegistryKeyFactory : IRegistryKeyFactory
    {
        public IRegistryKey OpenKey(RegistryHive hive, string subKey = null, RegistryView view = RegistryView.Registry64)
        {
            var key = new RegistryKey();

            key.Open(hive, subKey, view);

            return key;
        }

        public IRegistryKey OpenKey(string subKey = null, RegistryView view = RegistryView.Registry64)
        {
            // The overload without a hive always targets HKEY_LOCAL_MACHINE.
            return OpenKey(RegistryHive.LocalMachine, subKey, view);
        }

        public IRegistryKey CreateKey(RegistryHive hive, string subKey, RegistrySecurity accessControl = null, RegistryView view = RegistryView.Registry64)
        {
            var key = new RegistryKey();

            key.Create(hive, subKey, accessControl, view);

            return key;
        }

        /// <summary>
        /// Opens a temporary base key just to delete the subkey and disposes it even if the delete
        /// throws. DeleteSubKey refuses keys that still have child subkeys and throws when the
        /// subkey does not exist.
        /// </summary>
        public void DeleteKey(RegistryHive hive, string subKey, RegistryView view = RegistryView.Registry64)
        {
            var hklm = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, view);

            try
            {
                hklm.DeleteSubKey(subKey);
            }
            finally
            {
                hklm.Dispose();
            }
        }
    }

    // Exception to be thrown for RegistryKey failures
    [Serializable]
    public class RegistryValueTypeException : Exception
    {
        public RegistryValueTypeException() : base("Registry value type is incorrect") { }
        public RegistryValueTypeException(Exception ex) : base("Registry value type is incorrect", ex) { }
        public RegistryValueTypeException(string msg) : base($"Registry value type is incorrect: {msg}") { }
        public RegistryValueTypeException(string msg, Exception ex) : base($"Registry value type is incorrect: {msg}", ex)
        { }
    }
}
