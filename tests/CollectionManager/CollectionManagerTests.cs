using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation.AdHocCollection;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Tests.DataManager;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.CollectionManager;

/// <summary>
/// 028: the collection manager, loaded by an agent beside an instrumentation data manager (the tests' own, in memory),
/// the secure file store and the platform services; once they are ready it loads the collectors by its wildcards
/// through the agent's plugin manager, collects their datatypes, saves the collections through the data manager and
/// hands them on.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CollectionManagerTests
{
    private static readonly string[] Wildcards =
    [
        "Torritix.Tests.dll", "Torritix.TechHub.SecureFileStorePlugin.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll",
        "Torritix.TechHub.Instrumentation.CollectionManager.dll"
    ];

    private static readonly ClientAppId App = new(Guid.NewGuid());

    private static AdHocCollectionDatatypeRecord Event(string type, DateTimeOffset timestamp) =>
        new(timestamp, new CustomSoftwareTelemetryEvent { EventType = type });

    [Fact]
    public async Task TheCollectorItLoadsHandsAnAdHocRecordOnToACollectionThatIsSavedAndServed()
    {
        using var agent = new DataManagerAgent(Wildcards);
        var manager = agent.Plugin<ICollectionManager>();
        Assert.NotNull(manager);
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));

        // The record goes through the manager to the collector that it loaded; the collector announces the change,
        // and the manager collects the datatype and saves the collection through the data manager.
        var timestamp = DateTimeOffset.UtcNow.AddMinutes(-1);
        await manager.RecordAdHocCollectionDatatypeAsync(App, Event("crash", timestamp), timeout.Token);
        Assert.Contains("Plugin Torritix.TechHub.Plugins.CustomSoftwareTelemetryCollector started", agent.Log);
        var saved = agent.Plugin<TestInstrumentationDataManager>().Saved;
        while (!saved.Any(s => s.DatatypeId == CustomSoftwareTelemetryEvent.DatatypeId && s.Item.Timestamp == timestamp))
        {
            await Task.Delay(100, timeout.Token);
        }

        // A client then gets it from the manager's cache, which the collection updates once saved: the collector has
        // handed it on and holds it no more.
        List<ICollectionDatatypeItem> items;
        while ((items = await manager.CollectDatatypeAsync(App, CustomSoftwareTelemetryEvent.DatatypeId, ItemId.All, TimeSpan.FromMinutes(5), timeout.Token)).Count == 0)
        {
            await Task.Delay(100, timeout.Token);
        }

        var item = Assert.Single(items);
        Assert.Equal("crash", CustomSoftwareTelemetryEvent.Parser.ParseFrom(item.SerializedBlob).EventType);
        Assert.Equal(timestamp, item.Timestamp);
        Assert.Empty(await manager.CollectDatatypeAsync(App, CustomSoftwareTelemetryEvent.DatatypeId, ItemId.All, TimeSpan.Zero, timeout.Token));
    }

    [Fact]
    public async Task ASubmittedRequestIsScheduledAndCollectsAtOnce()
    {
        using var agent = new DataManagerAgent(Wildcards);
        var manager = agent.Plugin<ICollectionManager>();
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        var timestamp = DateTimeOffset.UtcNow.AddMinutes(-1);
        await manager.RecordAdHocCollectionDatatypeAsync(App, Event("boot", timestamp), timeout.Token);

        // The scheduler makes the request the active one and its operation collects at once, before the collector
        // announces the record.
        var id = await manager.SubmitCollectionRequestAsync(
            new CollectionRequestData(App, CustomSoftwareTelemetryEvent.DatatypeId, ItemId.All, TimeSpan.FromSeconds(15), TimeSpan.FromMinutes(1)), timeout.Token);
        var saved = agent.Plugin<TestInstrumentationDataManager>().Saved;
        while (!saved.Any(s => s.Item.Timestamp == timestamp))
        {
            await Task.Delay(100, timeout.Token);
        }

        Assert.Equal(CollectionReason.Scheduled, saved.Single(s => s.Item.Timestamp == timestamp).Reason);
        var scheduler = agent.Plugin<TechHub.Instrumentation.CollectionManager.CollectionManager>();
        Assert.Contains(id, await scheduler.GetActiveCollectionRequestIdsAsync(CustomSoftwareTelemetryEvent.DatatypeId, timeout.Token));
    }

    [Fact]
    public async Task ARequestIsRefusedBelowOneSecondOrTheDatatypesShortestIntervalAndOnceAClientHoldsOne()
    {
        using var agent = new DataManagerAgent(Wildcards);
        var manager = agent.Plugin<ICollectionManager>();
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        var datatype = CustomSoftwareTelemetryEvent.DatatypeId;

        await Assert.ThrowsAsync<InvalidIntervalException>(() => manager.SubmitCollectionRequestAsync(
            new CollectionRequestData(App, datatype, ItemId.All, TimeSpan.FromMilliseconds(500), TimeSpan.FromMinutes(1)), timeout.Token));
        // The datatype's shortest collection interval is 15 seconds.
        await Assert.ThrowsAsync<DisallowedIntervalException>(() => manager.SubmitCollectionRequestAsync(
            new CollectionRequestData(App, datatype, ItemId.All, TimeSpan.FromSeconds(5), TimeSpan.FromMinutes(1)), timeout.Token));
        await Assert.ThrowsAsync<ArgumentException>(() => manager.SubmitCollectionRequestAsync(
            new CollectionRequestData(App, new DatatypeId(Guid.NewGuid()), ItemId.All, TimeSpan.FromSeconds(20), TimeSpan.FromMinutes(1)), timeout.Token));

        var request = new CollectionRequestData(App, datatype, ItemId.All, TimeSpan.FromSeconds(20), TimeSpan.FromMinutes(1));
        Assert.Equal(request.RequestId, await manager.SubmitCollectionRequestAsync(request, timeout.Token));
        await Assert.ThrowsAsync<DuplicateRequestException>(() => manager.SubmitCollectionRequestAsync(
            new CollectionRequestData(App, datatype, ItemId.All, TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(1)), timeout.Token));

        // Once the client's requests are cancelled, it may ask again.
        await manager.CancelClientRequestAsync(App, datatype, ItemId.All, timeout.Token);
        await manager.SubmitCollectionRequestAsync(new CollectionRequestData(App, datatype, ItemId.All, TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(1)), timeout.Token);
    }

    [Fact]
    public async Task AnExpiredRequestGivesWayToAStillValidOneWithALongerInterval()
    {
        using var agent = new DataManagerAgent(Wildcards);
        var manager = agent.Plugin<ICollectionManager>();
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        var datatype = CustomSoftwareTelemetryEvent.DatatypeId;

        // The shorter interval is active until its request expires; then the other client's request takes over.
        var expiring = await manager.SubmitCollectionRequestAsync(
            new CollectionRequestData(App, datatype, ItemId.All, TimeSpan.FromSeconds(15), TimeSpan.FromSeconds(2)), timeout.Token);
        var lasting = await manager.SubmitCollectionRequestAsync(
            new CollectionRequestData(new ClientAppId(Guid.NewGuid()), datatype, ItemId.All, TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(1)), timeout.Token);
        var scheduler = agent.Plugin<TechHub.Instrumentation.CollectionManager.CollectionManager>();
        var deadline = DateTimeOffset.UtcNow.AddSeconds(10);
        while (!(await scheduler.GetActiveCollectionRequestIdsAsync(datatype, timeout.Token)).Contains(lasting) && DateTimeOffset.UtcNow < deadline)
        {
            await Task.Delay(100, timeout.Token);
        }

        var active = await scheduler.GetActiveCollectionRequestIdsAsync(datatype, timeout.Token);
        Assert.Contains(lasting, active);
        Assert.DoesNotContain(expiring, active);
    }

    private sealed class Collectors(params ICollector[] collectors) : IStartedPluginsHolder<ICollector>
    {
        public IEnumerable<ICollector> StartedPlugins => collectors;
    }

    [Fact]
    public async Task AnAdHocRecordIsRefusedForADatatypeNotOpenToItAndWithoutACollectorOfItsDatatype()
    {
        using var process = new ProcessAgent();
        var log = DtpLog.Create("AdHocColMgr");
        var checker = new AdHocCollectionDatatypeRestrictionChecker();

        var withoutCollector = new AdHocCollectionManager(log, new Collectors(), checker);
        await Assert.ThrowsAsync<AdHocCollectionException>(() => withoutCollector.RecordAdHocCollectionDatatypeAsync(App, Event("crash", DateTimeOffset.UtcNow)));

        // Only the custom software telemetry event may be recorded ad hoc.
        await Assert.ThrowsAsync<DatatypeAdHocRecordingRestrictionException>(() => withoutCollector.RecordAdHocCollectionDatatypeAsync(
            App, new AdHocCollectionDatatypeRecord(DateTimeOffset.UtcNow, new SystemboardInfo())));
    }
}
