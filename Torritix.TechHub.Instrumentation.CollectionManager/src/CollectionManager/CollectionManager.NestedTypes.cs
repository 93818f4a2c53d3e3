/*
 * Supports the collection manager with three nested helpers. The CollectionRequest helpers find
 * the started collector plugin that owns a datatype and check a request's interval, duration and
 * trigger reason, throwing for hard violations and logging warnings for soft ones. They also stamp
 * collected items with the collection ID, plugin identity and interval. CollectionPlugins finds
 * plugin assemblies from a directory-plus-file-pattern wildcard, and RequestKey pairs a datatype
 * ID with an item ID, where either may be an "any" sentinel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginSource;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;


using Newtonsoft.Json;

using ICM = Torritix.TechHub.Instrumentation.Interfaces.ICollectionManager;
using ICollector = Torritix.TechHub.Common.PluginInterfaces.Instrumentation.ICollector;

namespace Torritix.TechHub.Instrumentation.CollectionManager
{
    /// <summary>
    ///  Collection Manager Plugin responsible for the control and scheduling of device instrumentation.
    /// </summary>
    public sealed partial class CollectionManager
        : BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>,
        IAgentPlugin,
        IFrameworkPlugin,
        ICM,
        IInitializationNotificationSupport,
        IDatatypeRestrictions,
        IMetadataAggregator<ICollectionDatatypeMetadata>,
        IDatatypeStateManagement,
        IAdHocCollectionManager,
        IStartedPluginsHolder<ICollector>
    {
        /// <summary>
        ///  Describes a scheduled collection request for a particular datatype.
        /// </summary>
        public sealed partial class CollectionRequest : ICollectionRequest
        {
            /// <summary>
            /// Casts each started plugin to IAgentPlugin and returns the first whose PluginGuid
            /// equals the metadata's PluginId. A null manager, a null StartedPlugins or no match
            /// all collapse to null, which the ?? turns into an ArgumentException.
            /// </summary>
            private static ICollector GetCollector(CollectionManager collectionManager, ICollectionDatatypeMetadata metadata)
                => ((ICollector)(collectionManager?.StartedPlugins?.Cast<IAgentPlugin>().FirstOrDefault(collector => collector?.GetAgentPluginInfo()?.PluginGuid == metadata.PluginId)))
                    ?? throw new ArgumentException($"No plugin owning datatype ID {metadata.DatatypeId} could be found.", nameof(metadata));

            private void ValidateTemporalParams(
                ICollectionDatatypeMetadata metadata,
                TimeSpan interval,
                TimeSpan duration,
                TimeSpan maximumInterval)
            {
                // Intervals below the fixed floor are rejected outright, while intervals above
                // maximumInterval are only warned about, so such a request still proceeds.
                if (interval < MinimumCollectionInterval)
                {
                    throw new Configuration.InvalidIntervalException(
                        $"The specified collection interval {interval} is shorter than {MinimumCollectionInterval} second(s).");
                }

                if (interval > maximumInterval)
                {
                    Log.Warning(metadata.DatatypeId, $"The request interval is too big ({interval} > {maximumInterval}) so it will only collect once.");
                }

                // Timeout.InfiniteTimeSpan is -1 ms and would otherwise always fall below the
                // minimum, so it is exempted explicitly to allow open-ended requests.
                if (duration < MimimumCollectionDuration && duration != Timeout.InfiniteTimeSpan)
                {
                    throw new Configuration.InvalidIntervalException($"The requested collection duration {duration} is shorter than {MimimumCollectionDuration} second(s).");
                }

                // Blocks synchronously on the async lookup. A result of default (TimeSpan.Zero)
                // means no per-datatype limit is configured, and the comparison below is then
                // skipped. For example, with a configured value of 30 s, a 10 s interval throws
                // DisallowedIntervalException.
                var configuredShortestCollectionIntervalForDatatype = CollectionManager.GetShortestCollectionIntervalAsync(metadata.DatatypeId, CancellationToken.None).GetAwaiter().GetResult();

                if (configuredShortestCollectionIntervalForDatatype != default && interval < configuredShortestCollectionIntervalForDatatype)
                {
                    throw new Configuration.DisallowedIntervalException(
                        $"The specified collection interval {interval} is shorter than the minimum allowed interval {configuredShortestCollectionIntervalForDatatype} for requested datatype {metadata.DatatypeId}.");
                }

                // A finite duration shorter than the metadata's own shortest interval is allowed
                // but warned about. The infinite sentinel is excluded here too because -1 ms would
                // always compare as shorter.
                if (metadata.ShortestCollectionInterval != default && duration != Timeout.InfiniteTimeSpan && duration < metadata.ShortestCollectionInterval)
                {
                    Log.Warning(metadata.DatatypeId, $"The request duration is too short ({duration} < {metadata.ShortestCollectionInterval}) so it will only collect once.");
                }
            }

            private static void ValidateReason(ICollectionDatatypeMetadata metadata, CollectionReason reason)
            {
                // The allowed reasons per trigger are: System accepts only SystemTriggered;
                // SystemOrAPIRequested accepts SystemTriggered or APIRequested; TechHubDTC accepts
                // TechHubDTC or SystemTriggered. Any other trigger value passes with every reason.
                if ((metadata.Trigger == CollectionTrigger.System && reason != CollectionReason.SystemTriggered)
                    || (metadata.Trigger == CollectionTrigger.SystemOrAPIRequested && reason != CollectionReason.SystemTriggered && reason != CollectionReason.APIRequested)
                    || (metadata.Trigger == CollectionTrigger.TechHubDTC && reason != CollectionReason.TechHubDTC && reason != CollectionReason.SystemTriggered)
                    )
                {
                    // These names only feed the message; Enum.GetName returns null for a value
                    // with no defined name, which would leave a blank in the text.
                    var triggerReason = Enum.GetName(typeof(CollectionTrigger), metadata.Trigger);
                    var currentReason = Enum.GetName(typeof(CollectionReason), reason);

                    throw new Sdk.Exceptions.DtpException($"The {triggerReason} triggered \"{metadata.Name}\" datatype cannot be collected using a {currentReason} trigger.");
                }
            }

            public void Stop()
            {
                // Only signals cancellation through the request's token source; it does not wait
                // for in-flight collection work to finish.
                _cts.Cancel();
            }

            public override string ToString()
            {
                return _requestData.ToString();
            }

            /// <summary>
            /// Mutates each item in place and enumerates the sequence once, so a lazily generated
            /// sequence would lose these assignments unless it yields the same item instances
            /// again.
            /// </summary>
            internal static void AssignData(IEnumerable<ICollectionDatatypeItem> items, Guid pluginId, Version pluginVersion, CollectionId collectionId)
            {
                foreach (var item in items)
                {
                    item.CollectionId = collectionId;
                    item.PluginId = pluginId;
                    item.PluginVersion = pluginVersion;
                }
            }

            private static ClientAppId[] GetClientAppIds(ICollectionDatatypeItem item, ClientAppId[] defaultClientAppIds)
            {
                // An item's own publishing client app ID wins over the defaults. Otherwise the
                // caller's array is returned as the same instance, so changing the result changes
                // the defaults.
                return item.PublishingClientAppId != null ? [item.PublishingClientAppId] : defaultClientAppIds;
            }

            internal static void AssignInterval(IEnumerable<ICollectionDatatypeItem> items, TimeSpan interval)
            {
                // A zero interval is stored on the items as null rather than TimeSpan.Zero; any
                // other value, including negative ones, is copied as is.
                TimeSpan? responseInterval = interval == TimeSpan.Zero ? null : interval;
                foreach (var item in items)
                {
                    item.Interval = responseInterval;
                }
            }
        }

        private class CollectionPlugins<T> : PluginSource<T> where T : IAgentPlugin
        {
            /// <summary>
            /// Combined directory and file-name pattern used to locate plugin assemblies for type
            /// T.
            /// </summary>
            private readonly string _wildcard;

            public CollectionPlugins(IDtpLog log, string wildcard)
                : base(log.DcfLog, typeof(T))
            {
                // Both null and empty wildcards are rejected here, which keeps the path parsing in
                // GetAssemblies from working on an empty pattern.
                if (string.IsNullOrEmpty(wildcard)) { throw new ArgumentException("Invalid plugin wildcard", nameof(wildcard)); }
                _wildcard = wildcard;
            }

            protected override IEnumerable<FileInfo> GetAssemblies()
            {
                Log?.Debug($"{nameof(GetAssemblies)} for {typeof(T).Name}: {Directory.GetCurrentDirectory()}");
                var list = new List<FileInfo>();

                try
                {
                    var filePath = Path.GetDirectoryName(_wildcard);
                    if (string.IsNullOrEmpty(filePath))
                    {
                        filePath = Directory.GetCurrentDirectory();
                    }
                    var pattern = Path.GetFileName(_wildcard);

                    var di = new DirectoryInfo(filePath);
                    // Searches only the top level of the folder, because GetFiles with a pattern
                    // alone does not recurse.
                    var files = di.GetFiles(pattern);

                    list.AddRange(files);
                }
                catch (Exception ex)
                {
                    // Any failure (a bad path, a missing directory or denied access) is logged at
                    // debug level only. Since AddRange runs after GetFiles, the caller then
                    // receives an empty list rather than an exception.
                    Log?.Debug(ex, "Exception parsing wildcard " + _wildcard);
                }

                Log?.Debug($"{nameof(GetAssemblies)} found {list.Count} entries for {typeof(T).Name}");
                return list;
            }
        }

        /// <summary>
        ///  Encapsulates a key which uniquely identifies the request's target
        /// </summary>
        /// <remarks>
        ///  This may be used to identify specific or general datatypes and items, respectively.
        /// </remarks>
        public partial record RequestKey
        {
            /// <summary>
            /// Private init means only the constructors set these properties. The record's
            /// generated value equality compares both properties, which lets equal keys match when
            /// used for lookups.
            /// </summary>
            public DatatypeId DatatypeId { get; private init; }
            public ItemId ItemId { get; private init; }

            /// <summary>
            ///  Instantiates a new instance of the <see cref="RequestKey"/> class.
            /// </summary>
            /// <param name="datatypeId">
            ///  Specifies the target datatype's ID or <see cref="Scheduler.AnyDatatype"/> (i.e. "All Datatypes")
            /// </param>
            /// <param name="itemId">
            ///  Specifies the target data item's ID or <see cref="ItemId.All"/> (i.e. "All Data Items")
            /// </param>
            public RequestKey(DatatypeId datatypeId, ItemId itemId)
            {
                DatatypeId = datatypeId;
                ItemId = itemId;
            }

            /// <summary>
            ///  Instantiates a new instance of the <see cref="RequestKey"/> class.
            /// </summary>
            /// <param name="request">
            ///  The <see cref="CollectionRequest"/> whose target specifies this request's target.
            /// </param>
            public RequestKey(CollectionRequest request)
                : this(request.DatatypeId, request.ItemId)
            {
            }

            public override string ToString()
            {
                // Renders the sentinels as words, so a key for every datatype and every item
                // prints as "Any Datatype|Any Item", and a specific pair prints as the two IDs
                // joined by "|".
                return (DatatypeId != CollectionManager.Scheduler.AnyDatatype ? DatatypeId.ToString() : "Any Datatype")
                        + "|"
                        + (ItemId.IsAll ? "Any Item" : ItemId.ToString());
            }
        }
    }
}
