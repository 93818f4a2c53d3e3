/*
 * Runs a WMI query by namespace and class and returns a disposable set of ManagementObjects.
 * CleanupQuery takes such objects back for cleanup.
 */
using Torritix.TechHub.Sdk.Common;
using System.Collections.Generic;
using System.Management;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IOsApiCaller
    {
        DisposableEnumerable<ManagementObject> MakeOsWmiQuery(string wmiNamespace, string className);

        void CleanupQuery(IEnumerable<ManagementObject> objects);
    }
}
