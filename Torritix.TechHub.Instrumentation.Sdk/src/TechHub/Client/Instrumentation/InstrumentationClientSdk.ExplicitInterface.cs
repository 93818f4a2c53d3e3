using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;

using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

using Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;

using Torritix.TechHub.Instrumentation;

using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;

using Google.Protobuf;
using Torritix.TechHub.Sdk.Metadata;


namespace Torritix.TechHub.Client.Instrumentation;

public sealed partial class InstrumentationClientSdk
    : BaseClientSdk<IClientRequestHandler>, IInstrumentationClientSdk, ICustomSoftwareTelemetrySdk
{
    #region Additional Protocols

    // NOTE: This isn't exactly protocol-like. This is because this Plugin makes use
    // of platform functionality that BaseClientSdk proclaims to be ignorant of.

    #region Client-side Plugin Proxies

    /// <inheritdoc/>
    async IAsyncEnumerable<StampedCollectionDatatypeItem<T>> IInstrumentationClientSdk.RetrieveDataAsync<T>(
        ItemId itemId,
        DateTimeOffset from,
        DateTimeOffset to,
        [EnumeratorCancellation] CancellationToken ct)
    {
        // The body is lazy, so the readiness wait only starts when enumeration begins.
        await this.EnsureReadinessAsync(ct);

        // Only the datatype id is needed here; the parser is ignored.
        DatatypeId id = this.GetIdAndParser<T>().Item1;

        // The token is passed on, so cancelling also stops the handler's stream. Through
        // EnumeratorCancellation, this includes a token supplied via WithCancellation.
        await foreach(ICollectionDatatypeItem response in this.RequestHandler.RetrieveCollectionDatatypeAsync(
            id,
            itemId,
            from, to, ct))
        {
            yield return new(response);
        }
    }

    /// <inheritdoc/>
    async IAsyncEnumerable<StampedCollectionDatatypeItem> IInstrumentationClientSdk.RetrieveDataAsync(
        Type datatypeType,
        ItemId itemId,
        DateTimeOffset from,
        DateTimeOffset to,
        [EnumeratorCancellation] CancellationToken ct)
    {
        await this.EnsureReadinessAsync(ct);

        DatatypeId id = this.GetIdAndParser(datatypeType).Item1;

        await foreach(ICollectionDatatypeItem response in this.RequestHandler.RetrieveCollectionDatatypeAsync(
            id,
            itemId,
            from, to, ct))
        {
            // The non-generic overload has no T, so the runtime type travels with each item.
            yield return new(response, datatypeType);
        }
    }

    /// <inheritdoc/>
    async Task<(string Name, string Path)> IInstrumentationClientSdk.RetrieveFileAsync(
        SecureFileId fileId,
        CancellationToken ct)
    {
        return await base.RetrieveFileAsync(fileId, ct);
    }

    /// <summary>
    /// Starts a request to retrieve a periodic collection datatype.
    /// This request can be cancelled at any time by cancelling the
    /// <see cref="CancellationToken"/> passed to the method.
    /// </summary>
    /// <typeparam name="T">The periodic collection datatype for which the request is being made.</typeparam>
    /// <param name="itemId">The identifier of the item for which the request is being made</param>
    /// <param name="ct">Cancellation Token which can be used to cancel the asynchronous operation.</param>
    async IAsyncEnumerable<PeriodicCollectionRequest> IInstrumentationClientSdk.RetrievePeriodicCollectionRequestAsync<T>(
        ItemId itemId,
        [EnumeratorCancellation] CancellationToken ct)
    {
        // Readiness is awaited inside the iterator, so it runs on the first MoveNextAsync, not
        // when the method is called; nothing is sent to the handler before it completes.
        await this.EnsureReadinessAsync(ct);

        DatatypeId datatypeId = this.GetIdAndParser<T>().Item1;

        // An "all" item id is logged as "all items" rather than as an id.
        this.Log.Trace($"{nameof(IInstrumentationClientSdk.RetrievePeriodicCollectionRequestAsync)}: Retrieving periodic collection requests for datatype {datatypeId} with {(itemId.IsAll ? "all items" : $"item {itemId}")}.");

        await foreach (CollectionRequestData response in this.RequestHandler
            .RetrievePeriodicCollectionRequestsAsync(this.ClientAppId, datatypeId, itemId, ct))
        {
            // Each yielded request gets its own cancel delegate, built from this datatype, item
            // and token, so cancelling one request is tied to exactly the values it was produced
            // for.
            var cancelRequest = this.CreateCancelRequestDelegate(datatypeId, itemId, ct);

            yield return new PeriodicCollectionRequest(response, cancelRequest);
        }
    }

    #endregion
    #endregion
}
