/*
 * Collects network information for a plugin host in three kinds: dynamic, static and data usage.
 * The constructor builds the dynamic and static retrievers. OnStart looks up the system
 * notification plugin and builds the data usage retriever, which stays null until then. Each
 * collection method asks one retriever for its records and wraps each record with its item id and
 * collection time. Activation and deactivation of data usage go straight to that retriever, so
 * they only take effect after OnStart has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin(Id, Name, Description)]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class NetworkCollector : BaseCollectorPlugin
    {
        private const string Id = "{7b361a6a-aa05-42e3-a03d-0f7782bb3e54}";
        private const string Name = "Network Collector Plugin";
        private const string LogId = "NetwDataCollec";

        private const string Description = "Collect network data";
        private readonly INetworkDynamicInfoRetriever _dynamicRetriever;

        private readonly INetworkStaticInfoRetriever _staticRetriever;
        /// <summary>
        /// Not readonly because OnStart sets it; until then it is null, which is why every use goes
        /// through a null-conditional call.
        /// </summary>
        private INetworkDataUsageInfoRetriever _dataUsageRetriever;
        internal const string ErrorMessage = "Failure during the collection of Network information.";

        public NetworkCollector(IAgent agent) : base(LogId)
        {
            _dynamicRetriever = new NetworkDynamicInfoRetriever(_log);
            _staticRetriever = new NetworkStaticInfoRetriever(_log);
        }

        public override void OnStart()
        {
            // If the notification plugin is not found this throws, and the data usage retriever
            // stays null.
            ISystemNotificationSupport systemNotificationSupport = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>() ?? throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
            _dataUsageRetriever = new NetworkDataUsageInfoRetriever(_log, systemNotificationSupport);
        }

        [Activate(typeof(NetworkDataUsageInfo))]
        public void ActivateNetworkDataUsage(CancellationToken _)
        {
            // Calling this before OnStart succeeds and does nothing.
            _dataUsageRetriever?.Activate();
        }

        [Deactivate(typeof(NetworkDataUsageInfo))]
        public void DeactivateNetworkDataUsage(CancellationToken _)
        {
            _dataUsageRetriever?.Deactivate();
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<NetworkDynamicInfo>> CollectDynamicInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            List<NetworkDynamicDataEx> networkDynamicDatas = _dynamicRetriever.GetNetworkDynamicInfo();

            // A null result from the retriever gives an empty list, not an error.
            if (networkDynamicDatas == null)
            {
                return new List<CollectionDatatypeItem<NetworkDynamicInfo>>();
            }

            // An all-items query returns every record, each keeping its own item id and collection
            // time.
            if (itemId.IsAll)
            {
                return networkDynamicDatas.Select(networkDynamicInfo => new CollectionDatatypeItem<NetworkDynamicInfo>(networkDynamicInfo.Data, networkDynamicInfo.ItemId, networkDynamicInfo.CollectionTime)).ToList();
            }

            // A specific query keeps only records whose item id equals the requested one.
            List<CollectionDatatypeItem<NetworkDynamicInfo>> collectionDatatypeItems = networkDynamicDatas.Where(networkDynamicInfo => networkDynamicInfo.ItemId == itemId)
                .Select(networkDynamicInfo => new CollectionDatatypeItem<NetworkDynamicInfo>(networkDynamicInfo.Data, networkDynamicInfo.ItemId, networkDynamicInfo.CollectionTime))
                .ToList();

            // An empty match is an error, not an empty result. For example, asking for an id that
            // no current record carries throws ArgumentOutOfRangeException.
            if (!collectionDatatypeItems.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return collectionDatatypeItems;
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<NetworkStaticInfo>> CollectStaticInfo(ItemId itemId, CancellationToken cancellationToken)
        {
            // The static path repeats the dynamic one: null gives an empty list, an all-items
            // query returns every record, and a specific id must match at least one record.
            List<NetworkStaticDataEx> networkStaticDatas = _staticRetriever.GetAllNetworkStaticInfo();

            if (networkStaticDatas == null)
            {
                return new List<CollectionDatatypeItem<NetworkStaticInfo>>();
            }

            if (itemId.IsAll)
            {
                return networkStaticDatas.Select(networkStaticData => new CollectionDatatypeItem<NetworkStaticInfo>(networkStaticData.Data, networkStaticData.ItemId, networkStaticData.CollectionTime)).ToList();
            }

            List<CollectionDatatypeItem<NetworkStaticInfo>> collectionDatatypeItems = networkStaticDatas.Where(networkStaticData => networkStaticData.ItemId == itemId)
                .Select(networkStaticData => new CollectionDatatypeItem<NetworkStaticInfo>(networkStaticData.Data, networkStaticData.ItemId, networkStaticData.CollectionTime))
                .ToList();

            if (!collectionDatatypeItems.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return collectionDatatypeItems;
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<NetworkDataUsageInfo>> CollectNetworkDataUsage(ItemId itemId, CancellationToken cancellationToken)
        {
            // Data usage records have no stable ids to look up, so only all-items queries are
            // accepted.
            if (itemId.IsSpecific)
            {
                throw new UnsupportedItemIdException($"{nameof(CollectNetworkDataUsage)} does not support query by item ID: {itemId}");
            }

            List<NetworkDataUsageInfo> networkDataUsages = _dataUsageRetriever?.GetAllNetworkDataUsage();
            // One timestamp, taken after the retriever returns, is shared by every item from this
            // call.
            DateTimeOffset now = DateTimeOffset.UtcNow;

            if (networkDataUsages == null)
            {
                // Here a null from the retriever, or a retriever not yet built, gives null instead
                // of an empty list.
                return null;
            }

            // Each item id is derived from the adapter name with spaces turned into underscores.
            // For example, an adapter named "Local Area 2" gets "NetworkDataUsage_Local_Area_2".
            return networkDataUsages.Select(networkDataUsage => new CollectionDatatypeItem<NetworkDataUsageInfo>(networkDataUsage, new ItemId($"NetworkDataUsage_{networkDataUsage.AdapterName.Replace(' ', '_')}"), now)).ToList();
        }
    }
}
