using System.Runtime.Versioning;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Platform
{
    /// <summary>
    /// Hands out WMI explorers for the local machine, already queried for the given class.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class WmiAccessor : IWmiAccessor
    {
        private readonly ILogger _Log;

        public WmiAccessor(ILogger log)
        {
            _Log = log;
        }

        public IWmiExplorer GetLocalMachineWmiExplorer(string wmiNamespace, string wmiClassName)
        {
            // A failed query leaves the explorer with no objects rather than throwing.
            WmiExplorer wmiExplorer = new WmiExplorer(_Log);
            wmiExplorer.ConnectAndQueryObjects(wmiNamespace, wmiClassName);
            return wmiExplorer;
        }
    }
}
