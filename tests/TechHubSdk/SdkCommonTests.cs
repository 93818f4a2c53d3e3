using System.Diagnostics;
using Newtonsoft.Json;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.Tests.TechHubSdk;

/// <summary>
/// 145 (Torritix.TechHub.Sdk.Common): the locks, event raising, error gathering and transaction handles that the plugins
/// rest on.
/// </summary>
public class SdkCommonTests
{
    [Fact]
    public void DatatypeItemCarriesItsMessageAcrossJsonForOneSpecificItem()
    {
        var message = new AudioJackConnectivity
        {
            Data = new AudioJackConnectivityData { Type = AudioJackConnectivityData.Types.ConnectionType.Optical, IsConnected = true },
        };
        var item = new JackItem(message, new ItemId("Jack_Rear"), DateTimeOffset.UtcNow)
        {
            PluginId = Guid.NewGuid(),
            PluginVersion = new Version(1, 2, 3, 4),
        };

        var returned = JsonConvert.DeserializeObject<JackItem>(JsonConvert.SerializeObject(item));

        Assert.Equal(message, AudioJackConnectivity.Parser.ParseFrom(returned.SerializedBlob));
        Assert.True(item.ItemId.EqualsCaseSensitive(returned.ItemId));
        Assert.Equal(item.Timestamp, returned.Timestamp);
        Assert.Equal(item.PluginId, returned.PluginId);
        Assert.Equal(item.PluginVersion, returned.PluginVersion);
        Assert.Equal("itemId", Assert.Throws<ArgumentException>(() => new JackItem(message, ItemId.All, DateTimeOffset.Now)).ParamName);
    }

    [Fact]
    public async Task KeyedSemaphoreLetsOneHolderPerKeyAndTimesOutTheOthers()
    {
        using var locks = new KeyedSemaphore<string>(["cpu"]);
        var cpu = await locks.AcquireAsync("cpu", CancellationToken.None);

        Assert.False(locks.TryAcquire("cpu", out var none));
        Assert.Null(none);
        Assert.True(locks.TryAcquire("disk", out var disk));
        await Assert.ThrowsAsync<DtpException>(() => locks.AcquireAsync("cpu", TimeSpan.FromMilliseconds(50), CancellationToken.None));
        Assert.Throws<DtpException>(() => locks.Acquire("cpu", TimeSpan.FromMilliseconds(50), CancellationToken.None));
        Assert.ThrowsAny<OperationCanceledException>(() => locks.Acquire("cpu", new CancellationToken(true)));

        cpu.Dispose();
        locks.Acquire("cpu", TimeSpan.FromSeconds(1), CancellationToken.None).Dispose();
        disk.Dispose();
    }

    [Fact]
    public async Task SpinLockAdmitsOneHolderAndTimesOutTheNext()
    {
        var spinLock = new AsyncSpinLock();
        var held = await spinLock.SpinAsync(TimeSpan.FromSeconds(1), CancellationToken.None);

        await Assert.ThrowsAsync<AsyncSpinLockTimeoutException>(() => spinLock.SpinAsync(TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(10), CancellationToken.None));
        Assert.ThrowsAny<OperationCanceledException>(() => spinLock.Spin(TimeSpan.FromSeconds(1), new CancellationToken(true)));

        held.Dispose();
        spinLock.Spin(TimeSpan.FromSeconds(1), CancellationToken.None).Dispose();
    }

    [Fact]
    public void SafeInvokeRunsEverySubscriberPastOneThatThrowsAndTheTrackerNamesARepeatedFailure()
    {
        var ran = new List<string>();
        EventHandler<EventArgs> good = (_, _) => ran.Add("good");
        EventHandler<EventArgs> bad = (_, _) => throw new IOException("broken");
        EventHandler<EventArgs> last = (_, _) => ran.Add("last");
        var handler = good + bad + last;

        handler.SafeInvoke(this, EventArgs.Empty);
        Assert.Equal(["good", "last"], ran);
        var all = Assert.Throws<AggregateException>(() => handler.SafeInvokeAndThrow(this, EventArgs.Empty));
        Assert.IsType<IOException>(Assert.Single(all.InnerExceptions));
        Assert.Equal(4, ran.Count);

        var tracker = new ThresholdTracker<EventArgs>(handler, 3);
        var reached = new List<EventHandler<EventArgs>>();
        tracker.ThresholdReached += (_, e) => reached.Add(e.HandlerOfInterest);
        handler.SafeInvokeWithTracker(this, EventArgs.Empty, tracker);
        handler.SafeInvokeWithTracker(this, EventArgs.Empty, tracker);
        Assert.Empty(reached);
        Assert.Empty(tracker.ProblematicHandlers);
        handler.SafeInvokeWithTracker(this, EventArgs.Empty, tracker);
        Assert.Equal(bad, Assert.Single(reached));
        Assert.Equal(bad, Assert.Single(tracker.ProblematicHandlers));
        Assert.Throws<ArgumentException>(() => new ThresholdTracker<EventArgs>(handler, 0));
    }

    [Fact]
    public async Task StreamingStillReachesAClientAfterAnotherClientUnsubscribesFromTheSameItem()
    {
        Assert.Equal(1, await Streams.DeliveriesToSecondAfterFirstUnsubscribesAsync());
    }

    [Fact]
    public void ByteArrayShorterThanTheStructureIsRefused()
    {
        Assert.Throws<ArgumentException>(() => new byte[] { 1, 2 }.ByteArrayToStructure<long>());
    }

    [Fact]
    public void PlainEventHandlerRunsEverySubscriberPastOneThatThrows()
    {
        var ran = new List<string>();
        EventHandler handler = (_, _) => throw new IOException("first");
        handler += (_, _) => throw new TimeoutException("second");
        handler += (_, _) => ran.Add("last");

        handler.SafeInvoke(this, EventArgs.Empty);
        Assert.Equal(["last"], ran);
        var all = Assert.Throws<AggregateException>(() => handler.SafeInvokeAndThrow(this, EventArgs.Empty));
        Assert.Equal([typeof(IOException), typeof(TimeoutException)], all.InnerExceptions.Select(e => e.GetType()));
        Assert.Equal(2, ran.Count);
    }

    [Fact]
    public void TrackerCountsAHandlerSubscribedTwiceAsOne()
    {
        EventHandler<EventArgs> bad = (_, _) => throw new IOException("broken");
        var tracker = new ThresholdTracker<EventArgs>(bad + bad, 1);

        Assert.True(tracker.TrackRemove(bad));
    }

    [Fact]
    public void TraceDataWithANullElementIsLogged()
    {
        var source = new TraceSourceWrapper("sdk", SourceLevels.All, null);

        source.TraceData(TraceEventType.Information, 1, "first", null, "last");
    }

    [Fact]
    public async Task ExceptionAggregatorRunsEveryOperationAndThrowsTheirFailuresTogether()
    {
        var aggregator = new ExceptionAggregator();
        Assert.Equal(7, await aggregator.ExecuteAsync(() => Task.FromResult(7)));
        aggregator.ThrowIfExceptionsPresent("nothing failed");
        Assert.Null(aggregator.AggregatedExceptions);

        Assert.Equal(0, await aggregator.ExecuteAsync<int>(() => throw new IOException("read")));
        await aggregator.ExecuteAsync(() => Task.FromException(new TimeoutException("write")));

        var all = Assert.Throws<AggregateException>(() => aggregator.ThrowIfExceptionsPresent("collection failed"));
        Assert.StartsWith("collection failed", all.Message);
        Assert.Equal([typeof(IOException), typeof(TimeoutException)], all.InnerExceptions.Select(e => e.GetType()));
    }

    [Fact]
    public async Task TransactionHandleCrossesJsonAndFindsItsConnectionUntilRevoked()
    {
        var table = new RegisteredObjectTable();
        var connection = new object();
        var closed = 0;
        var transaction = new Transaction(await table.RegisterAsync(connection, () => closed++, CancellationToken.None));
        Assert.Same(transaction.Ref, await table.RegisterAsync(connection, CancellationToken.None));

        var returned = JsonConvert.DeserializeObject<Transaction>(JsonConvert.SerializeObject(transaction));
        Assert.True(transaction == returned);
        Assert.Same(connection, await table.GetObjectAsync<object>(returned.Ref, CancellationToken.None));

        transaction.Dispose();
        transaction.Dispose();
        Assert.Equal(1, closed);

        await table.RevokeAsync(returned.Ref, CancellationToken.None);
        await Assert.ThrowsAsync<ArgumentException>(() => table.GetObjectAsync(returned.Ref, CancellationToken.None));
        Assert.False((await table.TryGetObjectAsync(returned.Ref, CancellationToken.None)).success);
        Assert.NotEqual(returned.Ref, await table.RegisterAsync(connection, CancellationToken.None));
    }

    [Fact]
    public void NullTransactionCrossesJson()
    {
        var returned = JsonConvert.DeserializeObject<Transaction[]>(JsonConvert.SerializeObject(new Transaction[] { null }));

        Assert.Null(Assert.Single(returned));
    }

    private abstract class Streams : BaseDataManager
    {
        private Streams() : base(nameof(Streams))
        {
        }

        public static async Task<int> DeliveriesToSecondAfterFirstUnsubscribesAsync()
        {
            var streaming = new StreamingSupport(PluginInitializationTests.SilentLog.Create());
            var (datatype, item, received) = (DatatypeId.New(), new ItemId("Jack_Rear"), 0);
            var first = await streaming.SubscribeToDatatypeAsync(ClientAppId.New(), datatype, item, new Observer(() => { }), CancellationToken.None);
            await streaming.SubscribeToDatatypeAsync(ClientAppId.New(), datatype, item, new Observer(() => received++), CancellationToken.None);

            first.Dispose();
            await streaming.StreamDataAsync(datatype, [(item, [new JackItem(new AudioJackConnectivity(), item, DateTimeOffset.UtcNow)])], CancellationToken.None);
            return received;
        }
    }

    private sealed class Observer(Action onNext) : IObserver<DatatypeStreamingArg>
    {
        public void OnNext(DatatypeStreamingArg value) => onNext();
        public void OnError(Exception error) { }
        public void OnCompleted() { }
    }

    private sealed class JackItem : DatatypeItem<AudioJackConnectivity>
    {
        public JackItem(AudioJackConnectivity value, ItemId itemId, DateTimeOffset timestamp) : base(value, itemId, timestamp)
        {
        }

        [JsonConstructor]
        private JackItem()
        {
        }
    }
}
