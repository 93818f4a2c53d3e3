/*
 * Streams periodic collection requests for one datatype and item, pairing each with a delegate
 * that can cancel it. The generic overload forwards to the Type-based one. That overload awaits
 * readiness, resolves the datatype id, then pulls requests one at a time from the request
 * handler's async enumerator.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Client.Instrumentation;

/// <summary>
/// The main entry for the DTP Instrumentation Client SDK.
/// </summary>
#pragma warning disable CS0618 // Type or member is obsolete
public sealed partial class InstrumentationClientSdk : BaseClientSdk<IClientRequestHandler>, IInstrumentationClientSdk, ICustomSoftwareTelemetrySdk
#pragma warning restore CS0618 // Type or member is obsolete
{
    /// <summary>
    /// T only selects the datatype; each request from the Type-based overload is passed through
    /// unchanged.
    /// </summary>
    public async IAsyncEnumerable<PeriodicCollectionRequest> RetrievePeriodicCollectionRequestAsync<T>(ItemId itemId,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
        where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
    {
        await foreach (var request in RetrievePeriodicCollectionRequestAsync(typeof(T), itemId, cancellationToken))
        {
            yield return request;
        }
    }

    public async IAsyncEnumerable<PeriodicCollectionRequest> RetrievePeriodicCollectionRequestAsync(
        Type datatypeType, ItemId itemId, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // As this is an async iterator, neither readiness nor any later step runs until the caller
        // starts enumerating.
        await EnsureReadinessAsync(cancellationToken);
        var (datatypeId, _) = GetIdAndParser(datatypeType);
        Log.Trace($"{nameof(RetrievePeriodicCollectionRequestAsync)}: Retrieving periodic collection requests " +
                  $"for datatype {datatypeId} with {(itemId.IsAll ? "all items" : $"item {itemId}")}.");

        // await using disposes the handler's enumerator even when the consumer stops early or
        // cancellation throws.
        await using var collectionRequests = RequestHandler
            .RetrievePeriodicCollectionRequestsAsync(ClientAppId, datatypeId, itemId, cancellationToken)
            .GetAsyncEnumerator();

        while (await collectionRequests.MoveNextAsync())
        {
            var collectionRequest = collectionRequests.Current;
            // A new cancel delegate is built for each request, from the shared datatype id, item
            // id and token rather than from the request itself.
            CancelPeriodicCollectionRequest cancelRequest =
                CreateCancelRequestDelegate(datatypeId, itemId, cancellationToken);
            yield return new PeriodicCollectionRequest(collectionRequest, cancelRequest);
        }
    }
}
