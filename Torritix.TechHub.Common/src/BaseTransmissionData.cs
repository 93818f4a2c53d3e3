/*
 * Holds the client information, transmission configuration and a private copy of custom payload
 * metadata for a transmission, and picks cached file paths out of that metadata by key prefix.
 */
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Google.Protobuf;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Torritix.TechHub.Common
{
    public abstract class BaseTransmissionData
    {
        /// <summary>
        /// Matched ignoring case, so a key such as "CachedFile_Path_1" still counts as a cached
        /// file entry.
        /// </summary>
        private const string CachedFilePrefix = "cachedfile_path_";

        protected BaseTransmissionData(ClientInformation clientInfo, BaseTransmissionConfiguration configuration, Dictionary<string, string>? customPayloadMetadata)
        {
            ClientInfo = clientInfo;
            Configuration = configuration;
            // The caller's dictionary is copied, so later changes to it don't reach this instance;
            // null becomes an empty dictionary, so GetCachedFiles never sees null.
            CustomPayloadMetadata = customPayloadMetadata != null
                ? new Dictionary<string, string>(customPayloadMetadata)
                : new Dictionary<string, string>();
        }

        public ClientInformation ClientInfo { get; private init; }

        public virtual BaseTransmissionConfiguration Configuration { get; private init; }

        internal Dictionary<string, string> CustomPayloadMetadata { get; private init; }

        /// <summary>
        /// Gets the cached files full path from customer payload metadata.
        /// </summary>
        /// <returns>A collection that contains the cached files full paths.</returns>
        public virtual IReadOnlyCollection<string> GetCachedFiles()
        {
            // Returns a new list of the matching values, which is empty when no key carries the
            // prefix.
            return CustomPayloadMetadata
                .Where(kvp => kvp.Key.StartsWith(CachedFilePrefix, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.Value)
                .ToList();
        }
    }
}
