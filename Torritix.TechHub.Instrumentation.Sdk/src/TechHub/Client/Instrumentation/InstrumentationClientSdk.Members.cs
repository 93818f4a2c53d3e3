using System.Runtime.CompilerServices;
using Google.Protobuf;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Client.Instrumentation;

/// <summary>
/// The members of <see cref="IInstrumentationClientSdk"/> that the other pieces leave out: each one waits for the
/// request handler and hands the call on to it for this client's application.
/// </summary>
public sealed partial class InstrumentationClientSdk
{
    private const string LogId = "InstClientSdk";

    /// <summary>
    /// Creates the SDK for the agent that loads it; the request handler is found when the agent's plugins have started.
    /// </summary>
    public InstrumentationClientSdk(IAgent agent) : base(agent, LogId)
    {
    }

    /// <inheritdoc />
    Task IInstrumentationClientSdk.RemoveFileAsync(SecureFileId fileId, CancellationToken ct) => base.RemoveFileAsync(fileId, ct);

    /// <inheritdoc />
    Task<bool> IInstrumentationClientSdk.FileExistsAsync(SecureFileId fileId, CancellationToken ct) => base.FileExistsAsync(fileId, ct);

    /// <inheritdoc />
    public async IAsyncEnumerable<StampedCollectionDatatypeItem<T>> RetrieveClientDataAsync<T>(ItemId itemId, DateTimeOffset fromTime,
        DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct)
        where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
    {
        await EnsureReadinessAsync(ct);
        var (datatypeId, _) = GetIdAndParser<T>();
        await foreach (var item in RequestHandler.RetrieveClientDataAsync(ClientAppId, datatypeId, itemId, fromTime, toTime, ct))
        {
            yield return new(item);
        }
    }

    /// <inheritdoc />
    public async IAsyncEnumerable<StampedCollectionDatatypeItem> RetrieveClientDataAsync(Type datatypeType, ItemId itemId,
        DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct)
    {
        await EnsureReadinessAsync(ct);
        var (datatypeId, _) = GetIdAndParser(datatypeType);
        await foreach (var item in RequestHandler.RetrieveClientDataAsync(ClientAppId, datatypeId, itemId, fromTime, toTime, ct))
        {
            yield return new(item, datatypeType);
        }
    }

    /// <inheritdoc />
    public Task<PeriodicCollectionRequest> StartPeriodicCollectionRequestAsync<T>(ItemId itemId, TimeSpan collectionInterval,
        TimeSpan requestDuration, CancellationToken ct)
        where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new() =>
        StartPeriodicCollectionRequestAsync(typeof(T), itemId, collectionInterval, requestDuration, ct);

    /// <inheritdoc />
    public async Task<PeriodicCollectionRequest> StartPeriodicCollectionRequestAsync(Type datatypeType, ItemId itemId,
        TimeSpan collectionInterval, TimeSpan requestDuration, CancellationToken ct)
    {
        await EnsureReadinessAsync(ct);
        var (datatypeId, _) = GetIdAndParser(datatypeType);
        var received = DateTimeOffset.Now;
        var requestId = await RequestHandler.StartPeriodicCollectionRequestAsync(ClientAppId, datatypeId, itemId, collectionInterval, requestDuration, ct);
        var request = CollectionRequestData.Create(ClientAppId, datatypeId, itemId, requestId, received, collectionInterval, requestDuration,
            CollectionReason.Scheduled);
        return new PeriodicCollectionRequest(request, CreateCancelRequestDelegate(datatypeId, itemId, ct));
    }

    /// <summary>
    /// The cancel function handed out with a periodic collection request: it cancels this client's requests for the datatype and item.
    /// </summary>
    private CancelPeriodicCollectionRequest CreateCancelRequestDelegate(DatatypeId datatypeId, ItemId itemId, CancellationToken ct) =>
        () => RequestHandler.CancelPeriodicCollectionRequestAsync(ClientAppId, datatypeId, itemId, ct);

    /// <inheritdoc />
    public Task<Subscription> SubscribeAsync<T>(ItemId itemId, SubscriptionCallback<T, StampedCollectionDatatypeItem<T>> consumerCallback,
        CancellationToken ct)
        where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new() =>
        SubscribeAsync<T, StampedCollectionDatatypeItem<T>, ICollectionDatatypeItem>(itemId, consumerCallback, item => new(item), ct);

    /// <inheritdoc />
    public Task<Subscription> SubscribeAsync(Type datatypeType, ItemId itemId, SubscriptionCallback<StampedCollectionDatatypeItem> consumerCallback,
        CancellationToken ct) =>
        SubscribeAsync<StampedCollectionDatatypeItem, ICollectionDatatypeItem>(datatypeType, itemId, consumerCallback, item => new(item, datatypeType), ct);

    /// <inheritdoc />
    public async Task<DatatypeStateChangeRequestId> EnableEventBasedDatatypeAsync(DatatypeId datatypeId, TimeSpan duration, CancellationToken cancellationToken)
    {
        await EnsureReadinessAsync(cancellationToken);
        return await RequestHandler.EnableEventBasedDatatypeAsync(ClientAppId, datatypeId, duration, cancellationToken);
    }

    /// <inheritdoc />
    public async Task ResetRequestedEventBasedDatatypeState(DatatypeStateChangeRequestId datatypeStateChangeRequestId, CancellationToken cancellationToken)
    {
        await EnsureReadinessAsync(cancellationToken);
        await RequestHandler.UndoDatatypeStateRequestAsync(ClientAppId, datatypeStateChangeRequestId, cancellationToken);
    }

    /// <inheritdoc />
    public async Task EmitCustomSoftwareTelemetryEventAsync(CustomSoftwareTelemetryEvent eventValue, CancellationToken ct = default)
    {
        await EnsureReadinessAsync(ct);
        await CreateCustomSoftwareTelemetryClient().EmitCustomSoftwareTelemetryEventAsync(ClientAppId, eventValue, ct);
    }

    /// <inheritdoc />
    public async Task EmitCustomSoftwareTelemetryEventAsync(CustomSoftwareTelemetryEvent eventValue, AssociatedFile associatedFile, CancellationToken ct = default)
    {
        await EnsureReadinessAsync(ct);
        await CreateCustomSoftwareTelemetryClient().EmitCustomSoftwareTelemetryEventAsync(ClientAppId, eventValue, associatedFile, ct);
    }

    /// <inheritdoc />
    public async Task EmitCustomSoftwareTelemetryEventAsync<TEventDataType>(CustomSoftwareTelemetryEvent<TEventDataType> eventValue,
        CancellationToken ct = default) where TEventDataType : class
    {
        await EnsureReadinessAsync(ct);
        await CreateCustomSoftwareTelemetryClient().EmitCustomSoftwareTelemetryEventAsync(ClientAppId, eventValue, ct);
    }

    /// <inheritdoc />
    public async Task EmitCustomSoftwareTelemetryEventAsync<TEventDataType>(CustomSoftwareTelemetryEvent<TEventDataType> eventValue,
        AssociatedFile associatedFile, CancellationToken ct = default) where TEventDataType : class
    {
        await EnsureReadinessAsync(ct);
        await CreateCustomSoftwareTelemetryClient().EmitCustomSoftwareTelemetryEventAsync(ClientAppId, eventValue, associatedFile, ct);
    }

    /// <summary>
    /// The client that validates and maps an event and sends it through the current request handler.
    /// </summary>
    private CustomSoftwareTelemetryClient CreateCustomSoftwareTelemetryClient() =>
        new(Log, new EventValidator(), new EventMapper(new EventDataSerializer()), RequestHandler);
}
