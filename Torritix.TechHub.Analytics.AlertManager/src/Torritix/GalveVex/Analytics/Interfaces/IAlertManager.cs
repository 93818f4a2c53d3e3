using Torritix.GalveVex.Common.PluginInterfaces.Analytics;
using Torritix.GalveVex.Metadata.Interfaces;
using Torritix.GalveVex.Sdk.Common.Identifiers;
using Torritix.GalveVex.Sdk.Common.PluginInterfaces;

namespace Torritix.GalveVex.Analytics.Interfaces
{
    /// <summary>
    /// Interface for managing alerts.
    /// </summary>
    public interface IAlertManager : IMetadataAggregator<IAlertDatatypeMetadata>
    {
        /// <summary>
        /// Executes alert calculation(s) using the supplied parameters and returns
        /// a set of the resultant alert strings.
        /// </summary>
        /// <param name="metadata">The metadata from which to execute alert calculation.</param>
        /// <param name="itemId">Optional item ID for which to retrieve the alert.</param>
        /// <param name="clientAppId">The ID of the client app making this request.</param>
        /// <param name="alertParameterType">Fully qualified name of the alert parameters type.</param>
        /// <param name="parameters">Input parameters used to manage alert details/qualification.</param>
        /// <param name="ct">The cancellation token to use to cancel alert calculation.</param>
        /// <returns>A collection of tuples representing (1) instance alert parameters and (2) the alert item that matches the parameters.</returns>
        Task<Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem?)>>> RunAlert(IAlertDatatypeMetadata metadata, AlertId itemId, ClientAppId clientAppId, Type alertParameterType, Dictionary<ClientAppId, IAlertParameters> parameters, CancellationToken ct);              
    }
}
