/*
 * Answers telemetry metadata queries: the server's current datatype restrictions, one datatype's
 * metadata found by generic type or Type object, all metadata, or metadata for one commodity. Each
 * query awaits EnsureReadinessAsync before delegating to RequestHandler. The package upload method
 * instead returns the base class's file-existence check for the given id and does not call
 * EnsureReadinessAsync itself.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Metadata;
using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Client.Instrumentation
{
    public sealed partial class InstrumentationClientSdk : BaseClientSdk<IClientRequestHandler>, IInstrumentationClientSdk,
        ICustomSoftwareTelemetrySdk
    {
        /// <inheritdoc cref="ICustomSoftwareTelemetrySdk.UploadMetadataPackageAsync" />
        public async Task<bool> UploadMetadataPackageAsync(SecureFileId fileId, CancellationToken ct = default)
        {
            return await base.FileExistsAsync(fileId, ct);
        }

        /// <inheritdoc cref="IDatatypeRestrictions.GetCurrentDatatypeRestrictionsAsync" />
        public async Task<DatatypeRestrictions> GetCurrentDatatypeRestrictionsAsync(CancellationToken ct = default)
        {
            await EnsureReadinessAsync(ct);
            return await RequestHandler.GetCurrentDatatypeRestrictionsAsync(ct);
        }

        /// <inheritdoc cref="IMetadataAggregator{DatatypeMetadata}.GetDatatypeMetadataAsync"/>
        public async Task<ICollectionDatatypeMetadata?> GetMetadataAsync<T>(CancellationToken ct = default)
            where T : class,
            IMetadataProvider<
                CollectionDatatypeMetadata>, Google.Protobuf.IMessage<T>, new()
        {
            await EnsureReadinessAsync(ct);
            // Only the first tuple element, the datatype id, is used, because the metadata lookup
            // is keyed by id. The parser is ignored here.
            var datatypeIdAndParser = GetIdAndParser<T>();
            return await RequestHandler.GetDatatypeMetadataAsync(datatypeIdAndParser.Item1, ct);
        }

        /// <inheritdoc cref="IMetadataAggregator{DatatypeMetadata}.GetDatatypeMetadataAsync"/>
        public async Task<ICollectionDatatypeMetadata?> GetMetadataAsync(Type datatypeType,
            CancellationToken ct = default)
        {
            await EnsureReadinessAsync(ct);
            // Same lookup as the generic overload, but resolved from a runtime Type for callers
            // that lack a compile-time type.
            var datatypeId = GetIdAndParser(datatypeType).Item1;
            return await RequestHandler.GetDatatypeMetadataAsync(datatypeId, ct);
        }

        /// <InheritDoc />
        public async IAsyncEnumerable<ICollectionDatatypeMetadata?> GetAllMetadataAsync(
            [EnumeratorCancellation] CancellationToken ct = default)
        {
            // Because this is an async iterator, the readiness wait runs on the first
            // MoveNextAsync call, not when the method is called.
            await EnsureReadinessAsync(ct);

            // The whole collection is fetched before the first item is yielded, so cancellation is
            // only observed by this request.
            var metadatas = await RequestHandler.GetAllDatatypeMetadataAsync(ct);
            foreach (var metadata in metadatas)
            {
                yield return metadata;
            }
        }

        /// <InheritDoc />
        public async IAsyncEnumerable<ICollectionDatatypeMetadata?> GetMetadataByCommodityAsync(
            CommodityType commodityType, [EnumeratorCancellation] CancellationToken ct = default)
        {
            await EnsureReadinessAsync(ct);

            await foreach (var metadata in RequestHandler.GetMetadataByCommodityAsync(commodityType, ct))
            {
                // Items are streamed, and the token is checked between items, so enumeration stops
                // at the next item after cancellation even if the source keeps producing.
                ct.ThrowIfCancellationRequested();
                yield return metadata;
            }
        }
    }
}
