using Torritix.TechHub.Metadata;

namespace Torritix.TechHub.Instrumentation.AdHocCollection;

/// <summary>
/// Tells whether a client may record values of a collection datatype ad hoc.
/// </summary>
public interface IAdHocCollectionDatatypeRestrictionChecker
{
    bool IsAdHocCollectionAllowed(ICollectionDatatypeMetadata collectionDatatypeMetadata);
}
