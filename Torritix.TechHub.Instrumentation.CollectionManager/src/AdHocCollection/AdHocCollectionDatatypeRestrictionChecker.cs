/*
 * Decides whether a collection datatype may be recorded ad hoc. It does this by looking up the
 * datatype's id in a fixed allow-set, which holds one entry: the custom software telemetry event.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation.AdHocCollection;

public class AdHocCollectionDatatypeRestrictionChecker : IAdHocCollectionDatatypeRestrictionChecker
{
    /// <summary>
    /// Collections which allows ad hoc.
    /// </summary>
    private static readonly IReadOnlySet<DatatypeId> AllowedCollectionDatatypes = new HashSet<DatatypeId>()
    {
        CustomSoftwareTelemetryEvent.DatatypeId,
    };

    /// <inheritdoc/>
    public bool IsAdHocCollectionAllowed(ICollectionDatatypeMetadata collectionDatatypeMetadata)
    {
        // Only the datatype id is compared; no other part of the metadata is examined.
        return AllowedCollectionDatatypes.Contains(collectionDatatypeMetadata.DatatypeId);
    }
}
