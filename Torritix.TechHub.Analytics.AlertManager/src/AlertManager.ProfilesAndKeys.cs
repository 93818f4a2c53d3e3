/*
 * Works out which alert datatypes start in which state and under which client app id.
 * BuildDatatypeToStateCollectionAsync seeds a map from the default configuration profile, and
 * ApplyLegacyProfilesAsync then adds to that same map from enabled legacy profiles.
 * ApplyProfileAsync acts on a single entry according to its alert type. The private records are
 * composite keys whose record equality decides dictionary lookups, and the static helpers compare
 * alert parameters and label item kinds.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Text.Json.Serialization;

using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Common;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;


using Newtonsoft.Json;


namespace Torritix.TechHub.Analytics.AlertManager;

/// <summary>
/// The central management of all of the detection/registration of alert capabilities.  This allows us to manage
/// others that may produce alerts and are separate themselves.
/// </summary>
public partial class AlertManager : BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>, IAlertManager
{
    /// <summary>
    /// Each available datatype gets an entry holding the state reported by the default profile,
    /// owned by the default app id. Any exception is logged and yields an empty map, so callers
    /// cannot tell a failure from having no datatypes.
    /// </summary>
    private async Task<Dictionary<DatatypeId, StateAndInfo>> BuildDatatypeToStateCollectionAsync(CancellationToken ct)
    {
        try
        {
            Dictionary<DatatypeId, StateAndInfo> datatypeToStateCollection = [];
            DefaultConfigurationProfile profile = new(_log);

            await profile.EnumerateDatatypesStateAsync(
                this.AvailableDatatypeMetadata,
                "Alert",
                async (metadata, state, _) =>
                {
                    // Assigning by index means a datatype reported twice keeps its last state
                    // instead of throwing.
                    datatypeToStateCollection[metadata.DatatypeId] = new(state, _defaultAppId, (IAlertDatatypeMetadata)metadata);
                    await Task.CompletedTask;
                },
                _tokenSource.Token).ConfigureAwait(false);

            return datatypeToStateCollection;
        }
        catch (Exception error)
        {
            _log.Error(error, "Gathering information from the {DefaultConfigurationProfile.Text}");
            return [];
        }
    }


    /// <summary>
    /// Changes the map passed in. Later profiles overwrite DormantRequest entries from earlier
    /// ones, so the last enabled profile naming a datatype owns it.
    /// </summary>
    private async Task ApplyLegacyProfilesAsync(Dictionary<DatatypeId, StateAndInfo> datatypeToStateCollection, CancellationToken ct)
    {
        try
        {
            ValidateDataManagerDependency();

            // Only profiles in the Enabled state are applied.
            foreach (IConfigurationProfile profile in (await _analyticsDm.LoadConfigurationProfilesAsync(ct).ConfigureAwait(false))
                                                                .Where(p => p.State == ProfileState.Enabled))
            {
                try
                {
                    ClientAppId appId = new(profile.ProfileId.ToString());

                    // Filter out datatypes that shouldn't be enabled or requested
                    Func<DatatypeId, bool> filter = id => !datatypeToStateCollection.TryGetValue(id, out StateAndInfo? si) || si.State != DatatypeState.Enabled;

                    // For example, a datatype that is Enabled by default is kept, while one that
                    // is Disabled or missing from the map becomes a DormantRequest under this
                    // profile's app id.
                    foreach (DatatypeId datatypeId in profile.DatatypeIds.Where(filter))
                    {
                        // Metadata is null when the profile names a datatype that is not among the
                        // available ones.
                        IAlertDatatypeMetadata? metadata = AvailableDatatypeMetadata.FirstOrDefault(m => m.DatatypeId == datatypeId );
                        datatypeToStateCollection[datatypeId] = new(DatatypeState.DormantRequest, AppId: appId, Metadata: metadata);
                    }
                }
                catch (Exception error)
                {
                    // A failing profile is logged and skipped, and entries already written for it
                    // stay in the map.
                    _log.Error(error, $"Processing the {profile.ProfileId} Legacy Profile");
                }
            }
        }

        catch (Exception error)
        {
            _log.Error(error, "Processing the Legacy Profiles");
        }
    }


    /// <summary>
    /// Computed alerts are made dormant requests under the Admin role using the metadata's datatype
    /// id and ignoring the state argument. Real-time alerts are registered for all items with their
    /// default parameters.
    /// </summary>
    private async Task ApplyProfileAsync(DatatypeId datatypeId, DatatypeState state, ClientAppId appId, IAlertDatatypeMetadata metadata, CancellationToken ct)
    {
        switch( metadata.AlertType )
        {
            case AlertType.Computed:
            {
                await SetDatatypeStateInternalAsync(metadata.DatatypeId, DatatypeState.DormantRequest, UserRole.Admin, ct);
                _log.Info($"Enabled datatype {datatypeId} for profile {appId}");
                break;
            }

            case AlertType.RealTime:
            {
                CustomAlertRequestData requestData = new(appId, datatypeId, ItemId.All, metadata.DefaultAlertParameters, AlertParameterType.DefaultParameters );

                // DoNotStore keeps this registration from being written to the database.
                await RegisterCustomRealtimeAlertRequestInternalAsync(requestData, DatabaseBehavior.DoNotStore, ct );
                _log.Info($"Requested datatype {datatypeId} for profile {appId}");

                break;
            }

            // Any other alert type is left unchanged.
            default:
                break;
        }
    }


    /// <summary>
    /// Its text form joins the two ids with a bar, for example "X|Y".
    /// </summary>
    private record SubscriptionKey(DatatypeId DatatypeId, ItemId ItemId)
    {
        public override string ToString() => $"{DatatypeId}|{ItemId}";
    }

    private record ObserverAndParameters(IObserver<IAlertDatatypeItem> Observer, IAlertParameters Params) { }

    /// <summary>
    /// Record equality compares Parameters through that object's own Equals, which can differ from
    /// the JSON comparison below.
    /// </summary>
    private record CacheKey(DatatypeId DatatypeId, DateOnly Date, IAlertParameters Parameters) { }

    private record RunningAlertKey( DatatypeId DatatypeId, ItemId ItemId, DateOnly Date, IAlertParameters Parameters ) {}

    private bool IsDefaultAppId( ClientAppId appId ) => appId == _defaultAppId;	// This is syntactic sugar

    /// <summary>
    /// Compares by serialized JSON, so two distinct instances with the same serialized values count
    /// as identical.
    /// </summary>
    internal static bool AlertParametersAreIdentical( IAlertParameters left, IAlertParameters right )
    {
        // Null on either side returns false, even when both are null.
        if( left is null || right is null )
        {
            return false;
        }

        // With Newtonsoft's default settings type names are not written, so different types with
        // matching property names and values also compare equal.
        string leftJson = JsonConvert.SerializeObject(left);
        string rightJson = JsonConvert.SerializeObject(right);

        return leftJson.Equals(rightJson);
    }

    /// <summary>
    /// Anything that is not an ICollectionDatatypeItem, null included, is reported as
    /// "IAnalysisDatatypeItem".
    /// </summary>
    internal static string CollectionTypeString( IDatatypeItem item ) => item is ICollectionDatatypeItem ? "ICollectionDatatypeItem" : "IAnalysisDatatypeItem";
}
