using System.Collections.Generic;
using System.Management;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// OS API access: reads every instance of a WMI class in the given namespace.
    /// </summary>
    public class OsApiCaller : IOsApiCaller
    {
        /// <summary>
        /// The caller disposes the result, which releases the WMI objects it holds.
        /// </summary>
        public DisposableEnumerable<ManagementObject> MakeOsWmiQuery(string wmiNamespace, string className)
        {
            return new SmarterWmiHelper(wmiNamespace, className).Get();
        }

        /// <summary>
        /// Releases WMI objects that were not obtained through a disposable wrapper.
        /// </summary>
        public void CleanupQuery(IEnumerable<ManagementObject> objects)
        {
            if (objects == null)
            {
                return;
            }

            foreach (var managementObject in objects)
            {
                managementObject?.Dispose();
            }
        }
    }
}
