namespace Torritix.TechHub.Client.Instrumentation;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Software Development Kit for the TechHub Instrumentation Client.
/// </summary>
public sealed partial class InstrumentationClientSdk : BaseClientSdk<IClientRequestHandler>, IInstrumentationClientSdk
{
#if REQUEST_HANDLER_READS_DATATYPE_FILES // Nothing calls it, and no request handler has the TryToGetDatatypeByFileIdAsync that it hands on to.
    /// <inheritdoc />
    public async Task<bool> TryToGetDatatypeByFileIdAsync(SecureFileId fileId, IMessage datatypeToInitialize, CancellationToken ct = default)
    {
        // Readiness is awaited before the null check, so a null fileId is reported only once
        // readiness completes.
        await this.EnsureReadinessAsync(ct);
        if (fileId == null)
        {
            throw new ArgumentNullException(nameof(fileId));
        }

        return await this.RequestHandler.TryToGetDatatypeByFileIdAsync(this.ClientAppId, fileId, datatypeToInitialize, ct);
    }
#endif

    /// <inheritdoc />
    public async IAsyncEnumerable<StampedCollectionDatatypeItem> CollectDatatypeAsync(Type datatypeType, ItemId itemId, TimeSpan maximumAge,
        [EnumeratorCancellation] CancellationToken ct = default)
    {
        // Because this is an async iterator, none of these checks run when the method is called;
        // readiness and argument errors surface on the first MoveNextAsync.
        await this.EnsureReadinessAsync(ct);

        if (datatypeType == null)
        {
            throw new ArgumentNullException(nameof(datatypeType));
        }

        // Zero is accepted and passed on as an explicit age; only a negative span is rejected.
        if (maximumAge.Ticks < 0)
        {
            throw new ArgumentException("Age cannot be negative", nameof(maximumAge));
        }

        var datatypeAsyncEnumerable = this.CollectDatatypeHelperAsync(datatypeType, itemId, maximumAge, ct);
        await foreach (var datatype in datatypeAsyncEnumerable.WithCancellation(ct))
        {
            yield return datatype;
        }
    }

#if SECOND_COPY_OF_COLLECT_DATATYPE // A second copy of CollectDatatypeAsync(Type, ItemId, CancellationToken); the one in InstrumentationClientSdk.cs, whose null check its typed overload relies on, is built.
    // IInstrumentationClientSdk
    /// <inheritdoc />
    public async IAsyncEnumerable<StampedCollectionDatatypeItem> CollectDatatypeAsync(Type datatypeType, ItemId itemId, [EnumeratorCancellation] CancellationToken ct = default)
    {
        await this.EnsureReadinessAsync(ct);

        // Null as the age selects the service's default age rather than an age of zero.
        var datatypeAsyncEnumerable = this.CollectDatatypeHelperAsync(datatypeType, itemId, null, ct);
        await foreach (var datatype in datatypeAsyncEnumerable.WithCancellation(ct))
        {
            yield return datatype;
        }
    }
#endif

    private async IAsyncEnumerable<StampedCollectionDatatypeItem> CollectDatatypeHelperAsync(Type datatypeType, ItemId itemId, TimeSpan? maximumAge, [EnumeratorCancellation] CancellationToken ct = default)
    {
        await this.EnsureReadinessAsync(ct);

        var (datatypeId, parser) = this.GetIdAndParser(datatypeType);
        this.Log.Trace($"Collecting datatype {datatypeId}.");
        // HasValue tells an explicit age, including zero, apart from no age given, and picks which
        // request is sent.
        var datatypeAsyncEnumerable = maximumAge.HasValue ? this.RequestHandler.CollectDatatypeAsync(this.ClientAppId, datatypeId, itemId, maximumAge.Value, ct) : this.RequestHandler.CollectDatatypeUsingDefaultAgeAsync(this.ClientAppId, datatypeId, itemId, ct);

        await foreach (var datatype in datatypeAsyncEnumerable.WithCancellation(ct))
        {
            // Not asynchronous, but provides a cancellation point since not all implementations of IDatatypeCollection will do so.
            ct.ThrowIfCancellationRequested();
            // Each item is tagged with the type the caller asked for, not a type read from the
            // item.
            yield return new StampedCollectionDatatypeItem(datatype, datatypeType);
        }
    }
}
