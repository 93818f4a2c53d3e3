using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 136: the camera collector, loaded by the collection manager's wildcard. It lists the camera- and image-class devices
/// through SetupAPI, which this machine lacks, so a collection fails there as the code is written.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CameraCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItOffersCamerasAndCollectsThemThroughSetupApi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<CameraCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.CameraCollector started", log);

            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new CameraInfo().Metadata.DatatypeId, metadata.DatatypeId);
            Assert.Throws<DllNotFoundException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
