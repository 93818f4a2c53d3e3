using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;

/// <summary>
/// Records a datatype value that a client hands in, rather than one that a collector is asked for,
/// through the collector of that datatype.
/// </summary>
public interface IAdHocCollectionManager
{
    /// <summary>
    /// Records the datatype value of <paramref name="record"/> for the client.
    /// </summary>
    Task RecordAdHocCollectionDatatypeAsync(ClientAppId clientAppId, AdHocCollectionDatatypeRecord record, CancellationToken cancellationToken = default);
}
