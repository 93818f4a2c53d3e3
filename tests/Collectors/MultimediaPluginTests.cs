using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 103: the multimedia collector, loaded by the collection manager's plugin wildcard. It lists the installed audio and
/// video codecs through the Windows Media profile manager, a COM object that this runtime cannot marshal off Windows,
/// so a collection fails there as the code is written.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class MultimediaPluginTests
{
    [Fact]
    public void LoadedByThePluginWildcardItOffersTheCodecsAndListsThemThroughWindowsMedia()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Plugin.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<MultimediaPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.MultimediaPlugin started", log);

            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new MultimediaData().Metadata.DatatypeId, metadata.DatatypeId);
            Assert.Throws<System.Runtime.InteropServices.MarshalDirectiveException>(() => collector.CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
