using Torritix.TechHub.Plugins;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 116: the WLAN collector plugin, loaded by the collection manager's wildcard. It opens a Native Wifi client when it is
/// created, which this machine lacks, so the agent logs it as failing to construct and goes on with the others.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class WLANPluginTests
{
    [Fact]
    public void LoadedByThePluginWildcardItOpensTheNativeWifiClientOnConstruction()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.WLANPlugin.dll", "Torritix.TechHub.Plugins.LANPlugin.dll"]);
        try
        {
            Assert.Null(agent.PluginManager.FindPluginByType<WLANPlugin>());
            Assert.Contains("Plugin WLAN Collector Plugin (Torritix.TechHub.Plugins.WLANPlugin) failed to construct: System.DllNotFoundException", log);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.LANPlugin started", log);
        }
        finally
        {
            agent.StopThread();
        }
    }
}
