using System.Collections;
using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Exceptions;
using Torritix.Tests.Collectors;
using Torritix.Tests.Framework;
using Torritix.Tests.PlatformServices;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 166: the charger collector, loaded by the collection manager's wildcard beside the CommonPlatformServices plugin
/// that it requires. It reads the adapter through the platform's charger, on laptops and convertibles only.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ChargerCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItCollectsOnlyOnLaptopsAllItemsAndNothingWithoutACharger()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ChargerCollector.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<ChargerCollector>();
            var collector = (ICollector)plugin;
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.ChargerCollector started", log);
            var staticId = new ChargerStaticInfo().Metadata.DatatypeId;
            var dynamicId = new ChargerDynamicInfo().Metadata.DatatypeId;

            // The form factor is unknown until the system globals give one, and a desktop has no charger.
            Assert.Throws<DatatypeNotApplicableException>(() => collector.CollectData(staticId, ItemId.All, CancellationToken.None));
            typeof(ChargerCollector).GetProperty("FormFactor", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(plugin, FormFactor.Laptop);

            Assert.Throws<UnsupportedItemIdException>(() => collector.CollectData(dynamicId, new ItemId("Charger_0"), CancellationToken.None));
            // The platform's charger is read through the firmware, which this machine lacks.
            Assert.Empty(collector.CollectData(staticId, ItemId.All, CancellationToken.None));
            Assert.Empty(collector.CollectData(dynamicId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void TheChargerItemsCarryTheAdapterValuesAndTheAcPowerPresentBitOfItsStatus()
    {
        var status = new BitArray(16) { [15] = true };
        var charger = CableCollectorTests.Fake<ICharger>.Create(m => m.Name switch
        {
            nameof(ICharger.GetStatus) => status,
            nameof(ICharger.GetAcPresent) => true,
            nameof(ICharger.GetDesignPowerDynamic) => 65,
            nameof(ICharger.GetDesignPowerStatic) => 90,
            nameof(ICharger.IsPsidValid) => true,
            _ => null,
        });
        var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == "get_ChargerInstance" ? charger : null);

        var staticInfo = new ChargerStaticInfoRetriever(Log.Silent, cps).GetChargerStaticInfo();
        var dynamicInfo = new ChargerDynamicInfoRetriever(Log.Silent, cps).GetChargerDynamicInfo();

        Assert.Equal(("Charger_0", "Charger_0"), (staticInfo.InstanceId, dynamicInfo.InstanceId));
        Assert.Equal(new ChargerStaticInfo { Name = "Charger", Description = "Charger", DesignPowerStaticInWatts = 90, IsPsidValid = true, Capability = { "Charger" } }, staticInfo.Info);
        Assert.Equal(new ChargerDynamicInfo { IsAcPresent = true, ChargerStatusAcPowerPresent = true, DesignPowerDynamicInWatts = 65 }, dynamicInfo.Info);

        status[15] = false;
        Assert.False(new ChargerDynamicInfoRetriever(Log.Silent, cps).GetChargerDynamicInfo().Info.ChargerStatusAcPowerPresent);
    }
}
