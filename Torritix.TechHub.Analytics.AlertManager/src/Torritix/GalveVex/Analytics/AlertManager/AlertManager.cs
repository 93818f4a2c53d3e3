using Torritix.Client.Framework.Common.Annotations;
using Torritix.GalveVex.Analytics.Common;
using Torritix.GalveVex.Analytics.Interfaces;
using Torritix.GalveVex.Analytics.IntegratedAnalytics.PreparedSQLs;
using Torritix.GalveVex.Analytics.IntegratedAnalytics.Validation;
using Torritix.GalveVex.AnalyticsServer.Common.Utils;
using Torritix.GalveVex.Common.Attributes;
using Torritix.GalveVex.Common.PluginInterfaces;
using Torritix.GalveVex.Common.PluginInterfaces.Analytics;
using Torritix.GalveVex.Common.PluginInterfaces.Inventory;
using Torritix.GalveVex.Common.PluginInterfaces.Instrumentation;
using Torritix.GalveVex.Common.PluginInterfaces.LogManagement;
using Torritix.GalveVex.Exceptions;
using Torritix.GalveVex.Metadata.Interfaces;
using Torritix.GalveVex.Sdk.Common;
using Torritix.GalveVex.Sdk.Common.Identifiers;
using Torritix.GalveVex.Sdk.Common.PluginInterfaces;
using Torritix.GalveVex.Sdk.Common.Utilities;
using Torritix.GalveVex.Sdk.Common.Utilities.BaseClasses;
using Torritix.GalveVex.Sdk.Exceptions;
using Torritix.GalveVex.Sdk.Metadata;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Immutable;

namespace Torritix.GalveVex.Analytics.AlertManager
{
    /// <summary>
    /// Class for managing analytics.
    /// </summary>
    [DtpPlugin("{9db632b8-6544-4bff-bc05-786db0b30f8f}", "Alert Manager Plugin", "Manages DTP alerts.")]
    [DtpPublisher]
    [PublishedInterface(typeof(IAlertManager))]
    public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
    {
        #region Nested structures

        #endregion

        #region IAlertManager implementation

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
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="metadata"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown if <paramref name="metadata"/> does not support alert qualification method specified by <see cref="clientAppId"/> or <see cref="alertParameterType"/>.</exception>
        /// <exception cref="Exception">Thrown if an unhandled error occurs during alert calculation.</exception>
        public Task<Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem?)>>> RunAlert(IAlertDatatypeMetadata metadata, AlertId itemId, ClientAppId clientAppId, Type alertParameterType, Dictionary<ClientAppId, IAlertParameters> parameters, CancellationToken ct)
            => RunAlertAsync(metadata, null, itemId, clientAppId, alertParameterType, parameters, ct);

        /// <summary>
        /// Base implementation of method definded in interface IAlertManager.
        /// Executes alert calculation(s) against the given dependencies using the supplied parameters and returns
        /// a set of the resultant alert strings.
        /// </summary>
        /// <param name="metadata">The metadata from which to execute alert calculation.</param>
        /// <param name="dependencies">
        /// Datatype sample details necessary to calculate the alert set.
        /// When null, all known datatype samples will be queried.
        /// </param>
        /// <param name="itemId">Optional item ID, for which to retrieve the alert.</param>
        /// <param name="clientAppId">The ID of the client app making this request.</param>
        /// <param name="alertParameterType">Fully qualified name of the alert parameters type.</param>
        /// <param name="parameters">Input parameters used to manage alert details/qualification.</param>
        /// <param name="ct">The cancellation token to use to cancel alert calculation.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="metadata"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown if <paramref name="metadata"/> does not support alert qualification method specified by <see cref="clientAppId"/> or <see cref="alertParameterType"/>.</exception>
        /// <exception cref="Exception">Thrown if an unhandled error occurs during alert calculation.</exception>
        protected override async Task<Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem?)>>> RunAlertAsync(IAlertDatatypeMetadata metadata, IDictionary<(Type, DatatypeId), IList<DependencySample>>? dependencies, AlertId itemId, ClientAppId clientAppId, Type alertParameterType, Dictionary<ClientAppId, IAlertParameters> parameters, CancellationToken ct)
        {
            // A null metadata is rejected first because the type check, the dependency preparation
            // and the subscriber lookup below all read it.
            if (null == metadata)
            {
                throw new ArgumentNullException(nameof(metadata));
            }

            // The metadata must accept the requested parameter type before any dependency data is
            // gathered, so an unsupported request fails early.
            if (!metadata.IsSupported(alertParameterType))
            {
                throw new ArgumentException($"Specified metadata does not the specified alert parameters type.");
            }

            // Support multi-tenancy
            (dependencies, IDictionary<Guid, IList<DependencySample>> accountIdRequestedDependencies) = dependencies is null ? 
                await this.PrepareCustomDependencies() : await this.PrepareDependencies(metadata, dependencies);

            // The result is computed once from the prepared dependencies, before the account loop,
            // so the report account's pass below can reuse it instead of computing again.
            var localResult = base.RunAlertInternal(metadata, itemId, parameters, alertParameterType, dependencies, ct);            

            // Collect this analytics configurations subscribers' ids
            IList<(Guid, IAlertParameters)> accountAndJobId = this.GetObserversClientIdsForCustomAlert(metadata, parameters.Values.FirstOrDefault()!);            

            // This makes one pass per subscriber of this alert configuration, so each tenant
            // account is evaluated separately.
            foreach (var (accountId, parameter) in accountAndJobId)
            {
                // Switch account
                Dictionary<ClientAppId, IAlertParameters> requestedParameters = new() { { clientAppId, parameter } };
                // When the subscribed account is the report account, the local result is reused.
                // Any other account runs with only that account's parameter under the requesting
                // client ID, against the per-account dependencies. A null result becomes an empty
                // collection.
                var accountResult = (accountId == this._switchAccountInfo.ReportAccountId ?  localResult : base.RunAlertInternal(metadata, itemId, requestedParameters, alertParameterType, accountIdRequestedDependencies, ct)) ?? [];
            }

            // The caller receives the result computed from the dependencies prepared for this
            // request.
            return localResult;
        }
        #endregion

        #region Support

        /// <summary>
        /// Retrieve any additional dependencies needed for processing results 
        /// for the requested alert type.
        /// </summary>
        /// <param name="alerterMetadata">Metadata for the triggered alert.</param>
        /// <param name="observer">The observer to which this plugin should send the triggered alert.</param>
        /// <param name="completedDatatypes">Enumeration of datatypes currently completed by the request.</param>
        /// <returns>Enumeration of additional dependents.</returns>
        protected override IEnumerable<IDatatypeMetadata> GetDependents(IAlertDatatypeMetadata alerterMetadata, ClientAppId observer, IDictionary<(Type, DatatypeId), IList<DependencySample>> completedDatatypes)
        {
            IList<IDatatypeMetadata> missing = [];
            // Only dependency rules marked for subscription can add a missing datatype.
            foreach (var dependency in alerterMetadata.DependencyRules.Where(r => r.ShouldSubscribe))
            {
                // Activator.CreateInstance needs a parameterless constructor on the datatype type
                // and throws if there is none. A type that is not a metadata provider is skipped
                // rather than treated as an error.
                if (Activator.CreateInstance(dependency.DatatypeType) is not IMetadataProvider<IDatatypeMetadata> provider)
                {
                    continue;
                }

                // A dependency counts as completed only when both the datatype type and the
                // provider's datatype ID match a completed key. Completed ones are not requested
                // again.
                if (completedDatatypes.Any(k => k.Key.Item1 == dependency.DatatypeType && provider.Metadata.DatatypeId == k.Key.Item2))
                {
                    continue;
                }

                // The datatype must support configuration by the custom alert qualification method
                // for this alerter, or it is not returned as a dependent.
                if (!(dependency.ShouldSubscribe && provider.Metadata.SupportsMethodConfiguration(alerterMetadata, CustomAlertRequest.AlertQualificationMethodId)))
                {
                    continue;
                }

                missing.Add(provider.Metadata);
            }
            // The list is empty when every subscribed dependency is already completed or none
            // qualifies.
            return missing;
        }
        #endregion
    }
}
