/*
 * Serves as a base for readers that fetch values from an IIntelIpfClient by namespace, caching per
 * namespace whether a value has ever been returned. GetValue, GetString and GetValueInJson each
 * run under one static lock. If a namespace is cached as unsupported, or no client is present,
 * they return null or throw NotImplementedException, depending on throwIfValueIsNotPresent. A
 * namespace seen for the first time is marked unsupported before the client call and set to
 * supported only when a non-null result comes back. As a result, a namespace whose first lookup
 * returns null is not queried again by any instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>ipf base</summary>
    public class IpfBase
    {
        private readonly IIntelIpfClient? _ipfClient;
        private readonly IDtpLog _log;
        /// <summary>
        /// Shared by all instances and subclasses. True means the namespace has returned a value,
        /// false means it has been tried without one, and a missing key means it was never tried.
        /// </summary>
        private static readonly Dictionary<string, bool> _namespaceSupportDictionary = new Dictionary<string, bool>();
        /// <summary>
        /// Guards the dictionary and also makes every client call run one at a time across all
        /// instances.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// When true, unavailable values throw NotImplementedException instead of returning null.
        /// </summary>
        protected readonly bool throwIfValueIsNotPresent;

        public const uint FirstSocSocketId = 0;

        /// <summary>ipf base</summary>
        /// <param name="ipfClient">client</param>
        /// <param name="log">log</param>
        /// <param name="throwIfValueIsNotPresent"></param>
        public IpfBase(IIntelIpfClient ipfClient, IDtpLog log, bool throwIfValueIsNotPresent)
        {
            _ipfClient = ipfClient;
            _log = log;
            this.throwIfValueIsNotPresent = throwIfValueIsNotPresent;
        }

        protected T? GetValue<T>(string @namespace) where T : struct
        {
            T? result;
            lock (_lock)
            {
                bool? isSupported = TryGetNamespaceSupport(@namespace);
                if (isSupported == false
                    || _ipfClient is null)
                {
                    if (throwIfValueIsNotPresent)
                    {
                        throw new System.NotImplementedException();
                    }
                    return null;
                }

                // Marking the namespace false first means a null result, or a client call that
                // throws, leaves it unsupported for every later call.
                if(isSupported is null)
                {
                    SetNamespaceSupport(@namespace, false);
                }

                T? value = _ipfClient?.GetValue<T>(@namespace, true, _log);
                if (value is null)
                {
                    // Only GetValue throws on a null client result, while GetString and
                    // GetValueInJson return null whatever throwIfValueIsNotPresent says.
                    if (throwIfValueIsNotPresent)
                    {
                        throw new System.NotImplementedException();
                    }
                    result = null;
                }
                else
                {
                    SetNamespaceSupport(@namespace, true);
                    result = value;
                }
            }

            return result;
        }
        protected string? GetString(string @namespace)
        {
            lock (_lock)
            {
                bool? isSupported = TryGetNamespaceSupport(@namespace);
                if (isSupported == false
                    || _ipfClient is null) 
                {
                    if (throwIfValueIsNotPresent)
                    {
                        throw new System.NotImplementedException();
                    }
                    return null;
                }

                if (isSupported is null)
                {
                    SetNamespaceSupport(@namespace, false);
                }

                string? result = _ipfClient?.GetString(@namespace, true, _log);
                if(result != null)
                {
                    SetNamespaceSupport(@namespace, true);
                }
                return result;
            }
        }

        protected JToken? GetValueInJson(string @namespace)
        {
            lock (_lock)
            {
                bool? isSupported = TryGetNamespaceSupport(@namespace);
                if (isSupported == false
                    || _ipfClient is null)
                {
                    if (throwIfValueIsNotPresent)
                    {
                        throw new System.NotImplementedException();
                    }
                    return null;
                }

                if (isSupported is null)
                {
                    SetNamespaceSupport(@namespace, false);
                }

                JToken? result = _ipfClient!.GetValueInJson(@namespace, true, _log);
                if (result != null)
                {
                    SetNamespaceSupport(@namespace, true);
                }
                return result;
            }
        }

        private static bool? TryGetNamespaceSupport(string @namespace)
        {
            // Returns null for an unknown namespace, which callers treat differently from a cached
            // false.
            if(!_namespaceSupportDictionary.TryGetValue(@namespace, out var isSupported))
                return default;
            return isSupported;
        }

        private static void SetNamespaceSupport(string @namespace, bool support)
        {
            _namespaceSupportDictionary[@namespace] = support;
        }

        protected static void ThrowIfNotFirstSocSocketId(uint socSocketId)
        {
            // Only socket id 0 is accepted, and any other id throws NotImplementedException.
            if (socSocketId != FirstSocSocketId)
            {
                throw new System.NotImplementedException();
            }
        }
    }
}
