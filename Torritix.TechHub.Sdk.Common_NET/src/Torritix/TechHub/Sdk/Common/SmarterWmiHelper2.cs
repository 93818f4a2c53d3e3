using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.Versioning;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Sdk.Common
{

    [SupportedOSPlatform("windows")]
    public abstract class IManagementObjectHelper : IDisposable
    {
        public abstract object? this[string key] { get; }
        public virtual T GetValueOrDefault<T>(string key, T defaultValue = default)
        {
            try
            {
                // Any failure, including a missing property, a null value or a failed conversion,
                // returns defaultValue instead of throwing.
                return this[key].ChangeType<T>();
            }
            catch
            {
                return defaultValue;
            }
        }

        public abstract void Dispose();
    }

    [SupportedOSPlatform("Windows")]
    public class ManagementObjectHelper : IManagementObjectHelper
    {
        private readonly ManagementBaseObject? _managementObject;

        public override object? this[string key] => _managementObject?[key];

        public override void Dispose()
        {
            // Disposing the wrapper also disposes the underlying object it wraps.
            _managementObject?.Dispose();
        }
        public ManagementObjectHelper(ManagementBaseObject obj)
        {
            _managementObject = obj;
        }
    }



    [SupportedOSPlatform("Windows")]
    public class ManagementObjectCollectionHelper :
        ICollection, IEnumerable<IManagementObjectHelper>, IDisposable
    {
        private readonly ManagementObjectCollection? _collection;
        private readonly IManagementObjectHelper[] _array;
        internal ManagementObjectCollectionHelper(ManagementObjectCollection? collection)
        {
            // Items are copied into the array eagerly, so enumeration walks this snapshot and does
            // not touch the live collection.
            _array = collection?.OfType<ManagementBaseObject>()?.Select(i => new ManagementObjectHelper(i))?.ToArray() ?? Array.Empty<ManagementObjectHelper>();
            _collection = collection;
        }

        public ManagementObjectCollectionHelper(IEnumerable<IManagementObjectHelper> collection)
        {
            // No underlying collection is kept here, so Dispose has nothing to release.
            _array = collection.ToArray();
        }

        public ManagementObjectCollectionHelper()
        {
            _array = Array.Empty<IManagementObjectHelper>();
        }

        public int Count => _array.Length;
        public bool IsSynchronized => false;

        /// <summary>
        /// The internal array serves as the sync root, since the collection reports itself as not
        /// synchronized.
        /// </summary>
        public object SyncRoot => _array;

        public void CopyTo(Array array, int index)
        {
            _array.CopyTo(array, index);
        }

        public void Dispose()
        {
            // Only the collection given to the internal constructor is disposed; the wrapped item
            // helpers are not disposed one by one.
            _collection?.Dispose();
        }

        public IEnumerator<IManagementObjectHelper> GetEnumerator()
        {
            return ((IEnumerable<IManagementObjectHelper>)_array).GetEnumerator();
        }

        private IEnumerator _GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _GetEnumerator();
        }
    }

    [SupportedOSPlatform("Windows")]
    public sealed class SmarterWmiHelper2
    {
        /// <summary>
        /// One static implementation, and through it one scope cache, is shared by every instance
        /// of this class.
        /// </summary>
        private static IWmiHelperImplement _implement = new WmiHelperImplement();
        private object _instance;

        public SmarterWmiHelper2(string className)
            : this(".", "ROOT\\CIMV2", className)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="SmarterWmiHelper2"/> that looks into the local machine classes within
        /// the given <paramref name="nameSpace"/>.
        /// </summary>
        /// <param name="nameSpace">The WMI name space within which <paramref name="className"/> exists</param>
        /// <param name="className">THe WMI class name</param>
        public SmarterWmiHelper2(string nameSpace, string className)
            : this(".", nameSpace, className)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="SmarterWmiHelper2"/> that looks into the remote machine classes within
        /// the given <paramref name="nameSpace"/>. In case the <paramref name="computerName"/> identifies the local machine,
        /// the results will be based off the local machine data.
        /// </summary>
        /// <param name="computerName">This is the name of the machine the WMI needs to run on</param>
        /// <param name="nameSpace">The WMI name space within which <paramref name="className"/> exists</param>
        /// <param name="className">THe WMI class name</param>
        public SmarterWmiHelper2(string computerName, string nameSpace, string className)
        {
            // The handle returned here has no meaning of its own and must be passed back to the
            // same implementation's GetCollection.
            _instance = _implement.Initialization(computerName, nameSpace, className);
        }

        public ManagementObjectCollectionHelper GetManagementObjectCollection()
        {
            return _implement.GetCollection(_instance);
        }

        /// <summary>
        /// Runs a query against the WMI and returns the result as an enumerable
        /// </summary>
        /// <returns>Returns an enumerable containing the results from the WMI query</returns>
        public DisposableEnumerable<IManagementObjectHelper> Get()
        {
            var results = GetManagementObjectCollection();
            // The collection is enumerated through its own snapshot, and every element already
            // implements IManagementObjectHelper.
            return new(results?.OfType<IManagementObjectHelper>());
        }

        public interface IWmiHelperImplement
        {
            object Initialization(string computerName, string nameSpace, string className);
            ManagementObjectCollectionHelper GetCollection(object instance);
        }

        private class WmiHelperImplement : IWmiHelperImplement
        {
            /// <summary>
            /// The dictionary of <see cref="ManagementScope"/> instances created against distinct name space 
            /// </summary>
            private readonly Dictionary<string, ManagementScope> ManagementScopes = new();

            /// <summary>
            /// Get the <see cref="ManagementScope"/> identified by the given <paramref name="computerName"/> and 
            /// <paramref name="nameSpace"/> which represents a distinct WMI context.
            /// </summary>
            /// <param name="computerName"></param>
            /// <param name="nameSpace"></param>
            /// <returns></returns>
            /// <exception cref="Exception"></exception>
            private ManagementScope GetManagementScope(string? computerName, string nameSpace)
            {
                // Names are normalised the same way as in SmarterWmiHelper, but this cache belongs
                // to the implementation instance and is separate from that static one.
                computerName = computerName == null ? "." : computerName.Trim().ToUpperInvariant();
                nameSpace = (nameSpace ?? throw new Exception()).Trim().ToUpperInvariant();
                var key = @$"\\{computerName}\{nameSpace}";
                lock (ManagementScopes)
                {
                    // https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/connecting-with-wmi-on-a-local-computer
                    if (ManagementScopes.TryGetValue(key, out var result))
                    {
                        return result;
                    }
                    var opts = new ConnectionOptions
                    {
                        Authentication = AuthenticationLevel.PacketPrivacy,
                        Impersonation = ImpersonationLevel.Impersonate
                    };
                    result = new ManagementScope(key, opts);
                    result.Options.Timeout = TimeSpan.FromSeconds(8);
                    // Connect runs before the scope is stored, so a scope whose connection failed
                    // is never cached.
                    result.Connect();
                    ManagementScopes[key] = result;
                    return result;
                }
            }

            public object Initialization(string? computerName, string? nameSpace, string className)
            {
                return new ManagementObjectSearcher(
                   GetManagementScope(computerName!, nameSpace!),
                   new ObjectQuery("SELECT * FROM " + className)
                );
            }

            public ManagementObjectCollectionHelper GetCollection(object instance)
            {
                // The lock is taken on the searcher handle itself, so queries through the same
                // handle never run at the same time.
                lock (instance)
                {
                    // A handle that is not a ManagementObjectSearcher gives a null collection,
                    // which the helper turns into an empty wrapper.
                    return new ManagementObjectCollectionHelper((instance as ManagementObjectSearcher)?.Get());
                }
            }
        }

    }
}
