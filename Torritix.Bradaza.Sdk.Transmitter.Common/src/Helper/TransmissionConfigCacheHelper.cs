using System;
using Newtonsoft.Json;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// The last transmission configuration the service gave: held here, in the memory cache, and
    /// in the host's persistent store when it lent one.
    /// </summary>
    public static class TransmissionConfigCacheHelper
    {
        private const string PersistentStorageKeyName = "TXConfig";
        private static readonly object Sync = new object();

        public static TransmissionConfigInfo? localTransmissionConfigCache;

        /// <summary>
        /// Reads the stored configuration back after a restart.
        /// </summary>
        public static void LoadTransmissionCacheConfig()
        {
            try
            {
                var stored = DataPersistentStorageSubscriber.GetCache?.Invoke(PersistentStorageKeyName);
                if (!string.IsNullOrEmpty(stored))
                {
                    lock (Sync)
                    {
                        localTransmissionConfigCache ??= JsonConvert.DeserializeObject<TransmissionConfigInfo>(stored);
                    }
                }
            }
            catch (Exception ex)
            {
                SDKLogger.Error("Failed to load transmission config cache.", ex, LoggerComponentName.TXSDK);
            }
        }

        /// <summary>
        /// Takes the parts that the new configuration holds over the stored ones, caches them, and
        /// returns what is now stored; null stays null.
        /// </summary>
        public static TransmissionConfigInfo? AddOrUpdateTransmissionConfigCache(TransmissionConfigInfo? config)
        {
            if (config == null)
            {
                return localTransmissionConfigCache;
            }
            lock (Sync)
            {
                var merged = localTransmissionConfigCache ?? new TransmissionConfigInfo();
                if (!ReferenceEquals(merged, config))
                {
                    merged.ConfigurationGroupKey = config.ConfigurationGroupKey ?? merged.ConfigurationGroupKey;
                    merged.Enable = config.Enable;
                    merged.SerializationConfig = config.SerializationConfig ?? merged.SerializationConfig;
                    merged.OrchestrationConfig = config.OrchestrationConfig ?? merged.OrchestrationConfig;
                    merged.EndpointConfiguration = config.EndpointConfiguration ?? merged.EndpointConfiguration;
                }
                localTransmissionConfigCache = merged;

                if (merged.SerializationConfig != null)
                    CachePolicy.Instance.AddSerializationConfigToMemoryCache(merged.SerializationConfig);
                if (merged.OrchestrationConfig != null)
                    CachePolicy.Instance.AddOrchestrationConfigToMemoryCache(merged.OrchestrationConfig);
                if (merged.EndpointConfiguration != null)
                    CachePolicy.Instance.AddEndpointConfigToMemoryCache(merged.EndpointConfiguration);

                try
                {
                    DataPersistentStorageSubscriber.OnCacheModification?.Invoke(PersistentStorageKeyName, JsonConvert.SerializeObject(merged));
                }
                catch (Exception ex)
                {
                    SDKLogger.Error("Failed to store transmission config cache.", ex, LoggerComponentName.TXSDK);
                }
                return merged;
            }
        }
    }
}
