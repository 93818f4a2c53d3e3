namespace Torritix.Bradaza.Sdk.Transmitter.Common.DTO
{
    using System;
    using System.Threading;
    using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
    using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
    using Microsoft.Extensions.Caching.Memory;
    using Microsoft.Extensions.Primitives;

    /// <summary>
    /// This class provides helper functions to handle application level memory cache.
    /// </summary>
    public sealed class CachePolicy
    {
        /// <summary>
        /// Guards only the first creation of the singleton instance; the cache methods below take
        /// no lock.
        /// </summary>
        private static readonly object LockObj = new object();

        // Lazily create the Singleton.
        private static CachePolicy instance = null;

        /// <summary>
        /// Gets a singleton instance of CachePolicy for managing cache policy for end point configuration and virtual device token.
        /// </summary>
        public static CachePolicy Instance
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each building an
                // instance.
                if (instance == null)
                {
                    lock (LockObj)
                    {
                        if (instance == null)
                        {
                            instance = new CachePolicy();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Static and created lazily by whichever Add method runs first, so every getter must
        /// handle null and report "nothing cached" until then.
        /// </summary>
        private static IMemoryCache MemoryCache { get; set; } = null;

        /// <summary>
        /// Method to add endpoint info payload into memory cache
        /// </summary>
        /// <param name="strKey">Endpoint config cache key.</param>
        /// <param name="endPointInfo">Endpoint config payload.</param>
        public void AddEndPointToMemoryCache(string strKey, EndPointInfo endPointInfo)
        {
            // Nothing is cached if the payload is null, or if it has a large-payload policy but no
            // security policy or SAS token to go with it.
            if (endPointInfo == null)
            {
                return;
            }
            else if (endPointInfo.LargePayloadUploadPolicy != null && endPointInfo.LargePayloadUploadPolicy.ServiceSecurityPolicy == null)
            {
                return;
            }
            else if (endPointInfo.LargePayloadUploadPolicy != null && endPointInfo.LargePayloadUploadPolicy.ServiceSecurityPolicy.SasToken == null)
            {
                return;
            }

            if (MemoryCache == null)
            {
                MemoryCache = new MemoryCache(new MemoryCacheOptions());
            }

            // Expires the entry 90 seconds before the token cache time ends. For example, 3600
            // seconds gives 3510 seconds. A value under 90 gives a negative span, and the
            // CancellationTokenSource constructor throws on anything below -1 ms.
            var durationToCache = System.TimeSpan.FromSeconds((double)(endPointInfo.TokenCacheTimeInSeconds - 90));
            var dt = DateTime.Now.Add(durationToCache);
            // The cancellation token fires after the same span as the absolute expiry. The entry
            // is then evicted as soon as that time passes, without waiting for the next read.
            CancellationChangeToken cancellationChangeToken = new CancellationChangeToken(new CancellationTokenSource(durationToCache).Token);
            var cacheEntryOptions = new MemoryCacheEntryOptions()
                .SetPriority(CacheItemPriority.Normal)
                .SetAbsoluteExpiration(dt)
                .AddExpirationToken(cancellationChangeToken);
            // Only adds when the key is missing, so a live entry is never replaced. The read
            // accepts any stored value type, so an existing entry is always found.
            if (!MemoryCache.TryGetValue(strKey, out object _))
            {
                MemoryCache.Set(strKey, endPointInfo, cacheEntryOptions);
            }
        }

        /// <summary>
        /// Method to add endpoint info payload into memory cache
        /// </summary>
        /// <param name="strKey">Endpoint config cache key.</param>
        /// <param name="durationToDisableCallToAPI">Duration in minutes for which calls to the API are disabled.</param>
        public void AddEndPointToMemoryCache(string strKey, int durationToDisableCallToAPI)
        {
            // Placeholder entry that marks the endpoint as paused; it carries no connection
            // details.
            var endPointInfo = new EndPointInfo();
            endPointInfo.IsDisableNextAPICall = true;
            endPointInfo.DisableNextAPICallDurationInMin = durationToDisableCallToAPI;
            if (MemoryCache == null)
            {
                MemoryCache = new MemoryCache(new MemoryCacheOptions());
            }

            // The span is in minutes here, unlike the seconds-based overload above.
            var durationToCache = System.TimeSpan.FromMinutes(durationToDisableCallToAPI);
            var dt = DateTime.Now.Add(durationToCache);
            CancellationChangeToken cancellationChangeToken = new CancellationChangeToken(new CancellationTokenSource(durationToCache).Token);
            var cacheEntryOptions = new MemoryCacheEntryOptions()
               .SetPriority(CacheItemPriority.Normal)
               .SetAbsoluteExpiration(dt)
               .AddExpirationToken(cancellationChangeToken)
               .RegisterPostEvictionCallback((key, value, reason, state) =>
               {
                   // Runs on every eviction, whether by expiry, removal or replacement, and passes
                   // the key and the paused entry to the helper.
                   DisableTransmissionCacheHelper.RemoveCacheConfig(key as string, value as EndPointInfo);
               });
            if (!MemoryCache.TryGetValue(strKey, out object _))
            {
                MemoryCache.Set(strKey, endPointInfo, cacheEntryOptions);
            }
        }

        /// <summary>
        /// Method to add orchestration config into memory cache.
        /// </summary>
        /// <param name="orchestrationConfig">Orchestration Config.</param>
        public void AddOrchestrationConfigToMemoryCache(OrchestrationConfiguration orchestrationConfig)
        {
            if (MemoryCache == null)
            {
                MemoryCache = new MemoryCache(new MemoryCacheOptions());
            }

            // Unlike the endpoint info methods, this overwrites any cached entry. The whole cache
            // time is used with no margin taken off. A ctm of 0 gives an entry that expires at
            // once.
            var durationToCache = System.TimeSpan.FromMinutes(Convert.ToInt32(orchestrationConfig.CacheTimeInMinutes));
            var dt = DateTime.Now.Add(durationToCache);
            CancellationChangeToken cancellationChangeToken = new CancellationChangeToken(new CancellationTokenSource(durationToCache).Token);
            var cacheEntryOptions = new MemoryCacheEntryOptions()
                .SetPriority(CacheItemPriority.Normal)
                .SetAbsoluteExpiration(dt)
                .AddExpirationToken(cancellationChangeToken);
            // The key is the enum name, so exactly one orchestration configuration is held for the
            // whole process.
            MemoryCache.Set(key: TransmissionConfigType.OrchestrationConfig.ToString(), value: orchestrationConfig, cacheEntryOptions);
        }

        /// <summary>
        /// Method to add Serialization Config into memory cache
        /// </summary>
        /// <param name="serializationConfig">Serialization Config.</param>
        public void AddSerializationConfigToMemoryCache(SerializationConfiguration serializationConfig)
        {
            if (MemoryCache == null)
            {
                MemoryCache = new MemoryCache(new MemoryCacheOptions());
            }

            // Overwrites any cached serialization configuration; a negative minute count makes the
            // token source constructor throw.
            var durationToCache = System.TimeSpan.FromMinutes(Convert.ToInt32(serializationConfig.CacheTimeInMinutes));
            var dt = DateTime.Now.Add(durationToCache);
            CancellationChangeToken cancellationChangeToken = new CancellationChangeToken(new CancellationTokenSource(durationToCache).Token);
            var cacheEntryOptions = new MemoryCacheEntryOptions()
                .SetPriority(CacheItemPriority.Normal)
                .SetAbsoluteExpiration(dt)
                .AddExpirationToken(cancellationChangeToken);
            MemoryCache.Set(key: TransmissionConfigType.SerializationConfig.ToString(), value: serializationConfig, cacheEntryOptions);
        }

        /// <summary>
        /// Method to add Endpoint Config into memory cache.
        /// </summary>
        /// <param name="endpointConfig">Endpoint Config.</param>
        public void AddEndpointConfigToMemoryCache(EndpointConfiguration endpointConfig)
        {
            if (MemoryCache == null)
            {
                MemoryCache = new MemoryCache(new MemoryCacheOptions());
            }

            // CacheTimeInMinutes has a DefaultValue of 1440. That attribute only affects
            // serialization settings, so a missing ctm still deserializes to 0 unless the settings
            // say otherwise.
            var durationToCache = System.TimeSpan.FromMinutes(Convert.ToInt32(endpointConfig.CacheTimeInMinutes));
            var dt = DateTime.Now.Add(durationToCache);
            CancellationChangeToken cancellationChangeToken = new CancellationChangeToken(new CancellationTokenSource(durationToCache).Token);
            var cacheEntryOptions = new MemoryCacheEntryOptions()
                .SetPriority(CacheItemPriority.Normal)
                .SetAbsoluteExpiration(dt)
                .AddExpirationToken(cancellationChangeToken);
            MemoryCache.Set(key: TransmissionConfigType.EndpointConfig.ToString(), value: endpointConfig, cacheEntryOptions);
        }

        /// <summary>
        /// Adds virtual device token to memory cache.
        /// </summary>
        /// <param name="token">Virtual Device Token in string format.</param>
        /// <param name="cacheMinutes">Cache virtual token in memory for supplied minutes.</param>
        public void AddTokenToMemoryCache(string token, int cacheMinutes)
        {
            if (MemoryCache == null)
            {
                MemoryCache = new MemoryCache(new MemoryCacheOptions());
            }

            // The token is stored under one fixed key. Each call replaces the earlier token and
            // restarts its expiry.
            var durationToCache = System.TimeSpan.FromMinutes(cacheMinutes);
            var dt = DateTime.Now.Add(durationToCache);
            CancellationChangeToken cancellationChangeToken = new CancellationChangeToken(new CancellationTokenSource(durationToCache).Token);
            var cacheEntryOptions = new MemoryCacheEntryOptions()
                .SetPriority(CacheItemPriority.Normal)
                .SetAbsoluteExpiration(dt)
                .AddExpirationToken(cancellationChangeToken);
            MemoryCache.Set("CJWTToken", token, cacheEntryOptions);
        }

        /// <summary>
        /// Gets cached virtual device token.
        /// </summary>
        /// <returns>Virtual device token in string format.</returns>
        public string GetCachedJWTToken()
        {
            // Returns an empty string before any cache exists. If the key is missing, TryGetValue
            // sets the out value to null, so callers may get either an empty string or null for
            // "no token".
            var virtualDeviceToken = string.Empty;
            MemoryCache?.TryGetValue("CJWTToken", out virtualDeviceToken);
            return virtualDeviceToken;
        }

        /// <summary>
        /// Gets the cached End Point information.
        /// </summary>
        /// <param name="key">Key based on contentType, serviceTag and schemaName.</param>
        /// <param name="appId">Application id.</param>
        /// <param name="payloadSize">The payload size.</param>
        /// <returns>Cached end point info.</returns>
        public EndPointInfo GetCachedEndPointInfo(string key, string appId, long? payloadSize = default)
        {
            // Lookup order is global entry, then key plus app id, then bare key. The first one
            // found wins.
            EndPointInfo endPointInfo = null;

            // Refresh cache every time will make cache kind of meaningless hence we will revert to  caching policy and return endpointinfo.
            if (MemoryCache != null)
            {
                // This is available too. so no need to continue further.
                MemoryCache.TryGetValue("glb", out endPointInfo);
                // A "glb" entry takes priority over any key-specific endpoint and skips the
                // payload size check.
                if (endPointInfo != null)
                {
                    return endPointInfo;
                }

                // Check the cache from memory for specific service tag
                MemoryCache.TryGetValue(string.Format("{0}/{1}", key, appId), out endPointInfo);
                if (endPointInfo != null)
                {
                    return endPointInfo;
                }

                MemoryCache.TryGetValue(key, out endPointInfo);
                if (endPointInfo != null)
                {
                    // If payload size is greater than limit
                    // And LargePayloadUploadPolicy is not supported in end point info
                    // then return null
                    // look for default end point information
                    if (payloadSize > endPointInfo.SmallPayloadSizeLimitInBytes
                        && endPointInfo.LargePayloadUploadPolicy == null
                        && !endPointInfo.IsDisableNextAPICall)
                    {
                        return null;
                    }
                }

                return endPointInfo;
            }

            return endPointInfo;
        }

        /// <summary>
        /// Gets the cached Serialization Configuration information.
        /// </summary>
        /// <returns>Cached serialization Configuration info.</returns>
        public SerializationConfiguration GetCachedSerializationConfigInfo()
        {
            SerializationConfiguration serializationConfiguration = null;

            if (MemoryCache != null)
            {
                MemoryCache.TryGetValue(TransmissionConfigType.SerializationConfig.ToString(), out serializationConfiguration);
                return serializationConfiguration;
            }

            return serializationConfiguration;
        }

        /// <summary>
        /// Gets the cached Endpoint Configuration information.
        /// </summary>
        /// <returns>Cached Endpoint Configuration info.</returns>
        public EndpointConfiguration GetCachedEndpointConfigInfo()
        {
            EndpointConfiguration endpointConfiguration = null;

            if (MemoryCache != null)
            {
                MemoryCache.TryGetValue(TransmissionConfigType.EndpointConfig.ToString(), out endpointConfiguration);
                return endpointConfiguration;
            }

            return endpointConfiguration;
        }

        /// <summary>
        /// Gets the cached Orchestration Configuration information.
        /// </summary>
        /// <returns>Cached orchestration Configuration info.</returns>
        public OrchestrationConfiguration GetCachedOrchestrationConfigInfo()
        {
            OrchestrationConfiguration orchestrationConfiguration = null;

            if (MemoryCache != null)
            {
                MemoryCache.TryGetValue(TransmissionConfigType.OrchestrationConfig.ToString(), out orchestrationConfiguration);
                return orchestrationConfiguration;
            }

            return orchestrationConfiguration;
        }

        /// <summary>
        /// Adds Transmission Control Config to Memory Cache
        /// </summary>
        ///<param name="disableTransmissionDurationInMinutes">TTL Cache</param>
        public void AddTransmissionConfigCtrlToMemoryCache(int? disableTransmissionDurationInMinutes)
        {
            // A null duration means no pause is requested, so nothing is cached.
            if (!disableTransmissionDurationInMinutes.HasValue)
            {
                return;
            }

            TransmissionControlConfig newTransmissionControlConfig = new TransmissionControlConfig() { DisableTransmissionDurationInMinutes = disableTransmissionDurationInMinutes.Value };
            if (MemoryCache == null)
            {
                MemoryCache = new MemoryCache(new MemoryCacheOptions());
            }

            var durationToCache = System.TimeSpan.FromMinutes((double)disableTransmissionDurationInMinutes.Value);
            var dt = DateTime.Now.Add(durationToCache);
            CancellationChangeToken cancellationChangeToken = new CancellationChangeToken(new CancellationTokenSource(durationToCache).Token);
            var cacheEntryOptions = new MemoryCacheEntryOptions()
                .SetPriority(CacheItemPriority.Normal)
                .SetAbsoluteExpiration(dt)
                .AddExpirationToken(cancellationChangeToken);
            // An existing pause is not extended by a later call. The lookup accepts any stored
            // value type, like the endpoint info add.
            if (!MemoryCache.TryGetValue("txctrlcnfg", out object _))
            {
                MemoryCache.Set("txctrlcnfg", newTransmissionControlConfig, cacheEntryOptions);
            }
        }

        /// <summary>
        /// Gets the cached Transmission Control Config
        /// </summary>
        /// <returns>Cached Transmission Control Config</returns>
        public TransmissionControlConfig GetCachedTransmissionCtrlConfigInfo()
        {
            TransmissionControlConfig transmissionControlConfig = null;

            if (MemoryCache != null)
            {
                MemoryCache.TryGetValue("txctrlcnfg", out transmissionControlConfig);
                return transmissionControlConfig;
            }

            return transmissionControlConfig;
        }
    }
}
