/*
 * Exposes per-user and system-wide string preferences to other agent plugins through IPreference
 * and IPreferenceUnelevated, and stores them through an IPreferencesStorage taken from a
 * parameters object. Every public preference method follows the same path: trace, validate
 * arguments, build a storage key, call storage, and on failure log and rethrow as an
 * operation-specific exception. User preferences are keyed from the user SID plus the preference
 * Guid via KeyHelper. System preferences are keyed from the preference Guid alone via
 * StorageHelper.ToLower. Start and stop only write a log line and do no storage work.
 */
#region

using System;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Manager.Interfaces;
using NGA.Storage;

#endregion

namespace NGA.PreferencesPlugin
{
    /// <summary>
    /// The same instance backs both published interfaces, so elevated and unelevated callers reach
    /// the same stored preferences; the plugin also declares a dependency on another plugin, named
    /// by id and version.
    /// </summary>
    [Plugin(PluginId, PluginName, PluginOrderGroupType.Internal, Version = PluginVersion)]
    [Descriptor(Description = PluginDescription)]
    [Publisher(Name = PublisherCompany, Website = PublisherWebsite, Support = PublisherSupport)]
    [PublishedInterface(typeof(IPreference))]
    [PublishedUnelevatedInterface(typeof(IPreferenceUnelevated))]
    [PluginRequires(Id = "{3FE599CB-CD16-44B3-B690-181A50F4582E}", Version = "1.0.0")]
    public sealed class PreferencesPlugin : IAgentPlugin, IPreference, IPreferenceUnelevated
    {
        #region fields

        private const string PluginName = "MyTorritix Preferences Manager Plugin";
        private const string PluginVersion = "1.0.0";
        /// <summary>
        /// Parsed with new Guid in GetAgentPluginInfo, so it must stay in a format the Guid
        /// constructor accepts, or that call throws FormatException.
        /// </summary>
        private const string PluginId = "{9DD6DE48-F652-4D1F-8B0D-964C5978B089}";
        private const string PluginDescription = "Preferences Manager Plugin";

        private const string PublisherCompany = "Torritix Inc";
        private const string PublisherWebsite = "https://publisher.example";
        private const string PublisherSupport = "Contact DCF Team.";
        private const string LogId = "PrefsPgn";

        private readonly ILog _log;
        private readonly IPreferencesStorage _preferencesStorage;

        #endregion

        /// <summary>
        /// Taken from the parameters object; with the default parameters it searches for the secure
        /// data storage plugin each time it is invoked and yields null when no matching plugin is
        /// found.
        /// </summary>
        public Func<ISecureDataStorageAsync> GetStoragePluginFunc { get; }

        #region instantiation

        /// <summary>
        /// Builds the default dependencies from the agent, tagged with this plugin's log id, and
        /// hands them to the internal constructor.
        /// </summary>
        public PreferencesPlugin(IAgent agent) : this(agent, new PreferencesPluginParameters(agent, LogId))
        {
        }

        /// <summary>
        /// Copies the logger, preference storage and storage lookup from the parameters object.
        /// </summary>
        internal PreferencesPlugin(IAgent agent, IPreferencePluginParameters prefPgnParams)
        {
            _log = prefPgnParams.Log;
            _preferencesStorage = prefPgnParams.PreferencesStorage;
            GetStoragePluginFunc = prefPgnParams.GetStoragePluginFunc;
        }

        #endregion

        #region -Init

        /// <summary>
        /// Returns a fresh info object on each call; the API version reported is the same string as
        /// the plugin version.
        /// </summary>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return new AgentPluginInfo
            {
                PluginName = PluginName,
                PluginGuid = new Guid(PluginId),
                PluginVersion = PluginVersion,
                PluginApiVersion = PluginVersion,
                PluginDescription = PluginDescription
            };
        }

        public void OnStartPlugin()
        {
            _log.Info("OnStartPlugin: Plugin start");
        }

        public void OnStopPlugin()
        {
            _log.Info("OnStopPlugin: Plugin stop");
        }

        #endregion

        #region -User Preference

        /// <summary>
        ///     GetUserPreferenceAsync retrieves a specific user preference.
        /// </summary>
        /// <param name="userSid">User by whom this preference is stored</param>
        /// <param name="preferenceId">Preference Id</param>
        /// <returns>The preference data that was stored.</returns>
        public async Task<string> GetUserPreferenceAsync(string userSid, Guid preferenceId)
        {
            // Validation runs before the try block, so a bad SID or an empty preference id
            // surfaces as the validator's own exception, not as GetPreferenceException.
            _log.Trace("Invoked GetUserPreferenceAsync");
            ValidateUserSid(userSid);
            // Passing string.Empty with the flag left false means only the preference id is
            // checked, since a read has no data to validate.
            ValidatePreferenceData(preferenceId, string.Empty);

            try
            {
                // Key building sits inside the try block, so a failure in KeyHelper is logged and
                // wrapped just like a storage failure.
                var combPrefKey = KeyHelper.GetKey(userSid, preferenceId);
                return await _preferencesStorage.GetPreferenceAsync(combPrefKey);
            }
            catch (Exception exception)
            {
                // The original message is prefixed with the method name and the original exception
                // is kept as the inner one, so callers see one exception type per operation: a
                // storage failure here becomes GetPreferenceException.
                var customMessage = "GetUserPreferenceAsync failed: " + exception.Message;
                _log.Error(exception, customMessage);
                throw new GetPreferenceException(customMessage, exception);
            }
        }

        /// <summary>
        ///     SetUserPreferenceAsync adds a preference as user based.
        /// </summary>
        /// <param name="userSid">User by whom this preference id stored</param>
        /// <param name="preferenceId">Preference Id</param>
        /// <param name="preferenceData">The content for the preference</param>
        /// <returns></returns>
        public async Task SetUserPreferenceAsync(string userSid, Guid preferenceId, string preferenceData)
        {
            _log.Trace("Invoked SetUserPreferenceAsync");
            ValidateUserSid(userSid);
            // Passing true also rejects a null preferenceData; an empty string still passes
            // validation and is handed to storage.
            ValidatePreferenceData(preferenceId, preferenceData, true);
            try
            {
                var combPrefKey = KeyHelper.GetKey(userSid, preferenceId);
                await _preferencesStorage.SetPreferenceAsync(combPrefKey, preferenceData);
            }
            catch (Exception exception)
            {
                var customMessage = "SetUserPreferenceAsync failed: " + exception.Message;
                _log.Error(exception, customMessage);
                throw new SetPreferenceException(customMessage, exception);
            }
        }

        /// <summary>
        ///     UserPreferenceExistAsync validates if a preference exists for a particular user.  Preferences are scoped to a
        ///     particular user.
        /// </summary>
        /// <param name="userSid">User by whom this preference is stored.</param>
        /// <param name="preferenceId">Preference Id</param>
        /// <returns></returns>
        public async Task<bool> UserPreferenceExistAsync(string userSid, Guid preferenceId)
        {
            _log.Trace("Invoked UserPreferenceExistAsync");
            ValidateUserSid(userSid);
            ValidatePreferenceData(preferenceId, string.Empty);
            try
            {
                var combPrefKey = KeyHelper.GetKey(userSid, preferenceId);
                // Uses the same key derivation as the get, set and delete methods, so it reports
                // on the entry those methods read and write.
                return await _preferencesStorage.PreferenceExistsAsync(combPrefKey);
            }
            catch (Exception exception)
            {
                var customMessage = "UserPreferenceExistAsync failed: " + exception.Message;
                _log.Error(exception, customMessage);
                throw new PreferenceExistException(customMessage, exception);
            }
        }

        /// <summary>
        ///     DeleteUserPreferenceAsync removes a preference for a particular user.
        /// </summary>
        /// <param name="userSid">User by whom this preference is stored.</param>
        /// <param name="preferenceId">Preference Id</param>
        /// <returns></returns>
        public async Task DeleteUserPreferenceAsync(string userSid, Guid preferenceId)
        {
            _log.Trace("Invoked DeleteUserPreferenceAsync");
            ValidateUserSid(userSid);
            ValidatePreferenceData(preferenceId, string.Empty);
            try
            {
                var combPrefKey = KeyHelper.GetKey(userSid, preferenceId);
                await _preferencesStorage.DeletePreferenceAsync(combPrefKey);
            }
            catch (Exception exception)
            {
                // Any exception from key building or storage, including one raised for a key that
                // is not present, reaches the caller as DeletePreferenceException.
                var customMessage = "DeleteUserPreferenceAsync failed: " + exception.Message;
                _log.Error(exception, customMessage);
                throw new DeletePreferenceException(customMessage, exception);
            }
        }

        #endregion

        #region -System Preference

        /// <summary>
        ///     GetSystemPreferenceAsync retrieves a specific system preference.
        /// </summary>
        /// <param name="preferenceId">Preference Id</param>
        /// <returns>The preference data that was stored.</returns>
        public async Task<string> GetSystemPreferenceAsync(Guid preferenceId)
        {
            _log.Trace("Invoked GetSystemPreferenceAsync");
            // System preferences take no SID, so only the preference id is validated.
            ValidatePreferenceData(preferenceId, string.Empty);
            try
            {
                // The key is the preference Guid passed through StorageHelper.ToLower rather than
                // a SID-based key, so system entries live in the same storage under a different
                // key form from user entries.
                return await _preferencesStorage.GetPreferenceAsync(StorageHelper.ToLower(preferenceId));
            }
            catch (Exception exception)
            {
                var customMessage = "GetSystemPreferenceAsync failed: " + exception.Message;
                _log.Error(exception, customMessage);
                throw new GetPreferenceException(customMessage, exception);
            }
        }

        /// <summary>
        ///     SetSystemPreferenceAsync adds a preference as system based.
        /// </summary>
        /// <param name="preferenceId">Preference Id</param>
        /// <param name="preferenceData">The content for the preference</param>
        /// <returns></returns>
        public async Task SetSystemPreferenceAsync(Guid preferenceId, string preferenceData)
        {
            _log.Trace("Invoked SetUserPreferenceAsync");
            ValidatePreferenceData(preferenceId, preferenceData, true);
            try
            {
                // Uses the same lowercased key form as get, exists and delete, so all four system
                // operations address one entry per preference id.
                await _preferencesStorage.SetPreferenceAsync(StorageHelper.ToLower(preferenceId), preferenceData);
            }
            catch (Exception exception)
            {
                var customMessage = "SetSystemPreferenceAsync failed: " + exception.Message;
                _log.Error(exception, customMessage);
                throw new SetPreferenceException(customMessage, exception);
            }
        }

        /// <summary>
        ///     SystemPreferenceExistAsync validates if a system preference exists.
        /// </summary>
        /// <param name="preferenceId">Preference Id</param>
        /// <returns></returns>
        public async Task<bool> SystemPreferenceExistAsync(Guid preferenceId)
        {
            _log.Trace("Invoked SystemPreferenceExistAsync");
            ValidatePreferenceData(preferenceId, string.Empty);
            try
            {
                return await _preferencesStorage.PreferenceExistsAsync(StorageHelper.ToLower(preferenceId));
            }
            catch (Exception exception)
            {
                var customMessage = "SystemPreferenceExistAsync failed: " + exception.Message;
                _log.Error(exception, customMessage);
                throw new PreferenceExistException(customMessage, exception);
            }
        }

        /// <summary>
        ///     DeleteSystemPreferenceAsync removes a system preference.
        /// </summary>
        /// <param name="preferenceId">Preference Id</param>
        /// <returns></returns>
        public async Task DeleteSystemPreferenceAsync(Guid preferenceId)
        {
            _log.Trace("Invoked DeleteSystemPreferenceAsync");
            ValidatePreferenceData(preferenceId, string.Empty);
            try
            {
                await _preferencesStorage.DeletePreferenceAsync(StorageHelper.ToLower(preferenceId));
            }
            catch (Exception exception)
            {
                var customMessage = "DeleteSystemPreferenceAsync failed: " + exception.Message;
                _log.Error(exception, customMessage);
                throw new DeletePreferenceException(customMessage, exception);
            }
        }

        #endregion

        #region -Private

        private void ValidateUserSid(string userSid)
        {
            // The SID is written to the trace log before it is checked, so a null or blank value
            // still appears in the trace.
            _log.Trace($"Validating user sid: {userSid}");
            // Both checks throw before any key is built; the second also rejects empty and
            // whitespace-only SIDs.
            Microsoft.Requires.NotNull(userSid, nameof(userSid));
            Microsoft.Requires.NotNullOrWhiteSpace(userSid, nameof(userSid));
        }

        private void ValidatePreferenceData(Guid preferenceId, string preferenceData, bool validatePrefData = false)
        {
            _log.Trace("Validating preference related data");
            // A preference id equal to Guid.Empty is rejected for every operation, user or system.
            Microsoft.Requires.NotEmpty(preferenceId, nameof(preferenceId));
            // Only the set methods pass true, so only they require non-null data.
            if (validatePrefData) Microsoft.Requires.NotNull(preferenceData, nameof(preferenceData));
        }

        #endregion
    }
}
