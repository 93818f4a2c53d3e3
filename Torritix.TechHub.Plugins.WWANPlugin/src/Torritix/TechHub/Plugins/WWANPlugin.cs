/*
 * Exposes three collection methods, each backed by one retriever that the constructor builds with
 * the plugin's logger. Each method asks its retriever for every WWAN item it can read and wraps
 * each item's data, item id and collection time in a CollectionDatatypeItem. When the retriever
 * returns null, the method returns an empty list. When the requested id is "all", every item is
 * returned. Otherwise only items with an equal ItemId are kept, and an ArgumentOutOfRangeException
 * is thrown if none match.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// WWAN Collector Plugin class definition.
    /// </summary>  
    [DtpPlugin(Id, Name, Description)]
    public class WWANPlugin : BaseCollectorPlugin
    {
        //
        // Plugin data
        //
        private const string Id = "{3bf67da3-6d70-4cfe-b5f5-5f6f7d30f5fc}";
        private const string Name = "WWAN Collector Plugin";
        /// <summary>
        /// Passed to the base constructor, which supplies the _log that all three retrievers share.
        /// </summary>
        private const string LogId = "WWAN_COLL";
        private const string Description = "Collect the information of WWAN";

        //
        // Members
        //
        private readonly IWWANRetriever _retriever;
        private readonly IWWANStaticDataRetriever _staticDataRetriever;
        private readonly IWWANDynamicDataRetriever _dynamicDataRetriever;

        //
        // Constants
        // 
        internal const string ErrorMessage = "Failure during the collection of Wireless Wide Area Network information.";

        //
        // Constructor
        //
        public WWANPlugin(IAgent agent) : base(LogId)   //NOSONAR
        {
            // NOSONAR: Manager in unit tests.
            _retriever = new WWANRetriever(_log);
            // NOSONAR: Manager in unit tests.
            _staticDataRetriever = new WWANStaticDataRetriever(_log);
            // NOSONAR: Manager in unit tests.
            _dynamicDataRetriever = new WWANDynamicDataRetriever(_log);
        }

        #region TechHub data collectors.

        [CollectionMethod]
        private List<CollectionDatatypeItem<WWANData>> CollectWWANData(ItemId itemId, CancellationToken cancellationToken)
        {
            // The retriever builds a fresh list on every call, so each collection reflects the
            // modems present at that moment.
            var wwanDataItems = _retriever.GetAllWWANData();
            // The retriever returns null when it gets no connection array at all, and that case
            // becomes an empty result here. A connection whose data cannot be read is instead left
            // out of a non-null list.
            if (wwanDataItems == null)
            {
                return [];
            }

            if (itemId.IsAll == true)
            {
                return wwanDataItems.Select(wirelessWANData => new CollectionDatatypeItem<WWANData>(wirelessWANData.Data, wirelessWANData.ItemId, wirelessWANData.CollectionTime)).ToList();
            }

            // Ids are built as "Wwan_" plus a value derived from the model and interface id, so
            // two connections can share an id. The filter keeps every match, not just the first.
            var data = wwanDataItems.Where(wirelessWANData => wirelessWANData.ItemId == itemId).Select(wirelessWANData => new CollectionDatatypeItem<WWANData>(wirelessWANData.Data, wirelessWANData.ItemId, wirelessWANData.CollectionTime)).ToList();
            if (!data.Any())
            {
                // An unknown id is an error, while having no modems at all is not. For example,
                // asking for an id whose connection failed to read lands here.
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }
            return data;
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<WWANStaticData>> CollectWWANStaticData(ItemId itemId, CancellationToken cancellationToken)
        {
            // Follows the same null, all and filter steps as CollectWWANData, applied to static
            // data.
            var wwanStaticDataItems = _staticDataRetriever.GetAllWWANStaticData();
            if (wwanStaticDataItems == null)
            {
                return [];
            }

            if (itemId.IsAll == true)
            {
                return wwanStaticDataItems.Select(wirelessWANStaticInfo => new CollectionDatatypeItem<WWANStaticData>(wirelessWANStaticInfo.Data, wirelessWANStaticInfo.ItemId, wirelessWANStaticInfo.CollectionTime)).ToList();
            }

            var data = wwanStaticDataItems.Where(wirelessWANStaticInfo => wirelessWANStaticInfo.ItemId == itemId).Select(wirelessWANStaticInfo => new CollectionDatatypeItem<WWANStaticData>(wirelessWANStaticInfo.Data, wirelessWANStaticInfo.ItemId, wirelessWANStaticInfo.CollectionTime)).ToList();
            if (!data.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }
            return data;
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<WWANDynamicData>> CollectWWANDynamicData(ItemId itemId, CancellationToken cancellationToken)
        {
            // The dynamic retriever reads ready state, provider name and signal strength
            // separately, so an item can come back with some of those values unset.
            var wwanDynamicDataItems = _dynamicDataRetriever.GetAllWWANDynamicData();
            if (wwanDynamicDataItems == null)
            {
                return [];
            }

            if (itemId.IsAll == true)
            {
                return wwanDynamicDataItems.Select(wirelessWANDynamicInfo => new CollectionDatatypeItem<WWANDynamicData>(wirelessWANDynamicInfo.Data, wirelessWANDynamicInfo.ItemId, wirelessWANDynamicInfo.CollectionTime)).ToList();
            }

            // A dynamic item carries the same id as the matching item from CollectWWANData, so one
            // id can select the same modem in both collections.
            var data = wwanDynamicDataItems.Where(wirelessWANDynamicInfo => wirelessWANDynamicInfo.ItemId == itemId).Select(wirelessWANDynamicInfo => new CollectionDatatypeItem<WWANDynamicData>(wirelessWANDynamicInfo.Data, wirelessWANDynamicInfo.ItemId, wirelessWANDynamicInfo.CollectionTime)).ToList();
            if (!data.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }
            return data;
        }
        #endregion
    }
}
