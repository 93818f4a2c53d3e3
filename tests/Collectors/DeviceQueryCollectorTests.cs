using Torritix.GalveVex.Plugins;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes.DeviceQuery;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 139: the device query collector, loaded by the collection manager's wildcard. It reads the auxiliary storage drives
/// through the device query library (174), whose native part (deviceq.dll) this machine lacks: the failure is logged and
/// nothing is collected.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class DeviceQueryCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItLogsThatTheNativeLibraryIsMissingAndCollectsNothing()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.DeviceQueryCollector.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<DeviceQueryCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.GalveVex.Plugins.DeviceQueryCollector started", log);

            Assert.Empty(collector.CollectData(new AuxiliaryStorageItem().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Contains("Failed to acquire data from DeviceQuery.: System.DllNotFoundException: Unable to load shared library 'deviceq.dll'", process.Log);
        }
        finally
        {
            agent.StopThread();
        }
    }
}
