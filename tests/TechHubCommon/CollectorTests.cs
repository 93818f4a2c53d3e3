using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;

namespace Torritix.Tests.TechHubCommon;

/// <summary>
/// A TechHub collector plugin of the test assembly, as the plugins of the service are written: found by its
/// [DtpPlugin], it collects the system board through its [CollectionMethod].
/// </summary>
[DtpPlugin("{5C0A1B2D-0031-4000-8000-0000000000B0}", "Board collector", "Collects the system board", Version = "2.1.0")]
public class BoardCollectorPlugin : BaseCollectorPlugin
{
    public BoardCollectorPlugin() : base("board-collector")
    {
    }

    public bool Started { get; private set; }

    public override void OnStart() => Started = true;

    public override void OnStop() => Started = false;

    [CollectionMethod]
    public List<CollectionDatatypeItem<BiosIqMmioEcGetTypeCPdStatus>> CollectBoard(ItemId itemId, CancellationToken ct) =>
        [new(new BiosIqMmioEcGetTypeCPdStatus { TbtMode = true }, itemId, DateTimeOffset.Now)];
}

/// <summary>
/// 031: the base collector, which finds a collector's collection and activation methods and routes the collection
/// manager's calls to them.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CollectorTests
{
    private static readonly Guid PluginGuid = new("5C0A1B2D-0031-4000-8000-0000000000C0");
    private static readonly ItemId Item = new("item-1");

    [Fact]
    public void AgentFindsADtpPluginCollectorStartsItAndRoutesCollectionToItsMethod()
    {
        var (agent, log) = AgentRunner.Run(["Torritix.Tests.dll"]);
        BoardCollectorPlugin plugin;
        try
        {
            plugin = agent.PluginManager.FindPluginByType<BoardCollectorPlugin>();
            Assert.NotNull(plugin);
            Assert.True(plugin.Started);
            Assert.Contains("Plugin Board collector 5c0a1b2d-0031-4000-8000-0000000000b0 version 2.1.0 enabled True", log);

            // As the collection manager sees it: the datatype, stamped with the plugin's id and version, and its items.
            ICollector collector = plugin;
            var metadata = Assert.Single(collector.GetDatatypeMetadata());
            Assert.Equal(new BiosIqMmioEcGetTypeCPdStatus().Metadata.DatatypeId, metadata.DatatypeId);
            Assert.Equal((new Guid("5C0A1B2D-0031-4000-8000-0000000000B0"), new Version(2, 1, 0)), (metadata.PluginId, metadata.PluginVersion));
            var item = Assert.Single(collector.CollectData(metadata.DatatypeId, Item, CancellationToken.None));
            Assert.Equal(Item, item.ItemId);
            Assert.True(BiosIqMmioEcGetTypeCPdStatus.Parser.ParseFrom(item.SerializedBlob).TbtMode);
        }
        finally
        {
            agent.StopThread();
        }

        Assert.False(plugin.Started);
    }

    [Fact]
    public void OnlyWellFormedCollectionMethodsRegisterAndAMethodsOwnErrorReachesTheCaller()
    {
        using var process = new ProcessAgent();
        ICollector collector = new MixedCollector();

        // Methods of a wrong return type or parameter, or with an activation but no deactivation, are logged and left out.
        Assert.Equal(
            new[] { new VideoAdapterInfo().Metadata.DatatypeId, new SmartNvmeInfo().Metadata.DatatypeId }.OrderBy(id => id.ToString()),
            collector.GetDatatypeMetadata().Select(m => m.DatatypeId).OrderBy(id => id.ToString()));
        Assert.All(collector.GetDatatypeMetadata(), m => Assert.Equal((PluginGuid, new Version(3, 4)), (m.PluginId, m.PluginVersion)));
        var log = process.Log;
        Assert.Contains("MixedCollector: Error building metadata and routing information: Incorrect usage of return type", log);
        Assert.Contains("The method does not have parameter CancellationToken cancellationToken", log);
        Assert.Contains("must implement both activate and deactivate if either is implemented for SuspendResumeEvent", log);
        Assert.Throws<DtpException>(() => collector.CollectData(new PhysicalDiskStaticInfo().Metadata.DatatypeId, Item, CancellationToken.None));
        Assert.Throws<DtpException>(() => collector.CollectData(new SuspendResumeEvent().Metadata.DatatypeId, Item, CancellationToken.None));

        var adapter = new VideoAdapterInfo().Metadata.DatatypeId;
        Assert.Equal("adapter", VideoAdapterInfo.Parser.ParseFrom(Assert.Single(collector.CollectData(adapter, Item, CancellationToken.None)).SerializedBlob).Name);
        // Nothing to return is no error; the method's own exception comes through unwrapped.
        Assert.Null(collector.CollectData(adapter, new ItemId("absent"), CancellationToken.None));
        var error = Assert.Throws<IOException>(() => collector.CollectData(adapter, new ItemId("unplugged"), CancellationToken.None));
        Assert.Equal("adapter unplugged", error.Message);
    }

    [Fact]
    public async Task ActivationRunsOnceUntilDeactivatedAndAFailedOneIsTriedAgain()
    {
        using var process = new ProcessAgent();
        var collector = new MixedCollector { FailActivation = true };
        var bsod = new SmartNvmeInfo().Metadata.DatatypeId;

        // A failed activation is logged, not thrown, and leaves the datatype inactive.
        await collector.OnActivateAsync(bsod, CancellationToken.None);
        Assert.Contains("An exception occurred while activating datatype", process.Log);
        await collector.OnDeactivateAsync(bsod, CancellationToken.None);
        Assert.Equal((1, 0), (collector.Activations, collector.Deactivations));

        collector.FailActivation = false;
        await collector.OnActivateAsync(bsod, CancellationToken.None);
        await collector.OnActivateAsync(bsod, CancellationToken.None);
        await collector.OnDeactivateAsync(bsod, CancellationToken.None);
        await collector.OnDeactivateAsync(bsod, CancellationToken.None);
        await collector.OnActivateAsync(bsod, CancellationToken.None);
        Assert.Equal((3, 1), (collector.Activations, collector.Deactivations));

        // A datatype without activation methods is simply marked; an unknown one is refused.
        await collector.OnActivateAsync(new VideoAdapterInfo().Metadata.DatatypeId, CancellationToken.None);
        await Assert.ThrowsAsync<DtpException>(() => collector.OnActivateAsync(new PhysicalDiskStaticInfo().Metadata.DatatypeId, CancellationToken.None));
    }

    private sealed class MixedCollector() : BaseCollector("mixed-collector", PluginGuid, new Version(3, 4))
    {
        public int Activations;
        public int Deactivations;
        public bool FailActivation;

        [CollectionMethod]
        public List<CollectionDatatypeItem<VideoAdapterInfo>> CollectAdapter(ItemId itemId, CancellationToken ct)
        {
            if (itemId == new ItemId("unplugged"))
            {
                throw new IOException("adapter unplugged");
            }

            return itemId == new ItemId("absent") ? null : [new(new VideoAdapterInfo { Name = "adapter" }, itemId, DateTimeOffset.Now)];
        }

        [CollectionMethod]
        public List<CollectionDatatypeItem<SmartNvmeInfo>> CollectBsod(ItemId itemId, CancellationToken ct) => [];

        [Activate(typeof(SmartNvmeInfo))]
        public async Task WatchBsodAsync(CancellationToken ct)
        {
            await Task.Yield();
            Activations++;
            if (FailActivation)
            {
                throw new InvalidOperationException("event log closed");
            }
        }

        [Deactivate(typeof(SmartNvmeInfo))]
        public void StopWatchingBsod(CancellationToken ct) => Deactivations++;

        [CollectionMethod]
        public IEnumerable<CollectionDatatypeItem<PhysicalDiskStaticInfo>> CollectAsSequence(ItemId itemId, CancellationToken ct) => [];

        [CollectionMethod]
        public List<CollectionDatatypeItem<PhysicalDiskStaticInfo>> CollectWithoutToken(ItemId itemId, string reason) => [];

        [CollectionMethod]
        public List<CollectionDatatypeItem<SuspendResumeEvent>> CollectBiosLog(ItemId itemId, CancellationToken ct) => [];

        [Activate(typeof(SuspendResumeEvent))]
        public Task WatchBiosLogAsync(CancellationToken ct) => Task.CompletedTask;
    }
}
