using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.Versioning;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Platform
{
    /// <summary>
    /// Queries the instances of one WMI class on a machine and reads their properties and method
    /// results. The objects of the last query are kept until the next query or Dispose.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal sealed class WmiExplorer : IWmiExplorer
    {
        private readonly ILogger _Log;
        private List<ManagementBaseObject> _Collection = new List<ManagementBaseObject>();
        private bool _disposed;

        public WmiExplorer(ILogger log, string computerName = ".")
        {
            _Log = log;
            ComputerName = computerName;
        }

        public string WmiNamespace { get; private set; }

        public string ComputerName { get; }

        public TimeSpan ConnectTimeSpan { get; set; } = TimeSpan.FromSeconds(30);

        public IEnumerable<ManagementBaseObject> Collection => _Collection;

        public string ClassName { get; private set; }

        public int ObjectCount => _Collection.Count;

        public int ConnectAndQueryObjects(string wmiNamespace, string className, bool throwExceptions = false)
        {
            WmiNamespace = wmiNamespace;
            ClassName = className;
            ReleaseCollection();

            try
            {
                // className may carry a WHERE clause after the class name.
                using (var searcher = new ManagementObjectSearcher(Connect(wmiNamespace), new ObjectQuery("SELECT * FROM " + className)))
                using (ManagementObjectCollection results = searcher.Get())
                {
                    _Collection = results.Cast<ManagementBaseObject>().ToList();
                }
            }
            catch (Exception ex)
            {
                _Log?.LogException($"WMI query of {className} in {wmiNamespace} failed", ex);
                if (throwExceptions)
                {
                    throw;
                }
            }

            return _Collection.Count;
        }

        public ManagementBaseObject CallMethod(ManagementObject managementObject, string methodName)
        {
            if (managementObject == null) throw new ArgumentNullException(nameof(managementObject));
            return managementObject.InvokeMethod(methodName, null, null);
        }

        /// <summary>
        /// Calls a method whose boolean result is the out parameter of the method's own name, as
        /// Win32_Tpm's IsEnabled, IsActivated, IsOwned and IsReady return theirs. A failed call or a
        /// missing result reads as false.
        /// </summary>
        public bool CallBooleanMethod(ManagementObject managementObject, string methodName)
        {
            try
            {
                using (ManagementBaseObject result = CallMethod(managementObject, methodName))
                {
                    return GetBool(result, methodName);
                }
            }
            catch (Exception ex)
            {
                _Log?.LogException($"WMI method {methodName} failed", ex);
                return false;
            }
        }

        public bool ContainsKey(ManagementBaseObject managementObject, string propertyName)
        {
            return managementObject != null
                && managementObject.Properties.Cast<PropertyData>().Any(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
        }

        public bool GetBool(ManagementBaseObject managementObject, string propertyName)
        {
            object value = GetValue(managementObject, propertyName);
            return value != null && Convert.ToBoolean(value);
        }

        public DateTime GetDateTime(ManagementBaseObject managementObject, string propertyName)
        {
            // WMI dates are DMTF strings.
            string value = GetProp(managementObject, propertyName);
            return string.IsNullOrEmpty(value) ? DateTime.MinValue : ManagementDateTimeConverter.ToDateTime(value);
        }

        public string GetProp(string wmiNamespace, string className, string propertyName)
        {
            using (var explorer = new WmiExplorer(_Log, ComputerName) { ConnectTimeSpan = ConnectTimeSpan })
            {
                explorer.ConnectAndQueryObjects(wmiNamespace, className);
                ManagementBaseObject first = explorer.Collection.FirstOrDefault();
                return first == null ? null : explorer.GetProp(first, propertyName);
            }
        }

        public string GetProp(ManagementBaseObject managementObject, string propertyName)
        {
            return GetValue(managementObject, propertyName)?.ToString();
        }

        public ushort GetUInt16(ManagementBaseObject managementObject, string propertyName, ushort errorValue = 0)
        {
            object value = GetValue(managementObject, propertyName);
            return value == null ? errorValue : Convert.ToUInt16(value);
        }

        public uint GetUInt32(ManagementBaseObject managementObject, string propertyName, uint errorValue = 0)
        {
            object value = GetValue(managementObject, propertyName);
            return value == null ? errorValue : Convert.ToUInt32(value);
        }

        public ulong GetUInt64(ManagementBaseObject managementObject, string propertyName, ulong errorValue = 0)
        {
            object value = GetValue(managementObject, propertyName);
            return value == null ? errorValue : Convert.ToUInt64(value);
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                ReleaseCollection();
                _disposed = true;
            }
        }

        private ManagementScope Connect(string wmiNamespace)
        {
            var scope = new ManagementScope($@"\\{ComputerName}\{wmiNamespace}", new ConnectionOptions { Timeout = ConnectTimeSpan });
            scope.Connect();
            return scope;
        }

        /// <summary>
        /// The value of a property, or null when the object lacks it or it is not set.
        /// </summary>
        private object GetValue(ManagementBaseObject managementObject, string propertyName)
        {
            if (!ContainsKey(managementObject, propertyName))
            {
                return null;
            }

            return managementObject[propertyName];
        }

        private void ReleaseCollection()
        {
            foreach (ManagementBaseObject item in _Collection)
            {
                item.Dispose();
            }

            _Collection = new List<ManagementBaseObject>();
        }
    }
}
