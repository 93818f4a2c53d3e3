namespace Torritix.TechHub.Common.AdHocCollection;

using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

/// <summary>
/// Interface implemented by datatype plugin.
/// </summary>
public interface IAdHocCollectionDatatypeCollector : ICollector, IMetadataProducer<ICollectionDatatypeMetadata>
{
    /// <summary>
    /// Record ad-hoc collection. An ad-hoc collection comes from an external source, such as a file.
    /// </summary>
    /// <param name="clientAppId">ClientAppId of the app recording the ad-hoc collection.</param>
    /// <param name="record">Record to write for the datatype.</param>
    /// <param name="cancellationToken">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    Task RecordAdHocCollectionDatatypeAsync(ClientAppId clientAppId, AdHocCollectionDatatypeRecord record, CancellationToken cancellationToken = default);
}
