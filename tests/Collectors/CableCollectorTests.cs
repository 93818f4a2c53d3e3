using System.Collections;
using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.PlatformServices;
using Torritix.Tests.TechHubCommon;
using InstalledItemStatus = Torritix.TechHub.Datatypes.InstalledItemStatus;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 043: the cable collector, loaded by the collection manager's wildcard beside the CommonPlatformServices plugin that
/// it requires and the system notification plugin whose resume events it listens to. It reads the wireless state
/// through a DACI call and the other cables from the test bit sets, both of which the platform's firmware gives.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CableCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItFindsNoTestedCableAndNoApplicableFormFactorWithoutTheFirmware()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<CableCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.CableCollector started", log);

            // The DACI call and the test bit sets fail here, so every cable stays NotTested and is left out.
            Assert.Empty(collector.CollectData(new CableInfo().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            // No form factor is known without the system globals, so the installed items are not applicable.
            Assert.Throws<DatatypeNotApplicableException>(() => collector.CollectData(new InstalledItemStatus().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void WirelessCablesFollowTheDaciFlagsAndTheOthersTheTestBitSetsAndUntestedOrUnsupportedOnesAreLeftOut()
    {
        // Switch supported and on; LAN supported, installed and disabled; Bluetooth supported, not installed; WAN unsupported.
        const uint flags = 1u << 0 | 1u << 16 | 1u << 2 | 1u << 8 | 1u << 17 | 1u << 3;
        static BitArray Bits(params int[] set) { var b = new BitArray(46); foreach (var i in set) b[i] = true; return b; }
        var paid = Fake<IPaid>.Create(m => m.Name switch
        {
            nameof(IPaid.GetTestsSupported) => Bits(0, 1, 2),
            nameof(IPaid.GetTestsBlocked) => Bits(1),
            nameof(IPaid.GetTestsResults) => Bits(0),
            _ => Bits(),
        });
        var cps = Fake<ICommonPlatformServices>.Create(m => m.Name switch
        {
            nameof(ICommonPlatformServices.PaidInstance) or "get_PaidInstance" => paid,
            nameof(ICommonPlatformServices.CallDaci) => new DaCallStandardInterface { cbRes1 = DaciErrorCodeEnum.NoError, cbRes2 = flags },
            _ => null,
        });

        var cables = new CableInfoRetriever(Log.Silent, cps).GetAllCableInfo()
            .ToDictionary(c => c.Info.Name, c => (c.Info.CurrentState, c.Info.HistoryState));

        Assert.Equal(new Dictionary<CableName, (CableState, CableState)>
        {
            [CableName.WirelessSwitch] = (CableState.SwitchOn, CableState.NotSupport),
            [CableName.WirelessLan] = (CableState.Blocked, CableState.NotSupport),
            [CableName.Bluetooth] = (CableState.Failed, CableState.NotSupport),
            [CableName.AmbientLightSensor] = (CableState.Passed, CableState.Failed),
            [CableName.BatteryPowerFailure] = (CableState.Blocked, CableState.Blocked),
            [CableName.CollaborationKit] = (CableState.Failed, CableState.Failed),
        }, cables);
    }

    /// <summary>An interface whose calls a function answers.</summary>
    public class Fake<T> : DispatchProxy
    {
        private Func<MethodInfo, object?> _answer = null!;

        public static T Create(Func<MethodInfo, object?> answer)
        {
            var proxy = DispatchProxy.Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy!)._answer = answer;
            return proxy;
        }

        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) => _answer(targetMethod!);
    }
}
