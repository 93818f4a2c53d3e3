using Newtonsoft.Json;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using NGA.Manager.Interfaces;

namespace NGA.TelemetryConsentPlugin
{
    /// <summary>
    /// The telemetry consent plugin that the transmission manager, the transmitters and the unified telemetry
    /// consent policy plugin require: keeps the consent as the system's telemetry preference in the preferences
    /// plugin, and tells its subscribers when it changes.
    /// </summary>
    [Plugin(PluginId, PluginName, PluginOrderGroupType.Internal, Version = PluginVersion)]
    [Descriptor(Description = PluginDescription)]
    [Publisher(Name = PublisherCompany, Website = PublisherWebsite, Support = PublisherSupport)]
    [PublishedInterface(typeof(ITelemetryConsent))]
    public sealed class TelemetryConsentPlugin : IAgentPlugin, ITelemetryConsent, IFrameworkPluginConditionNotification
    {
        #region Constants
        private const string LogId = "TelConsPgn";
        private const string PluginName = "Telemetry Consent Plugin";
        private const string PluginVersion = "1.0.0";
        private const string PluginId = "{3B0E026C-40B7-4914-9067-42BEDCE5609F}";
        private const string PluginDescription = "System level Telemetry Consent Plugin";

        private const string PublisherCompany = "Torritix Inc";
        private const string PublisherWebsite = "https://publisher.example";
        private const string PublisherSupport = "Contact DCF Team.";

        /// <summary>
        /// The preference id under which the telemetry preference is stored, as the initialize preference plugin
        /// stores a user's.
        /// </summary>
        private static readonly Guid TelemetryPreferenceId = new("{E458696A-82E3-4904-9391-784483F0B17E}");
        #endregion

        private readonly ILog _log;
        private PluginCondition _condition = new CreatedPluginCondition();

        public TelemetryConsentPlugin(IAgent agent)
        {
            _log = agent.CreateLogger(LogId, typeof(TelemetryConsentPlugin));
            // Looked up at each call, so a preferences plugin that starts after this one is still found.
            GetPreferencePluginFunc = () => agent.PluginManager.FindPluginByType(typeof(IPreference)) as IPreference;
        }

        public event EventHandler TelemetryConsentChanged;

        public event EventHandler PluginConditionChangeHandler;

        private Func<IPreference> GetPreferencePluginFunc { get; }

        public AgentPluginInfo GetAgentPluginInfo() => new()
        {
            PluginName = PluginName,
            PluginGuid = Guid.Parse(PluginId),
            PluginVersion = PluginVersion,
            PluginApiVersion = PluginVersion,
            PluginDescription = PluginDescription
        };

        public void OnStartPlugin()
        {
            _log.Info($"{nameof(OnStartPlugin)} started");
            SetCondition(new PluginRunningCondition());
        }

        public void OnStopPlugin()
        {
            _log.Info($"{nameof(OnStopPlugin)} started");
            SetCondition(new PluginStoppedCondition());
        }

        public Task<PluginCondition> CurrentConditionAsync() => Task.FromResult(_condition);

        /// <summary>
        /// The stored consent; false while none is stored.
        /// </summary>
        /// <exception cref="GetTelemetryConsentException">the preferences plugin is missing or can't read it</exception>
        public async Task<bool> GetTelemetryConsentAsync()
        {
            var preferences = GetPreferencePluginFunc() ?? throw new GetTelemetryConsentException("The preferences plugin is not available");
            try
            {
                if (!await preferences.SystemPreferenceExistAsync(TelemetryPreferenceId).ConfigureAwait(false))
                {
                    return false;
                }

                var preference = JsonConvert.DeserializeObject<TelemetryPreference>(await preferences.GetSystemPreferenceAsync(TelemetryPreferenceId).ConfigureAwait(false));
                return preference?.CustomerExperienceImprovement ?? false;
            }
            catch (Exception e)
            {
                _log.Error(e, $"{nameof(GetTelemetryConsentAsync)} failed");
                throw new GetTelemetryConsentException("The telemetry consent could not be read", e);
            }
        }

        /// <summary>
        /// Stores the consent and tells the subscribers of <see cref="TelemetryConsentChanged"/>.
        /// </summary>
        public async Task UpdateTelemetryConsentAsync(bool consent, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var preferences = GetPreferencePluginFunc() ?? throw new InvalidOperationException("The preferences plugin is not available");
            _log.Info($"{nameof(UpdateTelemetryConsentAsync)} to {consent}");
            await preferences.SetSystemPreferenceAsync(TelemetryPreferenceId,
                JsonConvert.SerializeObject(new TelemetryPreference { CustomerExperienceImprovement = consent })).ConfigureAwait(false);
            TelemetryConsentChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetCondition(PluginCondition condition)
        {
            _condition = condition;
            PluginConditionChangeHandler?.Invoke(this, EventArgs.Empty);
        }
    }
}
