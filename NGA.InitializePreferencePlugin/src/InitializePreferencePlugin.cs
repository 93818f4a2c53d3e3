/*
 * Seeds a signed-in user's notification and telemetry preferences. A session change event resolves
 * the user's SID into the shared sid field. The plugin then migrates a legacy notification setting
 * if no product has a High entry, applies per-product values read from the registry, and stores a
 * telemetry consent parsed from files. A registry watcher on the same settings key schedules a
 * re-read five seconds after each change. That path reuses the last SID or resolves the active
 * session's. Both paths run one at a time under a single semaphore. Missing preferences are
 * written, but existing ones are never overwritten.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using Platform = Torritix.Client.Framework.Common.Platform;
using NGA.Common.Helpers;
using NGA.Manager.Common;
using NGA.Manager.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NGA.InitializePreferencePlugin
{
    [Plugin("{7FE6DE58-F122-4B1F-1B0D-164C5977B060}", "Initialize Preference Plugin", (PluginOrderGroupType)100, Version = "1.0.0")]
    [Descriptor(Description = "Initialize Preferences Manager Plugin")]
    [Publisher(Name = "Torritix Inc", Website = "https://publisher.example", Support = "Contact DCF Team.")]
    [PluginRequires(Id = "{9DD6DE48-F652-4D1F-8B0D-964C5978B089}", Version = "1.0.0")]
    public class InitializePreferencePlugin : IAgentPlugin, IFrameworkPlugin, IDisposable
    {
        #region Private constant variables
        /// <summary>
        /// These constants repeat the Plugin, Descriptor and Publisher attribute values so that
        /// GetAgentPluginInfo reports the same identity.
        /// </summary>
        private const string PluginName = "Initialize Preference Plugin";
        private const string PluginVersion = "1.0.0";
        private const string PluginId = "{7FE6DE58-F122-4B1F-1B0D-164C5977B060}";
        private const string PluginDescription = "Initialize Preferences Manager Plugin";
        private const string PublisherCompany = "Torritix Inc";
        private const string PublisherWebsite = "https://publisher.example";
        private const string PublisherSupport = "Contact DCF Team.";

        /// <summary>
        /// Both OnSessionChange and GetWindowsUserSid stop before any SID lookup when they see this
        /// id.
        /// </summary>
        private const int DefaultSession = 0; // this is default session used by services
        /// <summary>
        /// Set at the end of Dispose(bool) so that a second call returns without repeating cleanup.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Passed as the log id when the public constructor builds the default parameters.
        /// </summary>
        private const string LogId = "IniPrfPgn";

        /// <summary>
        /// The same id is used to register in StartPlugin and to unregister in Dispose.
        /// </summary>
        private const string SessionChangeNotificationEventId = "{B1F1608F-D309-4190-BDC0-80EBF85FD4BD}";
        /// <summary>
        /// The watcher joins this with the hive prefix, but registry reads use it without the
        /// prefix because registryWrapper is already rooted at local machine.
        /// </summary>
        private const string NotificationManagerRegistryPath = "SOFTWARE\\Torritix\\Notification Manager";
        private const string NotificationPreferenceSettingsKey = "NotificationPreferenceSettings";

        private readonly IAgent _agent;
        private readonly ILog _log;
        /// <summary>
        /// Taken from CancellationTokenSource and cancelled in Dispose, which ends pending lock
        /// waits and any session task that has not started.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        private readonly RegistryWatcher _registryWatcher;

        /// <summary>
        /// Shared between the session path and the registry path. It is only read or written while
        /// _lock is held, and it keeps the last resolved user's SID between calls.
        /// </summary>
        private string sid;
        /// <summary>
        /// Becomes a 10-second TimeSpan passed to RetryOperation.Retry in GetWindowsUserSid.
        /// </summary>
        private const int RetryTimeSpan = 10;
        /// <summary>
        /// Each getter is invoked at the point of use rather than at construction; a null plugin
        /// result is logged and ends that step.
        /// </summary>
        private Func<uint, string> GetSidForSessionIdFunc { get; }
        private Func<IPreference> GetPreferencePluginFunc { get; }
        private Func<INotificationPreference> GetNotificationPreferencePluginFunc { get; }
        private Func<INotificationProtocolURI> GetNotificationProtocolPluginFunc { get; }
        #endregion

        #region Public constructor
        /// <summary>
        /// Builds the default parameters from the agent and LogId; the internal constructor accepts
        /// any other IInitializePreferencePluginParameters.
        /// </summary>
        public InitializePreferencePlugin(IAgent agent)
            : this(agent, new InitializePreferencePluginParameters(agent, LogId))
        {
        }
        #endregion

        #region Private variables
        /// <summary>
        /// Field to represent the cancellation token source.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource { get; } = new CancellationTokenSource();

        /// <summary>
        /// Field to represent the semaphore slim lock.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Field to represent the telemetry Id.
        /// </summary>
        private readonly Guid _telemetryId = new Guid("{E458696A-82E3-4904-9391-784483F0B17E}");

        /// <summary>
        /// Field to represent the notification Id.
        /// </summary>
        private readonly Guid _notificationId = new Guid("{BBCD730C-10AC-4B40-8365-72AC9BE5155D}");

        private readonly IRegistryLocalMachine registryWrapper = RegistryWrapper.LocalMachine;
        #endregion

        #region Internal constructor
        /// <summary>
        /// Starts the registry watcher here, before OnStartPlugin, so registry changes can trigger
        /// OnPriorityChanged even if session registration never happens.
        /// </summary>
        internal InitializePreferencePlugin(IAgent agent, IInitializePreferencePluginParameters param)
        {
            _agent = agent;
            _log = param.Log;
            GetSidForSessionIdFunc = param.GetSidForSessionIdFunc;
            GetPreferencePluginFunc = param.GetPreferencePluginFunc;
            GetNotificationPreferencePluginFunc = param.GetNotificationPreferencePluginFunc;
            GetNotificationProtocolPluginFunc = param.GetNotificationProtocolPluginFunc;
            // The CancellationTokenSource property initializer runs before this body, so the token
            // is valid here.
            _cancellationToken = CancellationTokenSource.Token;

            string keyname = Path.Combine(registryWrapper.Hive, NotificationManagerRegistryPath, NotificationPreferenceSettingsKey);
            _registryWatcher = new RegistryWatcher(keyname);
            // The handler is attached before Start so that no change raised right after starting
            // goes unhandled.
            _registryWatcher.Changed += OnPriorityRegistryChanged;
            _registryWatcher.Start();
        }
        #endregion

        #region IAgentPlugin methods
        public void Dispose()
        {
            // Runs the managed cleanup in Dispose(bool); the _disposed guard there makes repeated
            // calls harmless.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public AgentPluginInfo GetAgentPluginInfo()
        {
            // PluginApiVersion reuses the plugin version constant.
            return new AgentPluginInfo
            {
                PluginName = PluginName,
                PluginGuid = new Guid(PluginId),
                PluginVersion = PluginVersion,
                PluginApiVersion = PluginVersion,
                PluginDescription = PluginDescription
            };
        }

        /// <summary>
        /// The only start work is registering for session events; OnStopPlugin just logs, so the
        /// registration lasts until Dispose.
        /// </summary>
        public void OnStartPlugin()
        {
            _log.Info($"{nameof(InitializePreferencePlugin)} - {nameof(OnStartPlugin)} started");
            StartPlugin();
        }

        public void OnStopPlugin()
        {
            _log.Trace($"{nameof(InitializePreferencePlugin)} - {nameof(OnStopPlugin)} started");
        }
        #endregion

        #region Private methods
        private void StartPlugin()
        {
            _log.Info($"{nameof(StartPlugin)} started");

            // A registration failure is logged and swallowed, leaving the plugin without session
            // handling while the registry watcher keeps running.
            try
            {
                _agent.RegisterForEvent(SessionChangeNotificationEventId, OnSessionChangeEvent);
                _log.Trace("RegisterForEvent called successfully");
            }
            catch (Exception ex)
            {
                var errorMsg = $"{nameof(OnStartPlugin)} failed: {ex.Message}";
                _log.Error(ex, errorMsg);
            }
        }

        /// <summary>
        /// Validates the event and hands the work to the thread pool, so the agent's callback
        /// returns without waiting for preference updates.
        /// </summary>
        private void OnSessionChangeEvent(object sender, EventManagerArgs e)
        {
            _log.Info($"{nameof(OnSessionChangeEvent)} started");

            // The negated pattern is also true for a null e, so null arguments are rejected here
            // too.
            if (e is not SessionChangeEventArgs args)
            {
                _log.Error($"{nameof(OnSessionChangeEvent)}: SessionChangeEventArgs not found");
                return;
            }

            // A reason value that is not a named SessionChangeEventType member is rejected. Every
            // defined reason is then handled the same way.
            if (!Enum.IsDefined(typeof(SessionChangeEventType), args.Description.Reason))
            {
                _log.Error($"{nameof(OnSessionChangeEvent)}: Invalid SessionChangeEventType");
                return;
            }

            // The task is discarded; if the token is already cancelled when it is scheduled, the
            // delegate does not run.
            _ = Task.Run(() => HandleSessionChangeEvent(args.Description), _cancellationToken);
        }

        private async Task HandleSessionChangeEvent(SessionChangeInfo sessionChangeInfo)
        {
            _log.Info($"{nameof(HandleSessionChangeEvent)} started with {sessionChangeInfo.Reason} for session id : {(uint)sessionChangeInfo.SessionId}");
            // The session id is cast to uint here; the reason is only logged.
            await OnSessionChange((uint)sessionChangeInfo.SessionId);
            _log.Trace($"{nameof(HandleSessionChangeEvent)} OnSessionChangeEvent completed with" + $"{sessionChangeInfo.Reason} for session id : {(uint)sessionChangeInfo.SessionId}");
        }

        /// <summary>
        /// Takes the lock, resolves the SID for the session, then updates notification preferences
        /// before telemetry. Both updates share one catch, so an exception in the notification step
        /// skips the telemetry step for this event.
        /// </summary>
        private async Task OnSessionChange(uint sessionId)
        {
            _log.Info($"{nameof(OnSessionChange)} started");
            // WaitAsync is outside the try, so Release in finally runs only after the lock was
            // actually acquired.
            await _lock.WaitAsync(_cancellationToken);
            _log.Trace($"{nameof(OnSessionChange)} lock");

            try
            {
                _log.Trace($"{nameof(OnSessionChange)} started for session id : {sessionId}");

                if (sessionId == DefaultSession)
                {
                    _log.Error("OnSessionChange SessionId is invalid.");
                    return;
                }

                // Overwrites the shared field. A failed lookup leaves it null, which makes a later
                // OnPriorityChanged resolve the active session's SID itself.
                UpdateSidForSessionIdOrNull(sessionId);
                _log.Trace("OnSessionChange sid generated : " + sid);

                // Any lookup error was already logged in UpdateSidForSessionIdOrNull.
                if (string.IsNullOrWhiteSpace(sid))
                {
                    return;
                }

                var prefPlugin = GetPreferencePluginFunc();
                _log.Trace($"{nameof(OnSessionChange)} PreferencePlugin invoked : {prefPlugin}");

                if (prefPlugin == null)
                {
                    _log.Error($"{nameof(OnSessionChange)} failed:  Preference plugin not found");
                    return;
                }

                await UpdateNotificationPreferences(prefPlugin);
                await UpdateTelemetryPreferences(prefPlugin);
            }
            catch (Exception ex)
            {
                var errorMsg = $"OnSessionChange failed: {ex.Message}";
                _log.Error(ex, errorMsg);
            }
            finally
            {
                _lock.Release();
                _log.Trace($"{nameof(OnSessionChange)} unlock");
            }
        }
        /// <summary>
        /// Clears sid first so that a failure leaves null instead of the previous user's SID.
        /// Whitespace results are normalised to null. InvalidOperationException is logged only at
        /// trace level, while other exceptions are logged as errors; both leave sid null.
        /// </summary>
        private void UpdateSidForSessionIdOrNull(uint sessionId)
        {
            sid = null;
            try
            {
                _log.Trace($"{nameof(UpdateSidForSessionIdOrNull)} started");
                sid = GetSidForSessionIdFunc(sessionId);

                if (string.IsNullOrWhiteSpace(sid))
                {
                    _log.Trace($"{nameof(UpdateSidForSessionIdOrNull)} failed with null sid.");
                    sid = null;
                }
                _log.Trace($"{nameof(UpdateSidForSessionIdOrNull)} successfully completed with sid: " + sid);
            }
            catch (InvalidOperationException ex)
            {
                var errorMsg = $"{nameof(UpdateSidForSessionIdOrNull)} failed: {ex.Message}";
                _log.Trace(ex, errorMsg);
            }
            catch (Exception ex)
            {
                var errorMsg = $"{nameof(UpdateSidForSessionIdOrNull)} failed: {ex.Message}";
                _log.Error(ex, errorMsg);
            }
        }

        /// <summary>
        /// Legacy migration runs only when no installed product has a High entry, and the registry
        /// is read either way. Writes skip existing entries, so migrated High values win. For
        /// example, after legacy writes High for a product, a top-level registry value for it only
        /// fills in Low.
        /// </summary>
        private async Task UpdateNotificationPreferences(IPreference prefPlugin)
        {
            var isSet = await IsNotificationPreferencesSet();

            if (!isSet)
                await UpdateWithLegacyPreferences(prefPlugin);

            await ReadNotificationPrioritiesFromRegistry(sid);
        }

        /// <summary>
        /// Does nothing if a telemetry preference already exists for this SID. An Unknown parse
        /// result stores nothing, so the files are parsed again on the next session change.
        /// </summary>
        private async Task UpdateTelemetryPreferences(IPreference prefPlugin)
        {
            var doesTelemetryPreferenceExist = await prefPlugin.UserPreferenceExistAsync(sid,_telemetryId);
            _log.Trace($"{nameof(UpdateTelemetryPreferences)} PreferencePlugin UserPreferenceExistAsync invoked for sid: {sid} and TelemetryPreferenceId : {_telemetryId}");

            if (doesTelemetryPreferenceExist)
            {
                _log.Info($"{nameof(UpdateTelemetryPreferences)} Telemetry Preference data already exist for sid: {sid} and TelemetryPreferenceId : {_telemetryId}");
                return;
            }

            // Called with null as the second argument; the returned TelemetryParseResponse selects
            // which consent value, if any, is stored.
            var telemetryResponse = NGA.Common.Helpers.TelemetryFileTracker.ParseTelemetryFiles(_log, null);
            _log.Info($"{nameof(UpdateTelemetryPreferences)}: User response obtained from parsing telemetry file is {telemetryResponse} for sid: {sid} and TelemetryPreferenceId : {_telemetryId}");

            switch (telemetryResponse)
            {
                case TelemetryParseResponse.Unknown:
                    _log.Trace($"{nameof(UpdateTelemetryPreferences)} User response TelemetryParseResponse.Unknown obtained from parsing telemetry file for sid: {sid} and TelemetryPreferenceId : {_telemetryId}.");
                    break;

                case TelemetryParseResponse.Consent:
                    _log.Trace($"{nameof(UpdateTelemetryPreferences)} User response TelemetryParseResponse.Consent obtained from parsing telemetry file for sid: {sid} and TelemetryPreferenceId : {_telemetryId}.");

                    // The consent is stored as Newtonsoft-serialized JSON of TelemetryPreference
                    // under _telemetryId.
                    var telemetryConsentPreference = JsonConvert.SerializeObject(new TelemetryPreference()
                    {
                        CustomerExperienceImprovement = true
                    });
                    await prefPlugin.SetUserPreferenceAsync(sid, _telemetryId, telemetryConsentPreference);
                    _log.Trace($"{nameof(UpdateTelemetryPreferences)} SetUserPreferenceAsync succeeded for sid: {sid} and TelemetryPreferenceId : {_telemetryId} with TelemetryPreference.CustomerExperienceImprovement set to true.");
                    break;

                case TelemetryParseResponse.NoConsent:
                    _log.Trace($"{nameof(UpdateTelemetryPreferences)} User response TelemetryParseResponse.NoConsent obtained from parsing telemetry file for sid: {sid} and TelemetryPreferenceId : {_telemetryId}.");

                    var telemetryNoConsentPreference = JsonConvert.SerializeObject(new TelemetryPreference()
                    {
                        CustomerExperienceImprovement = false
                    });
                    await prefPlugin.SetUserPreferenceAsync(sid, _telemetryId, telemetryNoConsentPreference);
                    _log.Trace($"{nameof(UpdateTelemetryPreferences)} SetUserPreferenceAsync succeeded for sid: {sid} and TelemetryPreferenceId : {_telemetryId} with TelemetryPreference.CustomerExperienceImprovement set to false.");
                    break;
            }
        }

        /// <summary>
        /// Copies ReceiveNotifications from the legacy JSON under _notificationId into the High
        /// priority of each recognised installed product. Missing, blank or JSON "null" data ends
        /// the method. Malformed JSON makes DeserializeObject throw, and OnSessionChange's catch
        /// handles that.
        /// </summary>
        private async Task UpdateWithLegacyPreferences(IPreference prefPlugin)
        {
            _log.Trace($"{nameof(UpdateWithLegacyPreferences)} Started");

            var doesLegacyNotificationPreferenceExist = await prefPlugin.UserPreferenceExistAsync(sid, _notificationId);
            if (!doesLegacyNotificationPreferenceExist)
                return;

            var legacyData = await prefPlugin.GetUserPreferenceAsync(sid, _notificationId);
            if (string.IsNullOrWhiteSpace(legacyData))
                return;
            NotificationPreference legacyNotificationPreference = JsonConvert.DeserializeObject<NotificationPreference>(legacyData);

            _log.Trace($"{nameof(UpdateWithLegacyPreferences)} NotificationPreference data deserialized : {legacyNotificationPreference}");

            if (legacyNotificationPreference == null)
                return;

            var legacyPriority = legacyNotificationPreference.ReceiveNotifications;
            var installedProducts = await GetInstalledProducts();

            foreach (var product in installedProducts)
            {
                await UpdatePreferenceInDB(sid, product, legacyPriority, NotificationPriority.High);
            }
        }

        /// <summary>
        /// Maps the installed protocol URIs' default application names to product GUID strings.
        /// Names other than the two recognised ones are ignored, and a missing protocol plugin
        /// yields an empty list. Duplicate names give duplicate entries, but the later writes skip
        /// existing entries.
        /// </summary>
        private async Task<List<string>> GetInstalledProducts()
        {
            var productList = new List<string>();
            var notificationProtocolInformation = GetNotificationProtocolPluginFunc();

            if (notificationProtocolInformation == null)
            {
                _log.Error($"Notification protocol plugin not available.");
                return productList;
            }


            // Awaits the URI list, projects DefaultApplicationName, and drops null or empty names.
            var productPluginNames = from product in await notificationProtocolInformation.GetInstalledProtocolURIs()
                                     select product.DefaultApplicationName into productName
                                     where !string.IsNullOrEmpty(productName)
                                     select productName;

            foreach (var productName in productPluginNames)
            {
                // A string switch compares with ordinal equality, so names must match exactly,
                // including case.
                switch (productName)
                {
                    case "MyTorritix":
                        productList.Add("{827D5FED-4299-4FF0-859B-FB624A41180E}");
                        break;
                    case "Torritix Optimizer":
                        // This GUID has no braces while the other has them; new Guid accepts both
                        // forms.
                        productList.Add("822722EF-5AE3-4845-A428-6E83EC6D23D3");
                        break;
                    default:
                        break;
                }
            }

            return productList;
        }

        /// <summary>
        /// Every Changed event schedules its own delayed read. Several changes within five seconds
        /// give several reads, which then run one at a time under _lock.
        /// </summary>
        private void OnPriorityRegistryChanged(object sender, EventArgs e)
        {
            _ = Task.Run(async () =>
            {
                await Task.Delay(5000).ConfigureAwait(false);
                await OnPriorityChanged();
            });
        }

        /// <summary>
        /// Re-applies registry preferences after a change, taking the same lock as OnSessionChange
        /// so the two never interleave writes to sid or the stores.
        /// </summary>
        private async Task OnPriorityChanged()
        {
            _log.Info($"{nameof(OnPriorityChanged)} started");
            await _lock.WaitAsync(_cancellationToken);
            _log.Trace($"{nameof(OnPriorityChanged)} lock");

            try
            {
                // For example, after a session change resolved SID S, registry changes use S with
                // no lookup. If no session has resolved one yet, the active session's SID is
                // looked up and kept in the field for later calls.
                sid = string.IsNullOrWhiteSpace(sid) ? await GetWindowsUserSid() : sid;

                if (string.IsNullOrWhiteSpace(sid))
                {
                    _log.Info($"{nameof(OnPriorityChanged)} failed with null sid");
                    return;
                }

                await ReadNotificationPrioritiesFromRegistry(sid);

            }
            catch (Exception ex)
            {
                _log?.Error(ex, $"{nameof(OnPriorityChanged)} failed");
            }
            finally
            {
                _lock.Release();
                _log?.Trace($"{nameof(OnPriorityChanged)} unlock");
            }
        }

        /// <summary>
        /// The sid parameter shadows the field. Each subkey of the settings key names a product
        /// GUID. A product holds either one NotificationsUnsubscribed value covering both
        /// priorities or numeric priority subkeys with their own values. Any exception is logged
        /// and stops the remaining products.
        /// </summary>
        private async Task ReadNotificationPrioritiesFromRegistry(string sid)
        {
            _log.Info($"{nameof(ReadNotificationPrioritiesFromRegistry)} started for user: " + sid);

            try
            {
                string preferenceSettingsPath = Path.Combine(NotificationManagerRegistryPath, NotificationPreferenceSettingsKey);

                if (!registryWrapper.SubKeyExists(preferenceSettingsPath))
                {
                    _log.Info($"{nameof(ReadNotificationPrioritiesFromRegistry)} Notification Preference Settings registry entry not found");
                    return;
                }

                var installedProducts = registryWrapper.GetSubKeys(preferenceSettingsPath);
                // A null or empty subkey array means nothing is applied.
                if (installedProducts == null || installedProducts.Length < 1)
                {
                    _log?.Info($"{nameof(ReadNotificationPrioritiesFromRegistry)} No installed product found");
                    return;
                }

                foreach (var systray in installedProducts)
                {
                    // Subkey names are passed to new Guid later, so a name that is not a GUID
                    // throws and ends the loop through the catch below.
                    string systrayKeyPath = Path.Combine(preferenceSettingsPath, systray);

                    int? notificationInputValue = ReadPriorityValue(systrayKeyPath);

                    // A valid top-level value goes to both High and Low. A missing or out-of-range
                    // value, such as 0 or 3, falls through to the per-priority subkeys.
                    if (IsValidValue(notificationInputValue))
                    {
                        // Value 1 gives true and value 2 gives false for allowNotification.
                        bool legacyPriority = notificationInputValue == 1 ? true : false;
                        await UpdatePreferenceInDB(sid, systray, legacyPriority);
                    }
                    else
                    {
                        await ReadSpecificPriorities(sid, systray, systrayKeyPath);
                    }
                }
            }
            catch (Exception ex)
            {
                _log?.Error(ex, $"{nameof(ReadNotificationPrioritiesFromRegistry)} failed: Error in reading Notification Preference settings for installed products");
            }
        }

        /// <summary>
        /// Each subkey name that parses as an integer, such as "1", is cast to
        /// NotificationPriority, and its own value of 1 or 2 is written for that priority only.
        /// Non-numeric names or invalid values are logged and skipped.
        /// </summary>
        private async Task ReadSpecificPriorities(string sid, string systray, string systrayKeyPath)
        {
            _log.Info($"{nameof(ReadSpecificPriorities)} started for user: {sid} and systray: {systray}");

            var priorities = registryWrapper.GetSubKeys(systrayKeyPath);

            foreach (var priority in priorities)
            {
                string priorityKeyPath = Path.Combine(systrayKeyPath, priority);
                int? notificationInputValue = ReadPriorityValue(priorityKeyPath);
                NotificationPriority? notificationPriority = GetPriorityFromKey(priority);

                if (notificationPriority.HasValue && IsValidValue(notificationInputValue))
                {
                    bool legacyPriority = notificationInputValue == 1 ? true : false;
                    await UpdatePreferenceInDB(sid, systray, legacyPriority, notificationPriority.Value);
                }
                else
                {
                    _log.Info($"{nameof(ReadSpecificPriorities)} failed to read valid values");
                }
            }
        }

        /// <summary>
        /// With no priority, High and Low are each written only if missing; with a priority, only
        /// that one is written, also only if missing. Existing entries are never overwritten. new
        /// Guid throws FormatException for an id that is not a GUID.
        /// </summary>
        private async Task UpdatePreferenceInDB(string sid, string systrayId, bool allowNotification, NotificationPriority? priority = null)
        {
            _log.Info($"{nameof(UpdatePreferenceInDB)} started for user: {sid} and systrayId: {systrayId}");

            var notificationPrefPlugin = GetNotificationPreferencePluginFunc();

            if (notificationPrefPlugin == null)
            {
                _log.Error($"{nameof(UpdatePreferenceInDB)} failed: Notification Preference plugin not found");
                return;
            }

            Guid systrayGuid = new Guid(systrayId);

            if (priority == null)
            {
                bool isHighSet = await notificationPrefPlugin.NotificationPreferenceExistsAsync(sid, systrayGuid, NotificationPriority.High);
                if (!isHighSet)
                    await notificationPrefPlugin.SetNotificationPreferenceAsync(sid, systrayGuid, NotificationPriority.High, allowNotification);


                bool isLowSet = await notificationPrefPlugin.NotificationPreferenceExistsAsync(sid, systrayGuid, NotificationPriority.Low);
                if (!isLowSet)
                    await notificationPrefPlugin.SetNotificationPreferenceAsync(sid, systrayGuid, NotificationPriority.Low, allowNotification);
            }
            else
            {
                bool isSet = await notificationPrefPlugin.NotificationPreferenceExistsAsync(sid, systrayGuid, priority.Value);
                if (!isSet)
                    await notificationPrefPlugin.SetNotificationPreferenceAsync(sid, systrayGuid, priority.Value, allowNotification);
            }
            return;
        }

        /// <summary>
        /// Returns null when the key is missing or has no value named exactly
        /// NotificationsUnsubscribed. The unboxing cast throws if that value is not a boxed int,
        /// such as a string value.
        /// </summary>
        private int? ReadPriorityValue(string registryKey)
        {
            int? notificationInputValue = null;

            if (registryWrapper.SubKeyExists(registryKey))
            {
                var regKeyValues = registryWrapper.GetEnumeratedValues(registryKey, ExceptionCheckBehavior.ThrowException, _log);

                foreach (var item in regKeyValues)
                {
                    if (string.Equals(item.Key, "NotificationsUnsubscribed"))
                    {
                        notificationInputValue = (int)item.Value;
                        break;
                    }
                }
            }
            return notificationInputValue;
        }

        /// <summary>
        /// For example, "2" becomes (NotificationPriority)2, while a name like "High" fails
        /// TryParse and gives null.
        /// </summary>
        private static NotificationPriority? GetPriorityFromKey(string priorityValue)
        {
            NotificationPriority? priority = null;
            priority = int.TryParse(priorityValue, out int priorityInt) ? (NotificationPriority?)priorityInt : priority;

            return priority;
        }

        /// <summary>
        /// Only 1 and 2 pass; null, 0 and every other number are invalid.
        /// </summary>
        private static bool IsValidValue(int? inputValue)
        {
            bool isValid = false;

            if (inputValue is 1 or 2)
            {
                isValid = true;
            }

            return isValid;
        }

        // Checks if any user preferences for app specific notification preference is set
        private async Task<bool> IsNotificationPreferencesSet()
        {
            _log.Trace($"IsNotificationPreferencesSet");

            bool isSet = false;
            var productList = await GetInstalledProducts();
            var notificationPrefPlugin = GetNotificationPreferencePluginFunc();

            if (notificationPrefPlugin == null)
            {
                _log.Error($"IsNotificationPreferencesSet failed: Notification Preference plugin not found");
                return false;
            }

            foreach (var item in productList)
            {
                isSet = await notificationPrefPlugin.NotificationPreferenceExistsAsync(sid, new Guid(item), NotificationPriority.High);
                if (isSet)
                    break;
            }
            return isSet;
        }

        /// <summary>
        /// Resolves the SID of the active session, retrying the lookup through
        /// RetryOperation.Retry. Invalid session ids, blank results and exceptions all return null,
        /// and exceptions are logged.
        /// </summary>
        private async Task<string> GetWindowsUserSid()
        {
            _log.Info($"{nameof(GetWindowsUserSid)} started");
            string localSid = null;

            try
            {
                uint sessionId = Platform.Instance.GetActiveUserSessionId();

                // Both 0 and uint.MaxValue end the lookup with a null result.
                if (sessionId == DefaultSession || sessionId == uint.MaxValue)
                {
                    string errMsg = $"{nameof(GetWindowsUserSid)} SessionId - {sessionId} is invalid";
                    _log.Error(errMsg);
                    return localSid;
                }

                localSid = await RetryOperation.Retry<uint, string>(sessionId, GetSidForSessionIdFunc, TimeSpan.FromSeconds(RetryTimeSpan), 3).ConfigureAwait(false);

                if (string.IsNullOrWhiteSpace(localSid))
                {
                    _log.Info($"GetWindowsUserSid failed with null sid.");
                    localSid = null;
                }
                _log.Info($"GetWindowsUserSid successfully completed with sid: " + localSid);
            }
            catch (Exception ex)
            {
                var errorMsg = $"GetWindowsUserSid failed: {ex.Message}";
                _log.Error(ex, errorMsg);
            }
            return localSid;
        }

        /// <summary>
        /// Disposes the lock, then detaches and disposes the watcher, then cancels the token source
        /// and unregisters the session event. _disposed is set even when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _lock.Dispose();
                _log.Trace($"Dispose _lock Disposed.");

                if (_registryWatcher != null)
                {
                    // Detaching the handler before Dispose keeps the watcher from calling into
                    // this instance afterwards.
                    _registryWatcher.Changed -= OnPriorityRegistryChanged;
                    _registryWatcher.Dispose();
                }

                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _agent.UnregisterForEvent(SessionChangeNotificationEventId, OnSessionChangeEvent);
                _log.Trace("Dispose UnregisterForEvent called.");
            }
            _disposed = true;
        }
        #endregion
    }
}
