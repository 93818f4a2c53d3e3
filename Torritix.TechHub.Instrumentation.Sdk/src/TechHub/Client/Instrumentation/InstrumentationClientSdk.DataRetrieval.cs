/*
 * Streams stored datatype items for one item id, either for a single day or for a from–to range,
 * and wraps each result in a stamped item. Each method awaits readiness, resolves the datatype id
 * from the requested type, and then relays the request handler's stream. The generic overloads
 * take the type from T, while the last overload takes it from a runtime Type. Only the daily
 * queries pass ClientAppId.
 */
using System.Runtime.CompilerServices;
using Torritix.TechHub.Common;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;

namespace Torritix.TechHub.Client.Instrumentation;

/// <summary>
/// Software Development Kit that allows instrumenting TechHub
/// </summary>
public sealed partial class InstrumentationClientSdk : BaseClientSdk<IClientRequestHandler>, IInstrumentationClientSdk
{
    #region Validation-free methods

    /// <inheritdoc />
    public async IAsyncEnumerable<StampedCollectionDatatypeItem<T>> RetrieveDailyClientDataAsync<T>(
        ItemId itemId,
        DateTimeOffset date,
        [EnumeratorCancellation] CancellationToken ct)
        where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
    {
        // Because this is an async iterator, the readiness check runs only once enumeration
        // starts, not when the method is called.
        await EnsureReadinessAsync(ct);
        // Only the datatype id is needed here, so the parser half of the tuple is discarded.
        var (datatypeId, _) = GetIdAndParser<T>();

        await foreach (var item in RequestHandler.RetrieveDailyClientDataAsync(ClientAppId, datatypeId, itemId, date, ct))
        {
            yield return new(item);
        }
    }

    /// <inheritdoc />
    public async IAsyncEnumerable<StampedCollectionDatatypeItem<T>> RetrieveDataItemsAsync<T>(ItemId itemId,
        DateTimeOffset from, DateTimeOffset to,
        [EnumeratorCancellation] CancellationToken ct)
        where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
    {
        await EnsureReadinessAsync(ct);
        var (datatypeId, _) = GetIdAndParser<T>();

        // Unlike the daily queries, this range query is not scoped by ClientAppId.
        await foreach (var item in RequestHandler.RetrieveCollectionDatatypeAsync(datatypeId, itemId, from, to, ct))
        {
            yield return new(item);
        }
    }

    /// <inheritdoc />
    public async IAsyncEnumerable<StampedCollectionDatatypeItem> RetrieveDailyClientDataAsync(Type datatypeType,
        ItemId itemId, DateTimeOffset date,
        [EnumeratorCancellation] CancellationToken ct)
    {
        await EnsureReadinessAsync(ct);
        // The datatype id comes from the runtime Type instead of a generic argument.
        var (datatypeId, _) = GetIdAndParser(datatypeType);

        await foreach (var item in RequestHandler.RetrieveDailyClientDataAsync(ClientAppId, datatypeId, itemId, date, ct))
        {
            // The non-generic wrapper takes the runtime type alongside the raw item.
            yield return new(item, datatypeType);
        }
    }

    #endregion
}
