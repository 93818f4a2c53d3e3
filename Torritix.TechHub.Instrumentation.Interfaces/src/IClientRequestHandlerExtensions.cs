/*
 * Collects all items of the datatype that matches message type T, using the handler's default
 * maximum age, and deserializes the single result into T.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Google.Protobuf;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation;

public static class IClientRequestHandlerExtensions
{
    public static async Task<T> CollectSingleAsync<T>(this IClientRequestHandler handler,
        ClientAppId clientAppId, CancellationToken ct) where T : class, IMessage<T>, IMetadataProvider<ICollectionDatatypeMetadata>, new()
    {
        ct.ThrowIfCancellationRequested();
        // The datatype id is looked up by T's simple class name, not its full name.
        var datatypeId = DatatypeMetadataVault.GetDatatypeId(typeof(T).Name);

        // The whole stream is buffered into a list so the item count can be checked before any
        // result is used.
        var list = await handler.CollectDatatypeUsingDefaultAgeAsync(clientAppId, datatypeId, ItemId.All, ct)
            .ToListAsync().ConfigureAwait(false);

        // Exactly one item is required: two or more results throw here, and zero results throw in
        // the return below.
        if (list.Count > 1)
        {
            throw new InvalidOperationException($"Collection of all the items of " +
                                                $"{DatatypeMetadataVault.Collection.GetName(datatypeId)} returned {list.Count} when a single one was expected.");
        }

        return (list.FirstOrDefault() ?? throw new InvalidOperationException($"No items found in the collection of all the items of " +
                                                                       $"{DatatypeMetadataVault.Collection.GetName(datatypeId)}.")).SerializedBlob.Deserialize<T>();
    }
}
