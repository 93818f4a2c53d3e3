/*
 * Supplies the Bradaza and DMF server URLs from the IBradazaServerConfig plugin, which is looked
 * up lazily and cached in a static field. GetServerUri's tuple gives the Bradaza server as Item1
 * and the DMF server as Item2. When no plugin is found, each getter returns a fixed default URL.
 */
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Transmission.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.TechHub.Plugins.Helper;

#pragma warning disable CS1591, CS0169
[ExcludeFromCodeCoverage(Justification = "Not Testable")]
[SuppressMessage("Major Code Smell", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "Reviewed")]
internal static class ServerConfigHelper
{
    private static readonly object _dmLock = new object();
    private static IBradazaServerConfig _bradazaServerConfig;

    public static string GetDMFServerURL()
    {
        // GetServerUri is called on every request; only the plugin reference is cached.
        return (BradazaServerConfig != null) ? BradazaServerConfig.GetServerUri().Item2.ToString() : "https://dmf-server.example";
    }

    public static string GetBradazaServerURL()
    {
        return (BradazaServerConfig != null) ? BradazaServerConfig.GetServerUri().Item1.ToString() : "https://agent-server.example/";
    }

    private static IBradazaServerConfig BradazaServerConfig
    {
        // Double-checked locking: the unlocked check keeps later reads cheap. The second check
        // inside the lock stops two racing threads from both doing the lookup.
        get {
            if (_bradazaServerConfig != null)
            {
                return _bradazaServerConfig;
            }
            lock (_dmLock)
            {
                if (_bradazaServerConfig != null)
                {
                    return _bradazaServerConfig;
                }

                // A null result is not cached, so the next call retries the plugin lookup.
                _bradazaServerConfig = AgentInstance.Current.PluginManager.FindPluginByType<IBradazaServerConfig>(PluginResolution.OneByType);

                return _bradazaServerConfig;
            }
        }
    }
}
