using Torritix.DTM.ConfigurationManager.AppProfiles.Serializers;
using Torritix.DTM.Common.AppProfiles.Exceptions;
using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;

namespace Torritix.DTM.ConfigurationManager.AppProfiles.Stores
{
    /// <summary>
    /// Profiles live under "app-config-profile#&lt;ClientAppId&gt;" and the index under
    /// "app-config-profile#index". The index maps each ClientAppId string to its ConfigProfileType,
    /// and every public method walks it.
    /// </summary>
    internal class AppConfigProfileStore : IAppConfigProfileStore
    {
        public const string KeyPrefix = "app-config-profile";
        public const string KeyDelimiter = "#";

        public const string IndexKey = "index";
        /// <summary>
        /// Static, so it is built once from the constants above. A ClientAppId whose string is
        /// "index" would share this key with the index.
        /// </summary>
        public static readonly string IndexStorageKey = BuildPrefixedKey(IndexKey);

        private readonly IDtpLog _logger;
        private readonly IPersistentStore _persistentStore;
        private readonly IAppConfigProfileSerializer _serializer;

        /// <summary>
        /// Both the lock and the index cache are static, so every instance of this store shares one
        /// cache and one lock. Each public method takes the lock once and calls the private helpers
        /// with useLock: false, because ReaderWriterLockSlim's default policy throws on recursive
        /// entry.
        /// </summary>
        private static readonly ReaderWriterLockSlim s_lock = new ReaderWriterLockSlim();
        private static readonly ConcurrentDictionary<ClientAppId, ConfigProfileType>
            s_indexes = new ConcurrentDictionary<ClientAppId, ConfigProfileType>();

        public AppConfigProfileStore(IDtpLog logger, IPersistentStore persistentStore, IAppConfigProfileSerializer serializer)
        {
            ArgumentNullException.ThrowIfNull(logger, nameof(logger));
            ArgumentNullException.ThrowIfNull(persistentStore, nameof(persistentStore));
            ArgumentNullException.ThrowIfNull(serializer, nameof(serializer));

            _logger = logger;
            _persistentStore = persistentStore;
            _serializer = serializer;

            // Called without a held lock, so the load takes the write lock itself.
            LoadIndexes();
        }

        /// <summary>
        /// Gets a collection of <see cref="AppConfigProfile"/>(s), filtering based on <paramref name="configProfileTypes"/>
        /// only if it is provided. Otherwise, returns all <see cref="AppConfigProfile"/>(s).
        /// </summary>
        /// <param name="configProfileTypes">Optional filter for <see cref="ConfigProfileType"/></param>
        /// <returns>Collection of <see cref="AppConfigProfile"/></returns>
        /// <exception cref="AppConfigProfileStoreException"></exception>
        public IEnumerable<AppConfigProfile> GetAll(params ConfigProfileType[] configProfileTypes)
        {
            s_lock.EnterWriteLock();
            try
            {
                // The index is reloaded from the store on every call, under the write lock, so
                // outside edits to the store become visible.
                LoadIndexes(useLock: false);

                // A null or empty filter gives an empty set, which means "no filter" below.
                var target = configProfileTypes?.ToHashSet() ?? [];

                var results = new List<AppConfigProfile>();
                foreach (var clientAppId in s_indexes.Select(kvp => kvp.Key.ToString()))
                {
                    var storeKey = BuildPrefixedKey(clientAppId);
                    var json = _persistentStore.GetValue<string>(storeKey);

                    if (string.IsNullOrWhiteSpace(json))
                    {
                        _logger.Error($"Profile data for client '{clientAppId}' was missing or empty in the persistent store. Skipping entry.");
                        continue;
                    }

                    AppConfigProfile? profile;
                    try
                    {
                        profile = _serializer.Deserialize(json);
                    }
                    catch (Exception ex) when (ex is not AppConfigProfileException)
                    {
                        _logger.Error($"Failed to deserialize profile for client '{clientAppId}'. Skipping entry. Error: {ex.Message}");
                        continue;
                    }

                    if (profile is null) continue;

                    // Apply filter
                    if (target.Count == 0 || target.Contains(profile.TelemetryConfigProfile.Header.ConfigProfileType))
                        results.Add(profile);
                }
                return results;
            }
            catch (Exception ex) when (ex is not AppConfigProfileException)
            {
                const string failureMessage = $"An exception has been encountered while reading all {nameof(AppConfigProfile)} items.";
                _logger.Error(ex, failureMessage);
                throw new AppConfigProfileStoreException(failureMessage, ex);
            }
            finally
            {
                s_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Manually returns <see cref="ConfigProfileType.CustomConfigProfile"/> by utilizing
        /// <see cref="GetAll(ConfigProfileType[])"/>
        /// </summary>
        /// <returns>Collection of <see cref="AppConfigProfile"/></returns>
        /// <exception cref="AppConfigProfileStoreException"></exception>
        public IEnumerable<AppConfigProfile> GetCustom()
        {
            return GetAll([ConfigProfileType.CustomConfigProfile]);
        }


        /// <summary>
        /// Returns <see cref="ConfigProfileType.DefaultConfigProfile"/>, and verifies that exactly one default
        /// exists and that its stored data is present, throwing otherwise.
        /// </summary>
        /// <returns>Default <see cref="AppConfigProfile"/></returns>
        /// <exception cref="AppConfigProfileStoreException"></exception>
        public AppConfigProfile GetDefault()
        {
            s_lock.EnterWriteLock();
            try
            {
                LoadIndexes(useLock: false);

                // Collect all entries whose value is the "Default" enum.
                var defaultMatches = s_indexes
                    .Where(kv => kv.Value == ConfigProfileType.DefaultConfigProfile)
                    .ToList();

                // Zero defaults and more than one default both count as errors. Set keeps the
                // index at one default at most.
                if (defaultMatches.Count != 1)
                    throw new AppConfigProfileStoreException($"Expected exactly one default app config profile, but found {defaultMatches.Count}.");

                // Use ClientAppId from the matching key, even though it may not technically have
                // an app associated with it, the value is still needed for the index.
                var (clientAppId, _) = defaultMatches.First();
                var key = BuildPrefixedKey(clientAppId.ToString());

                if (!_persistentStore.ContainsKey(key))
                    throw new AppConfigProfileStoreException($"Default app config profile for key '{clientAppId}' not found in persistent store.");

                var json = _persistentStore.GetValue<string>(key);

                if (string.IsNullOrWhiteSpace(json))
                    throw new AppConfigProfileStoreException($"Default app config profile for key '{clientAppId}' not found in persistent store.");

                var target = _serializer.Deserialize(json);

                return target;
            }
            catch (Exception ex) when (ex is not AppConfigProfileException)
            {
                const string failureMessage = $"An exception has been encountered while retrieving the default {nameof(AppConfigProfile)}.";
                _logger.Error(ex, failureMessage);
                throw new AppConfigProfileStoreException(failureMessage, ex);
            }
            finally
            {
                s_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns <see cref="AppConfigProfile"/> given by key=<paramref name="clientAppId"/> (which is a <see cref="ClientAppId"/>),
        /// or null if no stored data exists for it.
        /// </summary>
        /// <returns><see cref="AppConfigProfile"/>, or null</returns>
        /// <exception cref="AppConfigProfileStoreException"></exception>
        public AppConfigProfile? Get(ClientAppId clientAppId)
        {
            s_lock.EnterReadLock();
            try
            {
                LoadIndexes(useLock: false);

                var wasRemoved = false;
                var key = BuildPrefixedKey(clientAppId.ToString());

                // A missing or blank entry drops its index key from the in-memory cache, and the
                // method returns null.
                if (!_persistentStore.ContainsKey(key))
                {
                    wasRemoved = wasRemoved || s_indexes.TryRemove(clientAppId, out _);
                    return null;
                }

                var json = _persistentStore.GetValue<string>(key);

                if (string.IsNullOrWhiteSpace(json))
                {
                    wasRemoved = wasRemoved || s_indexes.TryRemove(clientAppId, out _);
                    return null;
                }

                // wasRemoved is true only on the paths that have already returned, so the index is
                // never persisted from here. The dropped key comes back on the next load.
                if (wasRemoved)
                    SaveIndexes(useLock: false);

                return _serializer.Deserialize(json);
            }
            catch (Exception ex) when (ex is not AppConfigProfileException)
            {
                string failureMessage = $"An exception has been encountered while retrieving {nameof(AppConfigProfile)} with key '{clientAppId}'.";
                _logger.Error(ex, failureMessage);
                throw new AppConfigProfileStoreException(failureMessage, ex);
            }
            finally
            {
                s_lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Removes the entry at key=<paramref name="clientAppId"/> (which is a <see cref="ClientAppId"/>), attempts
        /// to remove one regardless of if it exists or not. Throws if the entry is the default profile.
        /// </summary>
        /// <exception cref="AppConfigProfileStoreException"></exception>
        public void Remove(ClientAppId clientAppId)
        {
            s_lock.EnterWriteLock();
            try
            {
                LoadIndexes(useLock: false);

                // Only the default is protected, and only when the index records it as default.
                // The check goes by the index, not by the stored JSON.
                if (s_indexes.TryGetValue(clientAppId, out var existingType) &&
                    existingType == ConfigProfileType.DefaultConfigProfile)
                {
                    throw new AppConfigProfileStoreException($"Cannot remove the default {nameof(AppConfigProfile)}. Use {nameof(Set)} to replace it instead.");
                }

                // Remove the profile data
                var key = BuildPrefixedKey(clientAppId.ToString());
                if (_persistentStore.ContainsKey(key))
                    _persistentStore.Remove(key);

                var wasRemoved = s_indexes.TryRemove(clientAppId, out _);
                if (!wasRemoved)
                {
                    _logger.Warning($"Removed profile data for key '{clientAppId}', but no corresponding index entry was found.");
                }

                // The index is rewritten only when an entry was actually taken out of it.
                if (wasRemoved)
                    SaveIndexes(useLock: false);
            }
            catch (Exception ex) when (ex is not AppConfigProfileException)
            {
                string failureMessage = $"An exception has been encountered while removing the {nameof(AppConfigProfile)} with key '{clientAppId}'.";
                _logger.Error(ex, failureMessage);
                throw new AppConfigProfileStoreException(failureMessage, ex);
            }
            finally
            {
                s_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Sets the <see cref="AppConfigProfile"/> at key=<paramref name="clientAppId"/> (which is a <see cref="ClientAppId"/>) and value=<paramref name="profile"/>.
        /// 
        /// Automatically manages the index so that if a new default profile is set, the old one is
        /// automatically overwritten, so that there are never 2 default profiles.
        /// </summary>
        /// <exception cref="AppConfigProfileStoreException"></exception>
        public void Set(ClientAppId clientAppId, AppConfigProfile profile)
        {
            s_lock.EnterWriteLock();
            try
            {
                LoadIndexes(useLock: false);

                var storageKey = BuildPrefixedKey(clientAppId.ToString());

                // Serializing first means a serializer failure throws before the store is touched.
                var profileJson = _serializer.Serialize(profile);

                // If the profile already exists, remove it first
                if (_persistentStore.ContainsKey(storageKey))
                {
                    _logger.Trace($"{nameof(AppConfigProfile)} already exists for the given ClientAppId, removing old one to allow new one to be set.");
                    _persistentStore.Remove(storageKey);
                }

                // At this point the profile data is written but the index is not yet updated. A
                // failure here leaves the old entry removed and the index unchanged.
                if (!_persistentStore.SetValue(storageKey, profileJson))
                    throw new AppConfigProfileStoreException($"Failed to persist {nameof(AppConfigProfile)} for key '{clientAppId}'.");

                // Handle only one default being set
                if (profile.TelemetryConfigProfile.Header.ConfigProfileType == ConfigProfileType.DefaultConfigProfile)
                {
                    // Demoting an older default deletes its stored data as well as its index
                    // entry, so the previous default profile is gone, not kept as custom.
                    // Re-setting the same ClientAppId is excluded, so it keeps its own data.
                    foreach (var existing in s_indexes
                        .Where(kv => kv.Value == ConfigProfileType.DefaultConfigProfile && kv.Key != clientAppId))
                    {
                        // TryRemove while enumerating is allowed, since ConcurrentDictionary
                        // enumeration tolerates concurrent changes.
                        if (s_indexes.TryRemove(existing.Key, out _) == false)
                            continue;

                        var existingKey = BuildPrefixedKey(existing.Key.ToString());

                        if (_persistentStore.ContainsKey(existingKey))
                            _persistentStore.Remove(existingKey);
                    }
                }

                // The index takes the type from the profile's header, which the read paths later
                // use.
                s_indexes[clientAppId] = profile.TelemetryConfigProfile.Header.ConfigProfileType;

                SaveIndexes(useLock: false);
            }
            catch (Exception ex) when (ex is not AppConfigProfileException)
            {
                string failureMessage = $"An exception has been encountered while setting a {nameof(AppConfigProfile)} for key '{clientAppId}'.";
                _logger.Error(ex, failureMessage);
                throw new AppConfigProfileStoreException(failureMessage, ex);
            }
            finally
            {
                s_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Reloads indexes from store to memory - this is to remove any manual changes made to the store, or any 
        /// weiredness that may have happened, in async situations.
        /// </summary>
        private void LoadIndexes(bool useLock = true)
        {
            // Failures are logged and swallowed. A missing index key leaves the cached index as it
            // was, not cleared.
            if (useLock) { s_lock.EnterWriteLock(); }
            try
            {
                if (!_persistentStore.ContainsKey(IndexStorageKey))
                {
                    _logger.Warning($"No index found in persistent store under key '{IndexStorageKey}'. Skipping index load.");
                    return;
                }

                var indexesJson = _persistentStore.GetValue<string>(IndexStorageKey);

                var indexes = new Dictionary<string, ConfigProfileType>();
                try
                {
                    // Reload the indexes to account for changes
                    indexes = (JsonConvert.DeserializeObject<Dictionary<string, ConfigProfileType>>(indexesJson));

                    // A JSON "null" deserializes to null and is treated as an empty index.
                    if (indexes == null)
                    {
                        indexes = [];

                        _logger.Warning("Deserializing of indexes lead to null result. Defaulting to empty.");
                    }
                }
                catch (Exception ex)
                {
                    indexes = [];

                    const string failureMessage = "An exception has been encountered while trying to deserialize stored indexes.";
                    _logger.Error(ex, failureMessage);
                    return;
                }

                // The cache is cleared only after parsing, so a load that fails before this point
                // keeps the old cache. Malformed JSON is caught above and also keeps it.
                s_indexes.Clear();
                foreach (var kv in indexes)
                {
                    // Blank keys are skipped, because they cannot form a valid storage key in
                    // BuildPrefixedKey.
                    if (string.IsNullOrWhiteSpace(kv.Key))
                    {
                        _logger.Error($"Encountered an index entry with a null or whitespace {nameof(ClientAppId)} key in '{IndexStorageKey}'. This is not allowed.");
                        continue;
                    }

                    var clientAppId = new ClientAppId(kv.Key);

                    // Keys are unique in the source dictionary, so the update delegate only
                    // matters if ClientAppId equality merges distinct strings.
                    s_indexes.AddOrUpdate(
                        clientAppId,
                        kv.Value,
                        (_, _) => kv.Value
                    );
                }
            }
            catch (Exception ex) when (ex is not AppConfigProfileException)
            {
                const string failureMessage = "An exception has been encountered while trying to load the AppConfigProfileStore indexes.";
                _logger.Error(ex, failureMessage);
                return;
            }
            finally
            {
                if (useLock) { s_lock.ExitWriteLock(); }
            }
        }

        /// <summary>
        /// Stores the current indexes from memory to the persistent store, this is to make future `LoadIndexes()` calls
        /// reflect the correct memory state, as in no changes should be made.
        /// </summary>
        private void SaveIndexes(bool useLock = true)
        {
            // A failed save is logged and swallowed, even the store exception thrown below,
            // because this catch is only reached for non-AppConfigProfileException errors. Callers
            // cannot tell that the save failed.
            if (useLock) { s_lock.EnterWriteLock(); }
            try
            {
                // Keys are written as ClientAppId.ToString(), the same form LoadIndexes reads
                // back.
                var indexesJson = JsonConvert.SerializeObject(s_indexes.ToDictionary(
                    k => k.Key.ToString(),
                    v => v.Value));

                // Remove-then-set means a failure between the two leaves no index at all. The next
                // load then skips the load and keeps the cache.
                if (_persistentStore.ContainsKey(IndexStorageKey))
                    _persistentStore.Remove(IndexStorageKey);

                if (!_persistentStore.SetValue(IndexStorageKey, indexesJson))
                    throw new AppConfigProfileStoreException($"Failed to persist the {nameof(AppConfigProfileStore)} indexes to key '{IndexStorageKey}'.");
            }
            catch (Exception ex) when (ex is not AppConfigProfileException)
            {
                var failureMessage = $"An exception has been encountered while trying to save the {nameof(AppConfigProfileStore)} indexes.";
                _logger.Error(ex, failureMessage);
                return;
            }
            finally
            {
                if (useLock) { s_lock.ExitWriteLock(); }
            }
        }

        /// <summary>
        /// Throws ArgumentException on a null or blank key. For example, "abc" becomes
        /// "app-config-profile#abc".
        /// </summary>
        private static string BuildPrefixedKey(string key)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(key, nameof(key));
            return KeyPrefix + KeyDelimiter + key;
        }
    }
}
