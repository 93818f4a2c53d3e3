using System.Management;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// All instances of a WMI class on a machine, and the reading of their properties.
    /// </summary>
    public sealed class WmiHelper : IDisposable
    {
        private readonly ManagementObjectSearcher _searcher;

        private readonly string _computerName;

        public WmiHelper(string wmiNamespace, string className, string computerName = ".")
        {
            _computerName = computerName;
            try
            {
                var scope = new ManagementScope($@"\\{computerName}\{wmiNamespace}");
                _searcher = new ManagementObjectSearcher(scope, new ObjectQuery($"SELECT * FROM {className}"));
                Collection = _searcher.Get();
            }
            catch (Exception e) when (e is ManagementException || e is UnauthorizedAccessException || e is PlatformNotSupportedException || e is System.Runtime.InteropServices.COMException)
            {
                Collection = null;
            }
        }

        /// <summary>
        /// The instances, or null when the query failed.
        /// </summary>
        public ManagementObjectCollection Collection { get; private set; }

        /// <summary>
        /// Queries the instances of a class, which may carry a WHERE clause, in a namespace of the same machine; the
        /// Collection then holds them, or null when the query failed. Returns how many there are.
        /// </summary>
        public int ConnectAndQueryObjects(string wmiNamespace, string className, bool throwExceptions = false)
        {
            Collection?.Dispose();
            try
            {
                using var searcher = new ManagementObjectSearcher(new ManagementScope($@"\\{_computerName}\{wmiNamespace}"), new ObjectQuery($"SELECT * FROM {className}"));
                Collection = searcher.Get();
            }
            catch (Exception e) when (!throwExceptions && (e is ManagementException || e is UnauthorizedAccessException || e is PlatformNotSupportedException || e is System.Runtime.InteropServices.COMException))
            {
                Collection = null;
            }

            return Collection?.Count ?? 0;
        }

        public static string GetProp(ManagementBaseObject managementObject, string name) => managementObject?[name]?.ToString();

        /// <summary>
        /// A property in the CIM date and time format, as a local time; DateTime.MinValue when it is unset.
        /// </summary>
        public static DateTime GetDateTime(ManagementBaseObject managementObject, string name)
        {
            var value = GetProp(managementObject, name);
            return string.IsNullOrEmpty(value) ? DateTime.MinValue : ManagementDateTimeConverter.ToDateTime(value);
        }

        public void Dispose()
        {
            Collection?.Dispose();
            _searcher?.Dispose();
        }
    }
}
