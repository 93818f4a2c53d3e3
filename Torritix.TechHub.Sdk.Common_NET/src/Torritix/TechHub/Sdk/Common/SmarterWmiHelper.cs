using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.Versioning;

namespace Torritix.TechHub.Sdk.Common
{
    /// <summary>
    /// The manager for number of <see cref="ManagementScope"/> instances, each of which is expected to be unique by the 
    /// namespace of the WMI scope. This would allow for an attempt to cache a <see cref="ManagementScope"/> and prepare
    /// to reuse it to fetch the 
    /// </summary>
    [SupportedOSPlatform("windows")]
    public sealed class SmarterWmiHelper
    {
        /// <summary>
        /// Creates a new instance of <see cref="ManagementScope"/> that looks into the local machine classes within
        /// the given <paramref name="nameSpace"/>.
        /// </summary>
        /// <param name="className"></param>
        public SmarterWmiHelper(string className)
            : this("ROOT\\CIMV2", className)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ManagementScope"/> that looks into the local machine classes within
        /// the given <paramref name="nameSpace"/>.
        /// </summary>
        /// <param name="nameSpace">The WMI name space within which <paramref name="className"/> exists</param>
        /// <param name="className">THe WMI class name</param>
        public SmarterWmiHelper(string nameSpace, string className)
            : this(".", nameSpace, className)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ManagementScope"/> that looks into the remote machine classes within
        /// the given <paramref name="nameSpace"/>. In case the <paramref name="computerName"/> identifies the local machine,
        /// the results will be based off the local machine data.
        /// </summary>
        /// <param name="computerName">This is the name of the machine the WMI needs to run on</param>
        /// <param name="nameSpace">The WMI name space within which <paramref name="className"/> exists</param>
        /// <param name="className">THe WMI class name</param>
        public SmarterWmiHelper(string computerName, string nameSpace, string className)
        {
            // The scope is connected, or fetched from the shared cache, before the searcher is
            // built, so a connection failure surfaces here in the constructor rather than on the
            // first query.
            _searcher = new ManagementObjectSearcher(
                GetManagementScope(computerName, nameSpace),
                new ObjectQuery("SELECT * FROM " + className)
            );
        }


        /// <summary>
        /// The dictionary of <see cref="ManagementScope"/> instances created against distinct name space 
        /// </summary>
        private static readonly Dictionary<string, ManagementScope> ManagementScopes = new();

        /// <summary>
        /// The <see cref="ManagementObjectSearcher"/> that can run queries against the WMI name space associated with this
        /// instance of <see cref="SmarterWmiHelper"/>
        /// </summary>
        private readonly ManagementObjectSearcher _searcher;

        private ManagementObjectCollection? GetManagementObjectCollection()
        {
            // Calls on one instance are serialised on its own searcher, while separate instances
            // can query at the same time.
            lock (_searcher)
            {
                return _searcher.Get();
            }
        }

        /// <summary>
        /// Runs a query against the WMI and returns the result as an enumerable
        /// </summary>
        /// <returns>Returns an enumerable containing the results from the WMI query</returns>
        public DisposableEnumerable<ManagementObject> Get()
        {
            var results = GetManagementObjectCollection();
            // A null collection is passed through as a null sequence, and only items that are
            // ManagementObject are kept.
            return new(results?.OfType<ManagementObject>());
        }

        /// <summary>
        /// Get the <see cref="ManagementScope"/> identified by the given <paramref name="computerName"/> and 
        /// <paramref name="nameSpace"/> which represents a distinct WMI context.
        /// </summary>
        /// <param name="computerName"></param>
        /// <param name="nameSpace"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private static ManagementScope GetManagementScope(string computerName, string nameSpace)
        {
            // Names are trimmed and upper-cased so that "root\cimv2" and " ROOT\CIMV2 " share one
            // cached scope; a null computer name means the local machine.
            computerName = computerName == null ? "." : computerName.Trim().ToUpperInvariant();
            nameSpace = (nameSpace ?? throw new Exception()).Trim().ToUpperInvariant();
            var key = @$"\\{computerName}\{nameSpace}";
            // The cache is static and shared by every instance, so all lookups and inserts take
            // the same lock.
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
                // The 8-second timeout is set before Connect so that it applies to the connection
                // attempt as well.
                result.Options.Timeout = TimeSpan.FromSeconds(8);
                result.Connect();
                // The scope is cached only after Connect succeeds, so a failed connection is
                // retried on the next call instead of being reused.
                ManagementScopes[key] = result;
                return result;
            }
        }
    }
}
