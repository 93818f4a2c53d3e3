using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;

using Microsoft.Win32.SafeHandles;

using static Torritix.TechHub.Analytics.Interfaces.IAnalysisManager;
using static Torritix.TechHub.Common.PluginInterfaces.IConfigurationProfilePersistence;
using static Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler.IConfigurationProfile;

namespace Torritix.TechHub.Analytics.AnalysisManager;

public partial class AnalysisManager : BaseAnalyticsManager<IAnalyzer, IAnalysisDatatypeMetadata>, IAgentPlugin, IFrameworkPlugin, IAnalysisManager, IMetadataAggregator<IAnalysisDatatypeMetadata>, IInitializationNotificationSupport, IDatatypeStateManagement
{
    // Continue processing new analysis as long as there are at least one registered analyzer.
    private bool HasStartedAnalyzers() => StartedPlugins != null && StartedPlugins.Any();

    private bool AreStatesLoaded() => _loadedStates;

    private void ForwardInitializationStateNotification(object s, InitializationStateEventArgs e) => InitializationStateNotification.SafeInvoke(s, e);

    private void OnInitializationConditionChanged(object s, EventArgs e)
    {
        // Initialization is signalled only once all conditions hold. Each change re-checks the
        // full set.
        if (_notificationSupport.InitializationConditionsMet())
        {
            _notificationSupport.SignalInitialization();
        }
    }

    private async Task SubscribeToBaseInitializationAsync()
    {
        base.InitializationStateNotification += OnBaseInitializationStateChanged;
        // Subscribe before reading the current state, so a transition between the two steps is not
        // lost. If it is already Initialized, the handler runs here directly. A transition that
        // happens during the read can therefore reach OnBaseInitialized twice.
        var state = await base.GetCurrentInitializationStateAsync().ConfigureAwait(false);
        if (state == Torritix.TechHub.Sdk.Common.PluginInterfaces.InitializationState.Initialized)
        {
            OnBaseInitialized(Torritix.TechHub.Sdk.Common.PluginInterfaces.InitializationState.Initialized);
        }
    }

    private void OnBaseInitializationStateChanged(object s, InitializationStateEventArgs e) => OnBaseInitialized(e.CurrentState);

    internal static (DateTimeOffset start, DateTimeOffset end) GetDayBoundaries(DateOnly date, IDtpLog log)
    {
        // The offset is taken from the requested date itself, so a date on the other side of a
        // daylight-saving change still starts at its own local midnight.
        var start = date.ToLocalMidnight(new DateTimeOffset(date.ToDateTime(TimeOnly.MinValue)).GetLocalUtcOffset());
        // The end is the next day's local midnight with that day's own offset, so a transition
        // day spans 23 or 25 hours.
        var nextDate = date.AddDays(1);
        var end = nextDate.ToLocalMidnight(new DateTimeOffset(nextDate.ToDateTime(TimeOnly.MinValue)).GetLocalUtcOffset());
        ValidateTimeParameters(start, end, log);
        return (start, end);
    }

    /// <summary>
    /// A null app id marks a datatype state that came from the default profile rather than from a
    /// legacy profile.
    /// </summary>
    internal static bool IsUnassignedApp(ClientAppId appId) => appId is null;

    private async Task<Dictionary<DatatypeId, StateAndInfo>> GatherDefaultProfileStatesAsync(CancellationToken ct)
    {
        try
        {
            var datatypeToStateCollection = new Dictionary<DatatypeId, StateAndInfo>();
            var profile = new DefaultConfigurationProfile(_log);

            async Task action(IDatatypeMetadata metadata, DatatypeState state, CancellationToken _)
            {
                datatypeToStateCollection[metadata.DatatypeId] = new StateAndInfo(state, null, (IAnalysisDatatypeMetadata)metadata);
                await Task.CompletedTask;
            }

            // The enumeration uses the instance token source rather than ct, so cancelling ct does
            // not stop it.
            await profile.EnumerateDatatypesStateAsync(AvailableDatatypeMetadata, "Analysis", action, _tokenSource.Token).ConfigureAwait(false);

            return datatypeToStateCollection;
        }
        catch (Exception e)
        {
            _log.Error(e, "Gathering information from the {DefaultConfigurationProfile.Text}");
            // On any failure an empty map is returned, so legacy profiles are then applied onto
            // nothing and every datatype they list becomes Dormant.
            return [];
        }
    }

    private async Task ApplyLegacyProfilesAsync(Dictionary<DatatypeId, StateAndInfo> datatypeToStateCollection, CancellationToken ct)
    {
        try
        {
            ValidateDataManagerDependency();

            // The data manager is cast to IConfigurationProfilePersistence. If it does not
            // implement that interface, the cast throws and the outer catch logs it.
            var legacyProfiles = await _analyticsDm.LoadConfigurationProfilesAsync(ct).ConfigureAwait(false);
            foreach (var prof in legacyProfiles.Where(p => p.State == ProfileState.Enabled))
            {
                // A failure in one profile is logged and skipped, so the remaining enabled
                // profiles are still applied.
                try
                {
                    var appId = new ClientAppId(prof.ProfileId.ToString());

                    // Legacy profiles override the default state with Dormant and their own app id,
                    // except where the default profile already reports Enabled. A datatype listed
                    // by two enabled profiles ends up with the app id of the later one.
                    foreach (var datatypeId in prof.DatatypeIds.Where(id => !datatypeToStateCollection.TryGetValue(id, out var stateAndInfo) || stateAndInfo.State != DatatypeState.Enabled))
                    {
                        // Metadata can be null when a profile names a datatype that is not in
                        // AvailableDatatypeMetadata. The entry is still recorded.
                        var metadata = AvailableDatatypeMetadata.FirstOrDefault(m => m.DatatypeId == datatypeId);
                        datatypeToStateCollection[datatypeId] = new(DatatypeState.Dormant, appId, metadata);
                    }
                }
                catch (Exception e)
                {
                    _log.Error(e, $"Processing the {prof.ProfileId} Legacy Profile");
                }
            }
        }
        catch (Exception e)
        {
            _log.Error(e, $"Processing the Legacy Profiles");
        }
    }

    private record CacheKey(DatatypeId DatatypeId, DateOnly Date);

    private record RunningAnalysisKey(DatatypeId DatatypeId, ItemId ItemId, AnalysisType AnalysisType, DateOnly Date);

    private record StateAndInfo(DatatypeState State, ClientAppId AppId, IAnalysisDatatypeMetadata Metadata);
}
