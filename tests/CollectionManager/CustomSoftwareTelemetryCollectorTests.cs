using Torritix.TechHub.Common;
using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.CollectionManager;

/// <summary>
/// 192: the custom software telemetry collector, which the collection manager loads by its wildcard
/// `Torritix.TechHub.Plugins.*Collector.dll`: it keeps the events that client apps record ad hoc until a
/// collection takes them, and throttles and bounds what it keeps.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CustomSoftwareTelemetryCollectorTests
{
    private static readonly ClientAppId App = new(Guid.NewGuid());

    private sealed class Clock : ITimeManager
    {
        public DateTimeOffset Now { get; set; } = DateTimeOffset.UtcNow;

        public DateTimeOffset GetCurrentUtcTime() => Now;

        public DateTimeOffset GetCurrentTime() => Now;

        public TimeSpan GetTimeZoneOffset() => TimeSpan.Zero;
    }

    private static AdHocCollectionDatatypeRecord Record(string type) =>
        new(DateTimeOffset.UtcNow, new CustomSoftwareTelemetryEvent { EventType = type });

    private static CustomSoftwareTelemetryCollector Collector(Clock clock, CustomSoftwareTelemetryCollectorOptions options) =>
        new(clock, new EventValidator(new FileSystemUtility(), new FileValidator(new FileSystemUtility()), EventValidationOptions.Defaults), options);

    [Fact]
    public async Task LoadedByTheCollectorWildcardItHandsOnTheRecordedEventsOnceToACollection()
    {
        // The collector logs through the agent of the process, as in the program that hosts the collection manager.
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        try
        {
            var collector = agent.PluginManager.FindPluginByType<CustomSoftwareTelemetryCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.CustomSoftwareTelemetryCollector started", log);

            var metadata = Assert.Single(((ICollector)collector).GetDatatypeMetadata());
            Assert.Equal(CustomSoftwareTelemetryEvent.DatatypeId, metadata.DatatypeId);

            // The collection manager collects when the collector announces a change; it is announced once, after the debounce.
            var changes = 0;
            ((ICollector)collector).DatatypeValueChanged += (_, _) => Interlocked.Increment(ref changes);
            var timestamp = DateTimeOffset.UtcNow.AddMinutes(-5);
            await collector.RecordAdHocCollectionDatatypeAsync(App, new AdHocCollectionDatatypeRecord(timestamp, new CustomSoftwareTelemetryEvent { EventType = "crash" }));
            var until = DateTime.UtcNow.AddSeconds(20);
            while (Volatile.Read(ref changes) == 0 && DateTime.UtcNow < until)
            {
                await Task.Delay(100);
            }

            await Task.Delay(500);
            Assert.Equal(1, Volatile.Read(ref changes));

            var item = Assert.Single(((ICollector)collector).CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Equal("crash", CustomSoftwareTelemetryEvent.Parser.ParseFrom(item.SerializedBlob).EventType);
            Assert.Equal(timestamp, item.Timestamp);
            Assert.Empty(((ICollector)collector).CollectData(metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task AnAppOverItsRateIsThrottledUntilTheRateDecaysAndAFullBufferRefusesUntilCollected()
    {
        using var process = new ProcessAgent();
        var clock = new Clock();
        using var collector = Collector(clock, new CustomSoftwareTelemetryCollectorOptions(maxBufferSize: 3, requestPerMinuteThrottlingThreshold: 2, requestPerMinuteDecayFactor: 0.5f));

        await collector.RecordAdHocCollectionDatatypeAsync(App, Record("a"));
        await collector.RecordAdHocCollectionDatatypeAsync(App, Record("b"));
        await Assert.ThrowsAsync<ThrottledAdHocCollectionException>(() => collector.RecordAdHocCollectionDatatypeAsync(App, Record("c")));

        // Another app has a rate of its own; after two minutes the first app's rate of 2 has halved twice.
        await collector.RecordAdHocCollectionDatatypeAsync(new ClientAppId(Guid.NewGuid()), Record("d"));
        clock.Now += TimeSpan.FromMinutes(2);
        await Assert.ThrowsAsync<BufferFullAdHocCollectionException>(() => collector.RecordAdHocCollectionDatatypeAsync(App, Record("e")));

        Assert.Equal(3, ((ICollector)collector).CollectData(CustomSoftwareTelemetryEvent.DatatypeId, ItemId.All, CancellationToken.None).Count);
        await collector.RecordAdHocCollectionDatatypeAsync(App, Record("e"));
    }

    [Fact]
    public async Task ARecordedEventIsAnnouncedAfterTheDebounceAndAnInvalidRecordIsRefused()
    {
        using var process = new ProcessAgent();
        using var collector = Collector(new Clock(), new CustomSoftwareTelemetryCollectorOptions(
            dataChangedEventDebounceTimespan: TimeSpan.FromMilliseconds(50), dataChangedEventHardRaiseTimespan: TimeSpan.FromSeconds(5)));
        var changed = new TaskCompletionSource<DatatypeValueChangedArg>();
        ((ICollector)collector).DatatypeValueChanged += (_, e) => changed.TrySetResult(e);

        await Assert.ThrowsAsync<ArgumentException>(() => collector.RecordAdHocCollectionDatatypeAsync(App, Record(" ")));
        await Assert.ThrowsAsync<ArgumentException>(() => collector.RecordAdHocCollectionDatatypeAsync(App, new AdHocCollectionDatatypeRecord(DateTimeOffset.UtcNow, new SystemboardInfo())));
        Assert.False(changed.Task.IsCompleted);

        await collector.RecordAdHocCollectionDatatypeAsync(App, Record("a"));
        var arg = await changed.Task.WaitAsync(TimeSpan.FromSeconds(3));
        Assert.Equal(CustomSoftwareTelemetryEvent.DatatypeId, arg.DatatypeId);

        collector.OnStop();
        await Assert.ThrowsAsync<ObjectDisposedException>(() => collector.RecordAdHocCollectionDatatypeAsync(App, Record("b")));
    }
}
