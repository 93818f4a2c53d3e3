using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

using Google.Protobuf;

namespace Torritix.TechHub.Client.Instrumentation;

/// <summary>
/// The Client SDK class meant to be used by the clients to access and obtain Instrumentation information.
/// </summary>
[DtpPlugin("{8b6c68f2-2ea7-4081-9747-6f58b486cd52}", "DTP Instrumentation Client SDK", "DTP Instrumentation Software Development Kit")]
[DtpPublisher]
// ReSharper disable once UnusedType.Global - Dependency registration
[PluginRequires(Id = "{8328a7f0-21b0-41cd-85bf-7e019afd273d}", Version = "3.6.0.8819", AllowDynamicResolving = true)]
[DependencyKnownTypes(typeof(IClientRequestHandler))]
[Obsolete("Please use the IInstrumentationClientSdk interface instead of the InstrumentationClientSdk class", false)]
public sealed partial class InstrumentationClientSdk : BaseClientSdk<IClientRequestHandler>, IInstrumentationClientSdk
{
    /// <summary>
    /// Collects the items of the given datatype for the given item.
    /// </summary>
    public async IAsyncEnumerable<StampedCollectionDatatypeItem<T>> CollectDatatypeAsync<T>(ItemId itemId, [EnumeratorCancellation] CancellationToken ct = default)
        where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
    {
        // Because this is an async iterator, readiness is awaited only when enumeration starts,
        // not when the method is called. Cancelling ct or using WithCancellation also covers this
        // wait.
        await EnsureReadinessAsync(ct);
        // typeof(T) is never null, so the null check in the untyped overload always passes on this
        // path.
        await foreach (StampedCollectionDatatypeItem item in CollectDatatypeAsync(typeof(T), itemId, ct))
        {
            // Each item is wrapped as it arrives rather than buffered, so consumers still get
            // streaming.
            yield return new StampedCollectionDatatypeItem<T>(item);
        }
    }

    /// <summary>
    /// Collects the items of the given datatype for the given item, accepting cached data up to the given age.
    /// </summary>
    public async IAsyncEnumerable<StampedCollectionDatatypeItem<T>> CollectDatatypeAsync<T>(ItemId itemId, TimeSpan maximumAge, [EnumeratorCancellation] CancellationToken ct = default)
        where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
    {
        await EnsureReadinessAsync(ct);
        // maximumAge is passed through unchanged. This overload does no check on it.
        await foreach (StampedCollectionDatatypeItem item in CollectDatatypeAsync(typeof(T), itemId, maximumAge, ct))
        {
            yield return new StampedCollectionDatatypeItem<T>(item);
        }
    }

    /// <summary>
    /// Collects the items of the given datatype type for the given item.
    /// </summary>
    public async IAsyncEnumerable<StampedCollectionDatatypeItem> CollectDatatypeAsync(Type datatypeType, ItemId itemId, [EnumeratorCancellation] CancellationToken ct = default)
    {
        await EnsureReadinessAsync(ct);
        // The check runs only after readiness is awaited on the first MoveNextAsync. A null type
        // therefore throws during enumeration, not at the call.
        if (datatypeType is null)
        {
            throw new ArgumentNullException(nameof(datatypeType));
        }

        // null fills the age argument here, so no maximum age is passed.
        await foreach (StampedCollectionDatatypeItem item in CollectDatatypeHelperAsync(datatypeType, itemId, null, ct))
        {
            yield return item;
        }
    }
}
