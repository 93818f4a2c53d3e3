/*
 * Declares the instrumentation client contract. It covers fetching, checking and removing files by
 * SecureFileId, looking up datatype metadata, collecting datatype items on demand or periodically,
 * reading stored items over a time range, subscribing to items, and reading or changing datatype
 * restrictions and event-based state. Most operations come in pairs. One form is generic, and its
 * T must be a protobuf message with a parameterless constructor that provides collection metadata.
 * The other form takes a runtime Type and yields untyped StampedCollectionDatatypeItem values.
 * Multi-item results are IAsyncEnumerable streams consumed with await foreach, and every member
 * declared here requires a CancellationToken.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using System;
using Torritix.TechHub.Metadata;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using Torritix.TechHub.Exceptions;
using Google.Protobuf.Collections;
using Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Common;
using System.Text.Json;

namespace Torritix.TechHub.Client.Instrumentation
{
    /// <summary>
    /// Besides its own members, an implementation must also satisfy the base client, both plugin
    /// interfaces and ICustomSoftwareTelemetrySdk, so it also carries the custom event emit
    /// overloads.
    /// </summary>
    public interface IInstrumentationClientSdk :  IBaseClientSdk<IClientRequestHandler>, IAgentPlugin, IFrameworkPlugin, ICustomSoftwareTelemetrySdk
    {
        /// <summary>
        /// The result is a named tuple, so callers can read Name and Path instead of Item1 and
        /// Item2.
        /// </summary>
        Task<(string Name, string Path)> RetrieveFileAsync(
        SecureFileId fileId,
        CancellationToken ct);
        Task RemoveFileAsync(
        SecureFileId fileId,
        CancellationToken ct);

        Task<bool> FileExistsAsync(
        SecureFileId fileId,
        CancellationToken ct);

        /// <summary>
        /// Streams metadata for one CommodityType, whereas the generic and Type-based lookups below
        /// each return a single entry.
        /// </summary>
        IAsyncEnumerable<ICollectionDatatypeMetadata> GetMetadataByCommodityAsync(CommodityType commodityType, CancellationToken ct);

        /// <summary>
        /// This constraint names the concrete CollectionDatatypeMetadata, whereas the collection,
        /// retrieval and subscription methods below require
        /// IMetadataProvider&lt;ICollectionDatatypeMetadata&gt;.
        /// </summary>
        Task<ICollectionDatatypeMetadata> GetMetadataAsync<T>(
            CancellationToken ct)
            where T : class, IMetadataProvider<CollectionDatatypeMetadata>, IMessage<T>, new();

        /// <summary>
        /// Runtime counterpart of the generic overload, for when the datatype is only known as a
        /// Type value.
        /// </summary>
        Task<ICollectionDatatypeMetadata> GetMetadataAsync(
            Type datatypeType,
            CancellationToken ct);

        IAsyncEnumerable<ICollectionDatatypeMetadata> GetAllMetadataAsync(CancellationToken ct);

        /// <summary>
        /// Typed results arrive as StampedCollectionDatatypeItem&lt;T&gt;, while the Type-based
        /// overloads below yield the non-generic StampedCollectionDatatypeItem instead.
        /// </summary>
        IAsyncEnumerable<StampedCollectionDatatypeItem<T>> CollectDatatypeAsync<T>(
            ItemId itemId,
            CancellationToken ct)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new();

        /// <summary>
        /// Same as the overload above, with an extra maximumAge TimeSpan before the token.
        /// </summary>
        IAsyncEnumerable<StampedCollectionDatatypeItem<T>> CollectDatatypeAsync<T>(
            ItemId itemId,
            TimeSpan maximumAge,
            CancellationToken ct)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new();

        IAsyncEnumerable<StampedCollectionDatatypeItem> CollectDatatypeAsync(
            Type datatypeType,
            ItemId itemId,
            CancellationToken ct);

        IAsyncEnumerable<StampedCollectionDatatypeItem> CollectDatatypeAsync(
            Type datatypeType,
            ItemId itemId,
            TimeSpan maximumAge,
            CancellationToken ct);

        /// <summary>
        /// Takes two spans, collectionInterval and requestDuration, and returns a
        /// PeriodicCollectionRequest.
        /// </summary>
        Task<PeriodicCollectionRequest> StartPeriodicCollectionRequestAsync<T>(
            ItemId itemId,
            TimeSpan collectionInterval,
            TimeSpan requestDuration,
            CancellationToken ct)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new();

        Task<PeriodicCollectionRequest> StartPeriodicCollectionRequestAsync(
            Type datatypeType,
            ItemId itemId,
            TimeSpan collectionInterval,
            TimeSpan requestDuration,
            CancellationToken ct);

        /// <summary>
        /// Returns a stream rather than a single request, so an item may have zero or more periodic
        /// requests for the datatype.
        /// </summary>
        IAsyncEnumerable<PeriodicCollectionRequest> RetrievePeriodicCollectionRequestAsync<T>(
            ItemId itemId,
            CancellationToken ct)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new();

        IAsyncEnumerable<PeriodicCollectionRequest> RetrievePeriodicCollectionRequestAsync(
            Type datatypeType,
            ItemId itemId,
            CancellationToken ct);

        /// <summary>
        /// Bounded by fromTime and toTime as DateTimeOffset values, so both ends carry their UTC
        /// offset.
        /// </summary>
        IAsyncEnumerable<StampedCollectionDatatypeItem<T>> RetrieveDataAsync<T>(
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            CancellationToken ct)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new();

        IAsyncEnumerable<StampedCollectionDatatypeItem> RetrieveDataAsync(
            Type datatypeType,
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            CancellationToken ct);

        IAsyncEnumerable<StampedCollectionDatatypeItem<T>> RetrieveClientDataAsync<T>(
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            CancellationToken ct)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new();

        IAsyncEnumerable<StampedCollectionDatatypeItem> RetrieveClientDataAsync(
            Type datatypeType,
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            CancellationToken ct);

        /// <summary>
        /// Takes one requestDate instead of a from/to pair.
        /// </summary>
        IAsyncEnumerable<StampedCollectionDatatypeItem<T>> RetrieveDailyClientDataAsync<T>(
            ItemId itemId,
            DateTimeOffset requestDate,
            CancellationToken ct)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new();

        IAsyncEnumerable<StampedCollectionDatatypeItem> RetrieveDailyClientDataAsync(
            Type datatypeType,
            ItemId itemId,
            DateTimeOffset requestDate,
            CancellationToken ct);

        /// <summary>
        /// The callback type carries both T and StampedCollectionDatatypeItem&lt;T&gt;, while the
        /// Type-based overload below takes a callback over the untyped item only.
        /// </summary>
        Task<Subscription> SubscribeAsync<T>(
            ItemId itemId,
            SubscriptionCallback<T, StampedCollectionDatatypeItem<T>> consumerCallback,
            CancellationToken ct)
            where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new();

        Task<Subscription> SubscribeAsync(
            Type datatypeType,
            ItemId itemId,
            SubscriptionCallback<StampedCollectionDatatypeItem> consumerCallback,
            CancellationToken ct);

        Task<DatatypeRestrictions> GetCurrentDatatypeRestrictionsAsync(CancellationToken ct);

        /// <summary>
        /// The returned DatatypeStateChangeRequestId is the handle that
        /// ResetRequestedEventBasedDatatypeState takes, so enabling must come first and its id must
        /// be kept to reset that request.
        /// </summary>
        Task<DatatypeStateChangeRequestId> EnableEventBasedDatatypeAsync(DatatypeId datatypeId, TimeSpan duration, CancellationToken cancellationToken);

        /// <summary>
        /// Returns a Task despite lacking the Async suffix, so it should be awaited like the
        /// others.
        /// </summary>
        Task ResetRequestedEventBasedDatatypeState(DatatypeStateChangeRequestId datatypeStateChangeRequestId, CancellationToken cancellationToken);
    }
}
