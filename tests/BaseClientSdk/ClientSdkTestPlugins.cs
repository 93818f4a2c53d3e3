using System.Collections.Concurrent;
using Google.Protobuf;
using StreamJsonRpc;
using Nerdbank.Streams;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Metadata;

#pragma warning disable CS0618 // IDataStreaming is the legacy streaming path that the SDK still falls back to.

namespace Torritix.Tests.BaseClientSdk;

/// <summary>
/// The interfaces that the client SDK asks of the TechHub request handler.
/// </summary>
public interface ITestRequestHandler : IAppRegistration, IStreamingSupport, IDataStreaming, IInitializationNotificationSupport, ISecureFileStoreClient
{
}

/// <summary>
/// A request handler type that no plugin implements: the SDK that asks for it never finds one.
/// </summary>
public interface IAbsentRequestHandler : IAppRegistration, IStreamingSupport, IDataStreaming, IInitializationNotificationSupport, ISecureFileStoreClient
{
}

/// <summary>
/// A request handler plugin whose condition, initialization and answers the tests set, and that records the calls it gets.
/// </summary>
[Plugin("{5DC1E7A0-0147-4000-8000-000000000001}", "Test request handler", Version = "1.0.0.0", Description = "Request handler of the client SDK tests")]
public class TestRequestHandler : ITestRequestHandler, IAgentPlugin, IFrameworkPluginConditionNotification
{
    public PluginCondition Condition { get; set; } = new PluginRunningCondition();

    public InitializationState State { get; set; } = InitializationState.Initialized;

    /// <summary>Thrown when the SDK asks for the initialization state.</summary>
    public Exception StateFailure { get; set; }

    /// <summary>The app name lookup; the request handler throws ArgumentException for an app it does not know.</summary>
    public Func<ClientAppId, string> AppName { get; set; } = id => "App " + id;

    public Exception RegisterFailure { get; set; }

    /// <summary>An older request handler that lacks the observer subscription and streams through its event.</summary>
    public bool Legacy { get; set; }

    public ConcurrentQueue<ClientAppId> Registered { get; } = new();

    public ConcurrentQueue<ClientAppId> Unregistered { get; } = new();

    public ConcurrentQueue<Stream> Streams { get; } = new();

    public ConcurrentQueue<(DatatypeId DatatypeId, ItemId ItemId)> LegacyUnsubscribed { get; } = new();

    public event EventHandler PluginConditionChangeHandler;

    public event EventHandler<InitializationStateEventArgs> InitializationStateNotification;

    public event EventHandler<DatatypeStreamingArg> DatatypeStreamingEvent;

    public AgentPluginInfo GetAgentPluginInfo() => new() { PluginName = nameof(TestRequestHandler), PluginEnabled = true };

    public void OnStartPlugin()
    {
    }

    public void OnStopPlugin()
    {
    }

    public void RaiseConditionChange() => PluginConditionChangeHandler?.Invoke(this, EventArgs.Empty);

    public void RaiseLegacyItem(DatatypeId datatypeId, ItemId itemId, IMessage value) =>
        DatatypeStreamingEvent?.Invoke(this, new DatatypeStreamingArg(datatypeId, itemId, [new DataItem(itemId, value.ToByteArray())]));

    public Task<PluginCondition> CurrentConditionAsync() => Task.FromResult(Condition);

    public ValueTask<InitializationState> GetCurrentInitializationStateAsync() =>
        StateFailure != null ? ValueTask.FromException<InitializationState>(StateFailure) : ValueTask.FromResult(State);

    public ValueTask<string> GetAppNameAsync(ClientAppId clientAppId, CancellationToken ct) => ValueTask.FromResult(AppName(clientAppId));

    public Task<bool> RegisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        if (RegisterFailure != null)
        {
            return Task.FromException<bool>(RegisterFailure);
        }

        Registered.Enqueue(clientAppId);
        return Task.FromResult(true);
    }

    public Task<bool> UnregisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        Unregistered.Enqueue(clientAppId);
        return Task.FromResult(true);
    }

    public Task<IMarshalableDisposable> SubscribeToDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
        IObserver<DatatypeStreamingArg> observer, CancellationToken cancellationToken)
    {
        if (Legacy)
        {
            return NoSuchRemoteMethodAsync();
        }

        var stream = new Stream(datatypeId, itemId, observer);
        Streams.Enqueue(stream);
        return Task.FromResult<IMarshalableDisposable>(stream);
    }

    /// <summary>
    /// What the JSON-RPC proxy of an older request handler does: the call reaches a remote side that lacks the method.
    /// </summary>
    private static async Task<IMarshalableDisposable> NoSuchRemoteMethodAsync()
    {
        var (serverStream, clientStream) = FullDuplexStream.CreatePair();
        using var server = JsonRpc.Attach(serverStream, new object());
        using var client = JsonRpc.Attach(clientStream);
        return await client.InvokeAsync<IMarshalableDisposable>(nameof(IStreamingSupport.SubscribeToDatatypeAsync));
    }

    public Task SubscribeToDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken) =>
        Task.CompletedTask;

    public Task UnsubscribeFromDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken)
    {
        LegacyUnsubscribed.Enqueue((datatypeId, itemId));
        return Task.CompletedTask;
    }

    public Task<(string, string)> RetrieveFileAsync(ClientAppId appId, SecureFileId fileId, CancellationToken ct) => throw new NotSupportedException();

    public Task RemoveFileAsync(ClientAppId appId, SecureFileId fileId, CancellationToken ct) => throw new NotSupportedException();

    public Task<bool> FileExistsAsync(ClientAppId appId, SecureFileId fileId, CancellationToken ct) => throw new NotSupportedException();

    /// <summary>
    /// A stream that the request handler opened for an observer, until the SDK disposes it.
    /// </summary>
    public sealed class Stream(DatatypeId datatypeId, ItemId itemId, IObserver<DatatypeStreamingArg> observer) : IMarshalableDisposable
    {
        public DatatypeId DatatypeId { get; } = datatypeId;

        public ItemId ItemId { get; } = itemId;

        public bool Disposed { get; private set; }

        public void Push(IMessage value) =>
            observer.OnNext(new DatatypeStreamingArg(DatatypeId, ItemId, [new DataItem(ItemId, value.ToByteArray())]));

        public void Dispose() => Disposed = true;
    }
}

public record DataItem(ItemId ItemId, byte[] SerializedBlob) : IDatatypeItem
{
    public DateTimeOffset Timestamp { get; } = DateTimeOffset.UtcNow;

    public Guid PluginId { get; set; }

    public Version PluginVersion { get; set; }

    public bool AnonymizedData { get; set; }
}

public record Stamped<T> : StampedDatatypeItem<T> where T : class, IMessage<T>, new()
{
    public Stamped(IDatatypeItem item) : base(item)
    {
    }
}

/// <summary>
/// A client SDK as the client libraries derive it: typed subscriptions over the base's, a short wait for the request
/// handler, and the registration changes that it is told of.
/// </summary>
[Plugin("{5DC1E7A0-0147-4000-8000-000000000002}", "Test client SDK", Version = "1.0.0.0", Description = "Client SDK of the client SDK tests")]
public class TestClientSdk : BaseClientSdk<ITestRequestHandler>
{
    public TestClientSdk(IAgent agent) : base(agent, nameof(TestClientSdk))
    {
        WaitInterval = TimeSpan.FromSeconds(1);
        ClientRegistrationChange += state =>
        {
            RegistrationChanges.Enqueue(state.ToString());
            return Task.CompletedTask;
        };
    }

    public ConcurrentQueue<string> RegistrationChanges { get; } = new();

    public Task<Subscription> SubscribeAsync<T>(ItemId itemId, SubscriptionCallback<T, Stamped<T>> callback, CancellationToken ct)
        where T : class, IMessage<T>, IMetadataProvider<IDatatypeMetadata>, new() =>
        SubscribeAsync<T, Stamped<T>, IDatatypeItem>(itemId, callback, item => new Stamped<T>(item), ct);
}

/// <summary>
/// A client SDK whose request handler is nowhere to be found.
/// </summary>
[Plugin("{5DC1E7A0-0147-4000-8000-000000000003}", "Orphan client SDK", Version = "1.0.0.0", Description = "Client SDK without a request handler")]
public class OrphanClientSdk : BaseClientSdk<IAbsentRequestHandler>
{
    public OrphanClientSdk(IAgent agent) : base(agent, nameof(OrphanClientSdk))
    {
        WaitInterval = TimeSpan.FromSeconds(1);
    }
}
