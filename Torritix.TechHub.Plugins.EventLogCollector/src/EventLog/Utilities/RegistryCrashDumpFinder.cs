using System.Linq;
using Torritix.Client.Framework.Common;

namespace Torritix.TechHub.Plugins.EventLog.Utilities
{
    /// <summary>
    /// Finds crah dump path from registry.
    /// </summary>
    internal class RegistryCrashDumpFinder : IRegistryCrashDumpFinder
    {
        private const string RegistryPath = @"HKLM\SYSTEM\CurrentControlSet\Control\CrashControl";

        /// <summary>
        /// Gets the crash dump path.
        /// </summary>
        /// <returns>The crash dump path, or null if nothing found.</returns>
        public string GetCrashDumpPath()
        {
            using var key = RegistryHelper.OpenRegistryKeyFromFullName(RegistryPath);
            if (key != null)
            {
                var dump = key.GetValue("DumpFile");
                if (dump != null)
                {
                    return dump as string;
                }
            }

            return null;
        }
    }
}
