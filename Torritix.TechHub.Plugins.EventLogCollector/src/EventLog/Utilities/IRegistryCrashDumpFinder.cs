using Torritix.TechHub.Plugins;
using Microsoft.Win32;
using System.Linq;

namespace Torritix.TechHub.Plugins.EventLog.Utilities
{
    /// <summary>
    /// Keeps registry access behind an interface, so crash dump path lookup can be replaced without
    /// touching the registry.
    /// </summary>
    public interface IRegistryCrashDumpFinder
    { 
            /// <summary>
            /// Gets the crash dump path from the registry.
            /// </summary>
            /// <returns>The path of the crash dump from the registry.</returns>
            string GetCrashDumpPath();
    }
}
