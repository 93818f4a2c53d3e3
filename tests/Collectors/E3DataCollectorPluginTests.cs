using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 047: the energy estimation engine collector, loaded by the collector plugin wildcard. On the form factors it applies
/// to, it exports the energy report of the days since its last collection through the system's power tool.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class E3DataCollectorPluginTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItAppliesOnlyToItsFormFactorsAndGivesNothingWithoutThePowerTool()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.E3DataCollectorPlugin.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<E3DataCollectorPlugin>();
            var collector = (ICollector)plugin;
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.E3DataCollectorPlugin started", log);
            var id = new EnergyEstimationEngineData().Metadata.DatatypeId;

            var formFactor = typeof(E3DataCollectorPlugin).GetProperty("FormFactor", BindingFlags.NonPublic | BindingFlags.Instance)!;
            formFactor.SetValue(plugin, FormFactor.Invalid);
            Assert.Throws<DatatypeNotApplicableException>(() => collector.CollectData(id, ItemId.All, CancellationToken.None));
            formFactor.SetValue(plugin, FormFactor.Laptop);
            // The power tool is a Windows program, so no report is made and nothing is collected.
            Assert.Empty(collector.CollectData(id, ItemId.All, CancellationToken.None) ?? []);
        }
        finally
        {
            agent.StopThread();
        }
    }
}
