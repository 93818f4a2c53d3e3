/*
 * Keeps transmission pauses across restarts by mirroring them, next to the in-memory CachePolicy,
 * into host-provided storage as one JSON list of id and expiry time under a single key.
 * LoadDisableTransmissionCacheConfig reads that list back and re-registers each unexpired pause
 * with its remaining minutes. AddOrUpdateCache writes a pause to memory and, when it is long
 * enough, to storage, and RemoveCacheConfig drops a key from storage. All three share the static
 * list below. Storage is touched only when the host has set the DataPersistentStorageSubscriber
 * delegates, so without them pauses live in memory only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    internal class DisableTransmissionCacheHelper
    {
        /// <summary>
        /// Holds the list last loaded from or written to storage. Load replaces it wholesale, and
        /// add and remove prune expired entries only just before they write.
        /// </summary>
        private static List<DisableTransmissionConfiguration> disableTransmissionConfigurations = new List<DisableTransmissionConfiguration>();
        private const string PersistentStorageKeyName = "TXDisableConfig";
        /// <summary>
        /// Pauses shorter than this many minutes are held in memory only and never written to
        /// storage.
        /// </summary>
        private const int MinLimitDurToCacheInMin = 20;

        public static void LoadDisableTransmissionCacheConfig()
        {

            try
            {
                if (DataPersistentStorageSubscriber.GetCache != null)
                {
                    // GetCache returns the stored JSON for the key; when it is null or empty, the
                    // list is left as it is.
                    var strConfigurations = DataPersistentStorageSubscriber.GetCache.Invoke(PersistentStorageKeyName);
                    if (!string.IsNullOrEmpty(strConfigurations))
                    {
                        disableTransmissionConfigurations = JsonConvert.DeserializeObject<List<DisableTransmissionConfiguration>>(strConfigurations);
                        if (disableTransmissionConfigurations.Any())
                        {
                            foreach (var configuration in disableTransmissionConfigurations)
                            {
                                // Expired entries are skipped, not removed, so they stay in the
                                // list until an add or a remove prunes it.
                                if (configuration != null && DateTime.Now < configuration.ExpiryDateTime)
                                {
                                    var duration = configuration.ExpiryDateTime - DateTime.Now;

                                    // The cast truncates the remaining time: an expiry 45.8
                                    // minutes away registers a 45-minute pause.
                                    CachePolicy.Instance.AddEndPointToMemoryCache(configuration.Id, (int)duration.TotalMinutes);

                                    SDKLogger.Info($"Disable TX cache loaded", LoggerComponentName.TXSDK);
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // Load failures, such as malformed JSON, are logged and not rethrown.
                SDKLogger.Error($"Failed to load disable transmission cache.", ex, LoggerComponentName.TXSDK);
            }
        }

        public static void RemoveCacheConfig(string key, EndPointInfo endPointInfo)
        {
            try
            {
                // Cache update is a upsert
                if (DataPersistentStorageSubscriber.OnCacheModification != null)
                {
                    // Acts only when the endpoint is still flagged as paused and the list is not
                    // empty; the in-memory CachePolicy entry is not touched here.
                    if (endPointInfo.IsDisableNextAPICall && (disableTransmissionConfigurations != null && disableTransmissionConfigurations.Any()))
                    {
                        if (disableTransmissionConfigurations.Any(x => x.Id == key))
                        {
                            // Drops the given key together with every entry already past its
                            // expiry, so one removal also prunes the rest.
                            disableTransmissionConfigurations.RemoveAll(x => x.ExpiryDateTime < DateTime.Now || x.Id == key);

                            SDKLogger.Info($"A expired key removed from Disable TX cache.", LoggerComponentName.TXSDK);

                            if (disableTransmissionConfigurations.Any())
                            {
                                var dataString = JsonConvert.SerializeObject(disableTransmissionConfigurations);
                                DataPersistentStorageSubscriber.OnCacheModification.Invoke(PersistentStorageKeyName, dataString);
                                SDKLogger.Info($"Disable TX cache is upserted with value", LoggerComponentName.TXSDK);
                            }
                            else
                            {
                                // With no entries left an empty string is stored, which the load
                                // path treats as nothing saved.
                                DataPersistentStorageSubscriber.OnCacheModification.Invoke(PersistentStorageKeyName, string.Empty);

                                SDKLogger.Info($"Disable TX cache is upserted with empty value.", LoggerComponentName.TXSDK);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                SDKLogger.Error($"Failed to delete disable transmission config from cache for given "+key+".", ex, LoggerComponentName.TXSDK);
            }
        }

        /// <summary>
        /// Registers a pause of value minutes under key. Memory is updated first and outside the
        /// try, so its failures reach the caller, while storage failures are only logged. For
        /// example, a value of 15 pauses in memory only, and a value of 30 also stores an expiry 30
        /// minutes from now.
        /// </summary>
        public static void AddOrUpdateCache(string key, Int32 value)
        {
            // Update in In-mem
            CachePolicy.Instance.AddEndPointToMemoryCache(key, value);

            // Cache update is a upsert
            if (DataPersistentStorageSubscriber.OnCacheModification != null)
            {
                try
                {
                    SDKLogger.Debug($"Recieved new entry with key {key} and value {value} for Disable TX cache.", LoggerComponentName.TXSDK);
                    if (value < MinLimitDurToCacheInMin)
                        return;

                    var configuration = new DisableTransmissionConfiguration
                    {
                        Id = key,
                        ExpiryDateTime = DateTime.Now.AddMinutes(value),
                    };
                    // Remove expired entries.
                    disableTransmissionConfigurations.RemoveAll(x => x.ExpiryDateTime < DateTime.Now || x.Id == key);

                    // Removing the same key first keeps one stored entry per key, so a newer pause
                    // replaces an older one instead of sitting beside it.
                    disableTransmissionConfigurations.Add(configuration);

                    // The whole list is serialized and handed to the host on every write, and it
                    // replaces the single stored value.
                    var dataString = JsonConvert.SerializeObject(disableTransmissionConfigurations);
                    DataPersistentStorageSubscriber.OnCacheModification.Invoke(PersistentStorageKeyName, dataString);
                    SDKLogger.Info($"Disable TX cache is upserted with value", LoggerComponentName.TXSDK);
                }
                catch (Exception ex)
                {
                    SDKLogger.Error($"Failed to upsert disable transmission cache.", ex, LoggerComponentName.TXSDK);
                }
            }
        }
    }
}
