/*
 * Builds a map from datatype id to its state and info for the analysis datatypes known to the
 * manager. One method fills a new map by enumerating the default configuration profile under the
 * "Analysis" name. The other loads stored profiles through the data manager and marks each
 * available datatype listed by a Legacy profile as On, tagged with that profile's id. Both methods
 * log errors and do not rethrow them.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Common;
using Torritix.Common.FileUtility;

using Torritix.TechHub.Analytics.AnalysisManager.Exceptions;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.AnalyticsServer.Common;
using Torritix.TechHub.AnalyticsServer.Common.Attributes;
using Torritix.TechHub.AnalyticsServer.Common.DataAccessLayer;
using Torritix.TechHub.AnalyticsServer.Common.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.DataAccessLayer.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.DataCollection.Events;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.RetryPolicies;

using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.Attributes;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Registry.Utility;
using Torritix.TechHub.Registry.Utility.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.Communication;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.ExtensionMethods;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataAccessLayer;
using Torritix.TechHub.Sdk.Exceptions.PluginInterface;
using Torritix.TechHub.Sdk.Exceptions.PluginInterface.AnalyticsServer;
using Torritix.TechHub.Sdk.Exceptions.PluginInterface.Communication;
using Torritix.TechHub.Sdk.Management;
using Torritix.TechHub.Sdk.Metadata;

using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

namespace Torritix.TechHub.Analytics.AnalysisManager
{
    /// <summary>
    /// Defines the AnalysisManager.
    /// </summary>
    public partial class AnalysisManager : 
        BaseAnalyticsManager<IAnalyzer, IAnalysisDatatypeMetadata>, IAnalysisManager
    {
        /// <summary>
        /// Each datatype state reported by the default profile becomes an entry in a fresh
        /// dictionary; if enumeration fails, entries gathered so far are dropped and an empty
        /// dictionary is returned.
        /// </summary>
        public async Task<Dictionary<DatatypeId, StateAndInfo>> ApplyConfigurationProfilesAsync()
        {
            Dictionary<DatatypeId, StateAndInfo> datatypeToStateCollection = [ ];

            DefaultConfigurationProfile config = new(
                _log
            );

            // Assigns through the indexer, so a datatype reported twice keeps its last state
            // instead of throwing as Add would.
            Func<IDatatypeMetadata, DatatypeState, CancellationToken, Task> stateFunctionAsync = async (d, state, cToken) =>
            {
                datatypeToStateCollection[(DatatypeId)((IGuidIdentifier)d.DatatypeId)] = new(state);
            };

            try
            {
                // Takes the manager's own token source, because this method receives no
                // cancellation token.
                await config.EnumerateDatatypesStateAsync(
                    AvailableDatatypeMetadata,
                    "Analysis",
                    stateFunctionAsync,
                    _tokenSource.Token
                ).ConfigureAwait( false );
            }
            catch( Exception ex )
            {
                _log.Error(
                    ex,
                    "Gathering information from the {DefaultConfigurationProfile.Text}"
                );
                return [ ];
            }

            return datatypeToStateCollection;
        }

        /// <summary>
        /// Mutates the caller's dictionary in place and returns nothing, so failures are visible
        /// only in the log.
        /// </summary>
        public async Task ApplyLegacyProfilesAsync( 
            Dictionary<DatatypeId, StateAndInfo> datatypeToStateCollection, CancellationToken ct )
        {
            try
            {
                // Runs before loading, so a missing data manager lands in the outer catch with the
                // dictionary untouched.
                ValidateDataManagerDependency();

                # region Load the Profiles

                List<IConfigurationProfile> profiles = await _analyticsDm.LoadConfigurationProfilesAsync( ct ).ConfigureAwait( false );

                # endregion

                # region Apply the Legacy Profiles

                foreach( IConfigurationProfile? p in profiles.Where( p=>p.State == ProfileState.Legacy ) )
                {
                    try
                    {
                        # region Gather info into a collection

                        // The client app id is built from the profile id's string form.
                        ClientAppId appId = new( p.ProfileId.ToString( ) );

                        // Keeps only the profile's datatype ids that match an available metadata
                        // entry; ids with no match are skipped.
                        foreach( DatatypeId datatypeId in from d in p.DatatypeIds where AvailableDatatypeMetadata.FirstOrDefault( m => ( DatatypeId ) m.DatatypeId == d ) is not null select d )
                        {
                            // Because of the filter above, this lookup finds the same matching
                            // entry and so is not null.
                            IAnalysisDatatypeMetadata? metadata = AvailableDatatypeMetadata.FirstOrDefault( m => ( DatatypeId ) m.DatatypeId == datatypeId );

                            // Overwrites any earlier entry. If legacy profiles A and then B both
                            // list datatype X, X ends up On with B's app id.
                            datatypeToStateCollection[datatypeId] = new( DatatypeState.On, appId, metadata );
                        }

                        # endregion
                    }
                    catch( Exception ex )
                    {
                        // Catching per profile lets the remaining legacy profiles still be
                        // applied, while entries already written for the failing profile stay in
                        // place.
                        _log.Error(
                            ex,
                            $"Processing the {p.ProfileId} Legacy Profile"
                        );
                    }
                }

                # endregion
            }
            catch( Exception ex )
            {
                // Covers the dependency check and profile loading, where a failure leaves no
                // legacy profile applied.
                _log.Error(
                    ex,
                    "Processing the Legacy Profiles"
                );
            }
        }
    }
}
