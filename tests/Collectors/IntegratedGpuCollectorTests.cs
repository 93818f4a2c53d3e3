using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.PlatformServices;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 196: the integrated GPU collector, loaded by the collection manager's wildcard beside the CommonPlatformServices
/// plugin. It reads one snapshot of the integrated graphics through the platform's IPF GPU instance, where the
/// platform supports IPF; this machine does not.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class IntegratedGpuCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItIsNotApplicableWhereThePlatformLacksIpf()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.IntegratedGpuCollector.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<IntegratedGpuCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.IntegratedGpuCollector started", log);

            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new IntegratedGpuData().Metadata.DatatypeId, metadata.DatatypeId);
            Assert.Throws<DatatypeNotApplicableException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Throws<DatatypeNotApplicableException>(() => collector.CollectData(metadata.DatatypeId, new ItemId("IGpu"), CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void TheSnapshotIsReadAfterOneRefreshAndNeedsBothIpfAndTheGpuInstance()
    {
        var refreshes = 0;
        var gpu = CableCollectorTests.Fake<IIGpu>.Create(m => m.Name switch
        {
            nameof(IIGpu.Refresh) => refreshes++,
            nameof(IIGpu.GetIGfxInfoGfxEngineUtilization) => 40.0,
            nameof(IIGpu.GetIGfxInfoRenderEngineUtilization) => 12.5,
            nameof(IIGpu.GetIGfxConfigFrequencyGTSlice) => 1300.0,
            nameof(IIGpu.GetIGfxPerformanceActualFrequency) => 900.0,
            nameof(IIGpu.GetIGfxPerformanceFrequencyThrottleReasons) => 4u,
            nameof(IIGpu.GetIGfxPerformanceLimitPowerGtResidency) => 0.25,
            _ => null,
        });
        ICommonPlatformServices Cps(bool ipf, IIGpu? instance) => CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name switch
        {
            nameof(ICommonPlatformServices.IsSupported) => ipf,
            "get_" + nameof(ICommonPlatformServices.IpfIGpuInstance) => instance,
            _ => null,
        });

        var retriever = new IntegratedGpuDataRetriever(Log.Silent, Cps(true, gpu));
        Assert.True(retriever.IsAvailable());
        var data = retriever.GetIntegratedGpuData();

        Assert.Equal(1, refreshes);
        Assert.Equal(new double?[] { 40, null, 12.5 }, new[] { data.Info.GfxEngineUtilization, data.Info.MediaEngineUtilization, data.Info.RenderEngineUtilization });
        Assert.Equal(1300.0, data.Config.FrequencyGtSliceConfig);
        Assert.Equal(900.0, data.Performance.Frequency.ActualFrequency);
        Assert.Equal(4u, data.Performance.Frequency.FrequencyThrottleReasons);
        Assert.Equal(0.25, data.Performance.Residency.LimitPowerGtResidency);
        Assert.False(new IntegratedGpuDataRetriever(Log.Silent, Cps(false, gpu)).IsAvailable());
        Assert.False(new IntegratedGpuDataRetriever(Log.Silent, Cps(true, null)).IsAvailable());
    }
}
