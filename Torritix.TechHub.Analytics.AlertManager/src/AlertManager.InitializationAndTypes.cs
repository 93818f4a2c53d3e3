using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Web;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;
using DatatypeId = Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId;

namespace Torritix.TechHub.Analytics.AlertManager;

public partial class AlertManager
    :
        BaseAnalyticsManager<IAlerter, IAlertDatatypeMetadata>,
        IAlertManager,
        IInitializationNotificationSupport
{
    #region IDataTakerManager

    public override async ValueTask<InitializationState> InitializeAsync()
    {
        // The handler forwards every later state change, and the explicit call after the await
        // covers the case where the base is already Initialized when it returns.
        AddInitializationStateChangeEvent((s, e) =>
        {
            OnBaseInitialized(e.CurrentState);
        });

        InitializationState state = await base.InitializeAsync();
        if (state == InitializationState.Initialized)
        {
            OnBaseInitialized(InitializationState.Initialized);
        }

        return state;
    }
    #endregion


    // Left out of the build: a second version of BuildDatatypeToStateCollectionAsync (AlertManager.ProfilesAndKeys.cs),
    // which ApplyConfigurationProfiles(CancellationToken) calls; this one needs an alert rules manager that
    // is not in the tree, and nothing calls it.
#if ALERT_RULES_MANAGER
    private async Task<Dictionary<DatatypeId, StateAndInfo>> ApplyConfigurationProfiles()
    {
        try
        {
            var datatypeToStateCollection = new Dictionary<DatatypeId, StateAndInfo>();

            var defaultProfile = new DefaultConfigurationProfile(_log);

            await defaultProfile
                    .EnumerateDatatypesStateAsync(
                        AvailableDatatypeMetadata,
                        "Alert",
                        (metadata, state, _) =>
                        {
                            datatypeToStateCollection[metadata.DatatypeId] = new(state, _defaultAppId, (IAlertDatatypeMetadata)metadata);

                            //
                            // Determine which processing mode.  (In the early code this is fixed.)
                            //

                            var rulesManager = new AlertRulesManager(
                                PluginIndexingManager,
                                state,
                                IsUsingExistingData(state),
                                _dtpClientManager,
                                _log);

                            return Task.CompletedTask;
                        },
                        _tokenSource.Token)
                    .ConfigureAwait(false);

            // The enumeration callback records each alert datatype's state under the default app id.
            return datatypeToStateCollection;
        }
        catch(Exception e)
        {
            // On any failure the caller receives an empty map, so no alert datatype is treated as
            // active.
            _log.Error(e, "Gathering information from the {DefaultConfigurationProfile.Text}");

            return new Dictionary<DatatypeId, StateAndInfo>();
        }
    }
#endif

    private async Task ApplyConfigurationProfiles(
        Dictionary<DatatypeId, StateAndInfo> datatypeToStateCollection,
        CancellationToken ct)
    {
        try
        {
            // Runs inside the outer try, so a missing dependency is logged and no profiles are
            // applied; it does not throw to the caller.
            ValidateDataManagerDependency();

            var configurationProfiles = await _analyticsDm
                .LoadConfigurationProfilesAsync(ct).ConfigureAwait(false);

            //
            // Not all profiles are connected, only look at connected ones.
            //
            foreach (var profile in configurationProfiles.Where(p => p.State == ProfileState.Enabled))
            {
                try
                {
                    // The profile's GUID text becomes the client app id that is recorded for each
                    // datatype.
                    var clientAppId = new ClientAppId(profile.ProfileId.ToString());

                    // Only datatypes already present as keys are updated; a profile can never add
                    // a new key to the collection.
                    foreach (var datatypeId in profile.DatatypeIds.Where(d => datatypeToStateCollection.ContainsKey(d)))
                    {
                        var metadata = AvailableDatatypeMetadata
                            .FirstOrDefault(m => m.DatatypeId == datatypeId)!;

                        // If several running profiles list the same datatype, the last one
                        // enumerated sets the ClientAppId.
                        datatypeToStateCollection[datatypeId] =
                            new StateAndInfo(DatatypeState.DormantRequest, clientAppId, metadata);
                    }
                }
                catch (Exception e)
                {
                    // Each profile is caught on its own, so one bad profile does not stop the rest
                    // from being applied.
                    _log.Error(e, $"Processing the {profile.ProfileId} Legacy Profile");
                }
            }
        }
        catch (Exception e)
        {
            _log.Error(e, "Processing the Legacy Profiles");
        }
    }


    /// <summary>
    /// One entry per alert datatype: its run state, the app id of the profile that enabled it, and
    /// its metadata.
    /// </summary>
    private record StateAndInfo(DatatypeState State, ClientAppId AppId, IAlertDatatypeMetadata Metadata);

    private class DatatypeObserver : IObserver<(DatatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>>)>
    {
        private readonly DatatypeId _datatypeId;
        private readonly AlertManager _alertManager;

        public DatatypeObserver(DatatypeId datatypeId, AlertManager alertManager)
        {
            _datatypeId = datatypeId;
            _alertManager = alertManager;
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext((DatatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>>) value)
        {
            (DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> data) = value;

            //
            // Ignore our own messages
            //
            if( data.Any( x => x.ClientAppIds.Contains( _alertManager._defaultAppId)))
            {
                return;
            }

            //
            // If this is from one of my datatype, do my processing.
            //
            if (datatypeId == _datatypeId)
            {
                //
                // Without this the tasks data managers will wait for us.
                //
                Task.Run(async () =>
                {
                    try
                    {
                        await _alertManager.RunRealTimeAlertAsync(datatypeId, data.Select(x => x.Item),
                            _alertManager._tokenSource.Token);
                    }
                    catch (Exception e)
                    {
                        // Failures are only logged as warnings here; the observer's OnError is
                        // never used for them, so the subscription stays active for later data.
                        _alertManager._log.Warning($"Failed to process alerts for {datatypeId}: {e}");
                    }
                });

            }
        }
    }
    private class RuleComparerByDatatypeId :
    IEqualityComparer<DependencyRulesBase>
    {
        public bool Equals(DependencyRulesBase x, DependencyRulesBase y)
        {
            // Two rules count as equal when their datatype types resolve to the same DatatypeId,
            // even if the Type objects differ; GetHashCode hashes that same id, which keeps the
            // two methods consistent.
            return GetDatatypeId(x.DatatypeType)
                == GetDatatypeId(y.DatatypeType);
        }

        public int GetHashCode([DisallowNull] DependencyRulesBase obj)
        {
            return GetDatatypeId(obj.DatatypeType).GetHashCode();
        }

        private static DatatypeId GetDatatypeId(Type datatypeType)
        {
            // A new instance of the datatype type is built on every Equals and GetHashCode call
            // just to read its metadata, so the type needs a public parameterless constructor and
            // must implement IMetadataProvider<IDatatypeMetadata>, or the cast throws.
            return ((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(datatypeType)!).Metadata.DatatypeId;
        }
    }
}
