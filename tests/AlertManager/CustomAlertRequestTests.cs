using System.Reflection;
using System.Threading.Channels;
using Torritix.TechHub.Analytics.AlertManager;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.TechHubCommon;
using AlertManagerPlugin = Torritix.TechHub.Analytics.AlertManager.AlertManager;
using AnalyticsDataManager = Torritix.TechHub.Analytics.IDataManager;

namespace Torritix.Tests.AlertManager;

/// <summary>
/// 020: a client's custom alert request, which the Alert Manager removes when its duration has passed, a client's
/// request to enable a real-time alert datatype for a while, and a client's subscription for alerts.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CustomAlertRequestTests
{
    [Fact]
    public async Task ExpiresAfterItsDurationUnlessStoppedOrUnbounded()
    {
        using var process = new ProcessAgent();
        var log = DtpLog.Create("AlertTests");
        var datatypeId = new SystemModelChangeAlert().Metadata.DatatypeId;
        CustomAlertRequest Request(TimeSpan duration) =>
            new(new CustomAlertRequestData(ClientAppId.New(), datatypeId, ItemId.All, new SystemModelChangeAlertParameters(), duration), log);

        var expired = new TaskCompletionSource<CustomAlertRequest>();
        var shortLived = Request(TimeSpan.FromMilliseconds(100));
        shortLived.WatchExpiry(r => { expired.TrySetResult(r); return Task.CompletedTask; });
        Assert.Same(shortLived, await expired.Task.WaitAsync(TimeSpan.FromSeconds(10)));

        var calls = 0;
        var stopped = Request(TimeSpan.FromMilliseconds(200));
        stopped.WatchExpiry(_ => { Interlocked.Increment(ref calls); return Task.CompletedTask; });
        stopped.Stop();
        Request(Timeout.InfiniteTimeSpan).WatchExpiry(_ => { Interlocked.Increment(ref calls); return Task.CompletedTask; });
        await Task.Delay(500);
        Assert.Equal(0, calls);
    }

    private sealed class States : IDatatypeStateManagement
    {
        private DatatypeState _state = DatatypeState.Dormant;
        private int _reads;

        public TaskCompletionSource Released { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

        public Channel<DatatypeState> Changes { get; } = Channel.CreateUnbounded<DatatypeState>();

        public event EventHandler<DatatypeStateChangedEventArgs> DatatypeStateChanged;

        public async Task<DatatypeState> GetDatatypeStateAsync(DatatypeId datatypeId, CancellationToken ct)
        {
            // The read that EnableAsync makes before it returns goes through; the later ones wait for the test.
            if (Interlocked.Increment(ref _reads) > 1)
            {
                await Released.Task;
            }

            ct.ThrowIfCancellationRequested();
            return _state;
        }

        public Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state, UserRole role, CancellationToken ct)
        {
            _state = state;
            Changes.Writer.TryWrite(state);
            return Task.CompletedTask;
        }
    }

    [Fact]
    public async Task ARealtimeAlertDatatypeIsEnabledUntilTheRequestEndsThoughTheCallersTokenIsCancelled()
    {
        using var process = new ProcessAgent();
        var states = new States();
        using var manager = new RealtimeAlertDatatypeStateManager(DtpLog.Create("AlertTests"), states);
        var client = ClientAppId.New();
        using var cts = new CancellationTokenSource();
        var requestId = await manager.EnableAsync(client, new FreefallEventAlert().Metadata.DatatypeId, TimeSpan.FromMinutes(1), cts.Token);
        cts.Cancel();
        states.Released.SetResult();
        Assert.Equal(DatatypeState.Enabled, await states.Changes.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10)));

        await manager.CancelAsync(client, requestId, default);
        Assert.Equal(DatatypeState.Dormant, await states.Changes.Reader.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task AClientSubscribingTwiceAtOnceForAnAlertIsSavedOnce()
    {
        using var process = new ProcessAgent();
        var manager = new AlertManagerPlugin(process.Agent);
        var metadata = DispatchProxy.Create<IAlertDatatypeMetadata, PausingMetadata>();
        var pausing = (PausingMetadata)(object)metadata;
        pausing.Inner = new SystemModelChangeAlert().Metadata;
        var store = DispatchProxy.Create<AnalyticsDataManager, SubscriptionStore>();
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        ((List<IAlertDatatypeMetadata>)typeof(BaseMetadataAggregator<IAlerter, IAlertDatatypeMetadata>).GetField("_availableDatatypeMetadata", flags)!.GetValue(manager)!).Add(metadata);
        typeof(BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>).GetField("_analyticsDm", flags)!.SetValue(manager, store);
        ((Dictionary<DatatypeId, DatatypeState>)typeof(AlertManagerPlugin).GetField("_datatypeStates", flags)!.GetValue(manager)!)[pausing.Inner.DatatypeId] = DatatypeState.Enabled;
        var subscribe = typeof(AlertManagerPlugin).GetMethod("SubscribeForAlertsInternalAsync", flags)!;
        var client = ClientAppId.New();
        var parameters = new SystemModelChangeAlertParameters();
        Task Subscribe() => (Task)subscribe.Invoke(manager, [client, pausing.Inner.DatatypeId, ItemId.All, parameters, new Observer(), TimeSpan.FromMinutes(1), CancellationToken.None])!;

        // The first call stops while it adds the client's observer; the second comes meanwhile.
        var first = Task.Run(Subscribe);
        Assert.True(pausing.Entered.Wait(TimeSpan.FromSeconds(10)));
        var second = Task.Run(Subscribe);
        await Task.WhenAny(second, Task.Delay(500));
        pausing.Go.Set();
        await Task.WhenAll(first, second).WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Equal(1, ((SubscriptionStore)(object)store).Saves);
        manager.OnStopPlugin();
    }

    [Fact]
    public async Task AClientUnsubscribingFromAllItemsWhileAnotherSubscribesToAnItemCompletes()
    {
        using var process = new ProcessAgent();
        var manager = new AlertManagerPlugin(process.Agent);
        var metadata = new SystemModelChangeAlert().Metadata;
        var store = DispatchProxy.Create<AnalyticsDataManager, SubscriptionStore>();
        var log = DispatchProxy.Create<IDtpLog, PausingLog>();
        var pausing = (PausingLog)(object)log;
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        ((List<IAlertDatatypeMetadata>)typeof(BaseMetadataAggregator<IAlerter, IAlertDatatypeMetadata>).GetField("_availableDatatypeMetadata", flags)!.GetValue(manager)!).Add(metadata);
        typeof(BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>).GetField("_analyticsDm", flags)!.SetValue(manager, store);
        ((Dictionary<DatatypeId, DatatypeState>)typeof(AlertManagerPlugin).GetField("_datatypeStates", flags)!.GetValue(manager)!)[metadata.DatatypeId] = DatatypeState.Enabled;
        var subscribe = typeof(AlertManagerPlugin).GetMethod("SubscribeForAlertsInternalAsync", flags)!;
        var unsubscribe = typeof(AlertManagerPlugin).GetMethod("UnsubscribeFromAlertsInternalAsync", flags)!;
        var first = ClientAppId.New();
        Task Subscribe(ClientAppId client, ItemId itemId) => (Task)subscribe.Invoke(manager, [client, metadata.DatatypeId, itemId, new SystemModelChangeAlertParameters(), new Observer(), TimeSpan.FromMinutes(1), CancellationToken.None])!;
        await Subscribe(first, ItemId.All);
        typeof(BaseMetadataAggregator<IAlerter, IAlertDatatypeMetadata>).GetField("_log", flags)!.SetValue(manager, log);
        pausing.Pause = $"Client {first} unsubscribed";

        // The unsubscribe stops while it goes through the datatype's keys; a subscribe to a new item comes meanwhile.
        var removal = Task.Run(() => (Task)unsubscribe.Invoke(manager, [first, metadata.DatatypeId, ItemId.All, null, CancellationToken.None])!);
        Assert.True(pausing.Entered.Wait(TimeSpan.FromSeconds(10)));
        var other = Task.Run(() => Subscribe(ClientAppId.New(), new ItemId("Item_1")));
        await Task.WhenAny(other, Task.Delay(500));
        pausing.Go.Set();
        await Task.WhenAll(removal, other).WaitAsync(TimeSpan.FromSeconds(10));
        manager.OnStopPlugin();
    }

    [Fact]
    public async Task AnAlertReachesAClientSubscribedWithoutParameters()
    {
        using var process = new ProcessAgent();
        var manager = new AlertManagerPlugin(process.Agent);
        var metadata = new CpuHighActivityAlert().Metadata;
        var store = DispatchProxy.Create<AnalyticsDataManager, SubscriptionStore>();
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        ((List<IAlertDatatypeMetadata>)typeof(BaseMetadataAggregator<IAlerter, IAlertDatatypeMetadata>).GetField("_availableDatatypeMetadata", flags)!.GetValue(manager)!).Add(metadata);
        typeof(BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>).GetField("_analyticsDm", flags)!.SetValue(manager, store);
        ((Dictionary<DatatypeId, DatatypeState>)typeof(AlertManagerPlugin).GetField("_datatypeStates", flags)!.GetValue(manager)!)[metadata.DatatypeId] = DatatypeState.Enabled;
        var subscribe = typeof(AlertManagerPlugin).GetMethod("SubscribeForAlertsInternalAsync", flags)!;
        var callback = typeof(AlertManagerPlugin).GetMethod("CallbackClientAlertsAsync", flags)!;
        var client = ClientAppId.New();
        var observer = new Observer();
        await (Task)subscribe.Invoke(manager, [client, metadata.DatatypeId, ItemId.All, metadata.DefaultAlertParameters, observer, TimeSpan.FromMinutes(1), CancellationToken.None])!;

        // The alert is raised for the client without parameters, as its subscription has none. The cancelled token only
        // cuts short the expired subscriptions' cleanup, which would wait for a start that does not come here.
        var alert = new AlertDatatypeItem<CpuHighActivityAlert>(new CpuHighActivityAlert(), new ItemId("Item_1"), DateTimeOffset.Now);
        var alertSet = new Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>> { [client] = [(null, alert)] };
        await (Task)callback.Invoke(manager, [metadata.DatatypeId, alertSet, new CancellationToken(true)])!;

        Assert.Same(alert, Assert.Single(observer.Received));
        manager.OnStopPlugin();
    }

    [Fact]
    public async Task ARealtimeAlertRunsForAClientWithRequestsForTwoItems()
    {
        using var process = new ProcessAgent();
        var manager = new AlertManagerPlugin(process.Agent);
        var metadata = DispatchProxy.Create<IAlertDatatypeMetadata, WithoutDependencies>();
        ((WithoutDependencies)(object)metadata).Inner = new FreefallEventAlert().Metadata;
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        ((List<IAlertDatatypeMetadata>)typeof(BaseMetadataAggregator<IAlerter, IAlertDatatypeMetadata>).GetField("_availableDatatypeMetadata", flags)!.GetValue(manager)!).Add(metadata);
        ((Dictionary<DatatypeId, DatatypeState>)typeof(AlertManagerPlugin).GetField("_datatypeStates", flags)!.GetValue(manager)!)[metadata.DatatypeId] = DatatypeState.Enabled;
        var register = typeof(AlertManagerPlugin).GetMethod("RegisterCustomAlertInMemoryAsync", flags)!;
        var run = typeof(AlertManagerPlugin).GetMethod("RunRealTimeAlertAsync", flags)!;
        var client = ClientAppId.New();
        foreach (var itemId in new[] { new ItemId("Item_1"), new ItemId("Item_2") })
        {
            var request = new CustomAlertRequestData(client, metadata.DatatypeId, itemId, new FreefallEventAlertParameters(), TimeSpan.FromMinutes(1));
            await (Task)register.Invoke(manager, [request, metadata, CancellationToken.None])!;
        }

        await (Task)run.Invoke(manager, [metadata.DatatypeId, Enumerable.Empty<ICollectionDatatypeItem>(), CancellationToken.None])!;
        manager.OnStopPlugin();
    }

    /// <summary>
    /// Alert metadata that declares no dependencies, so that an alert run reads no data manager.
    /// </summary>
    public class WithoutDependencies : DispatchProxy
    {
        public IAlertDatatypeMetadata Inner { get; set; }

        protected override object Invoke(MethodInfo targetMethod, object[] args) =>
            targetMethod.Name == "get_DependencyRules" ? null : targetMethod.Invoke(Inner, args);
    }

    /// <summary>
    /// A log that, when it is first given a message starting with the given text, writes nothing until the test lets it go.
    /// </summary>
    public class PausingLog : DispatchProxy
    {
        public string Pause { get; set; }

        public ManualResetEventSlim Entered { get; } = new();

        public ManualResetEventSlim Go { get; } = new();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (args.FirstOrDefault() is string msg && Pause != null && msg.StartsWith(Pause) && !Entered.IsSet)
            {
                Entered.Set();
                Go.Wait();
            }

            return targetMethod.ReturnType == typeof(IDtpLog) ? this : null;
        }
    }

    /// <summary>
    /// Alert metadata whose parameters type, when first asked for, is given only once the test lets it go.
    /// </summary>
    public class PausingMetadata : DispatchProxy
    {
        private int _reads;

        public IAlertDatatypeMetadata Inner { get; set; }

        public ManualResetEventSlim Entered { get; } = new();

        public ManualResetEventSlim Go { get; } = new();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == "get_AlertParametersType" && Interlocked.Increment(ref _reads) == 1)
            {
                Entered.Set();
                Go.Wait();
            }

            return targetMethod.Invoke(Inner, args);
        }
    }

    /// <summary>
    /// The analytics data manager's alert subscription table, counting the subscriptions saved; removals are taken and not counted.
    /// </summary>
    public class SubscriptionStore : DispatchProxy
    {
        private int _saves;

        public int Saves => _saves;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == "RemoveAlertSubscriptionRequestAsync")
            {
                return Task.CompletedTask;
            }

            if (targetMethod.Name != "SaveAlertSubscriptionRequestAsync")
            {
                throw new NotSupportedException(targetMethod.Name);
            }

            Interlocked.Increment(ref _saves);
            return Task.CompletedTask;
        }
    }

    private sealed class Observer : IObserver<IAlertDatatypeItem>
    {
        public List<IAlertDatatypeItem> Received { get; } = [];

        public void OnCompleted() { }

        public void OnError(Exception error) { }

        public void OnNext(IAlertDatatypeItem value) => Received.Add(value);
    }
}
