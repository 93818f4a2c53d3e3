using Torritix.Client.Framework.Common;
using NGA.Manager.Interfaces;

namespace NGA.TelemetryConsentPlugin
{
    /// <summary>
    /// Collection of services, some exposed as lambdas, to allow mocking
    /// </summary>
    internal interface ITelemetryConsentPluginParams
    {
        /// <summary>
        /// Logging service
        /// </summary>
        ILog Log { get; }

        /// <summary>
        /// Lambda expression to obtain an <see cref="IPreference" /> instance
        /// </summary>
        Func<IPreference> GetPreferencePluginFunc { get; }

        /// <summary>
        /// Lambda expression to obtain the SID for a session id
        /// </summary>
        Func<uint, string> GetSidForSessionIdFunc { get; }

        /// <summary>
        /// Helper service to retrieve and update telemetry consent values in the registry
        /// </summary>
        ITelemetryConsentPluginRegistryHelper RegistryHelper { get; }

        /// <summary>
        /// A wrapper class to <see cref="System.IO.FileSystemWatcher"/>.
        /// </summary>
        IFileSystemWatcherWrapper FileSystemWatcherWrapper { get; }

        /// <summary>
        /// Used to wrap <see cref="System.IO"/> and its properties and methods
        /// </summary>
        IFilesystem FileSystem { get; }
    }
}
