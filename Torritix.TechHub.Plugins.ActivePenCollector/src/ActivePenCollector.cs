/*
 * Supplies active pen records to the collector framework. The collection method asks the retriever
 * built in the constructor for pen records and wraps each one in a collection item with its id and
 * collection time. A request for all items returns every record, while a specific id returns only
 * the matching records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin("{c05593d8-9750-43f4-9bbf-6ecd83458a85}", "Active Pen Collector Plugin", "collect active pen data")]
    public class ActivePenCollector : BaseCollectorPlugin
    {
        /// <summary>
        /// The plug-in ID.
        /// </summary>
        private const string Id = "{c05593d8-9750-43f4-9bbf-6ecd83458a85}";
        /// <summary>
        /// The plug-in name.
        /// </summary>
        private const string Name = "Active Pen Collector Plugin";
        /// <summary>
        /// The plug-in log id.
        /// </summary>
        private const string LogId = "APenCol";
        /// <summary>
        /// The plug-in description.
        /// </summary>
        private const string Description = "collect active pen data";

        /// <summary>
        /// The retriever to get active pen information
        /// </summary>
        private readonly IActivePenRetriever _retriever;

        internal const string ErrorMessage = "Failure during the collection of ActivePen Data.";

        public ActivePenCollector(IAgent agent) : base("APenCol")
        {
            // The base constructor runs before this body, so the log it sets up is available to
            // the retriever.
            _retriever = new ActivePenRetriever(_log);
        }
        [CollectionMethod]
        private List<CollectionDatatypeItem<ActivePenInfo>> CollectActivePenData(ItemId itemId, CancellationToken cancellationToken)
        {
            ArgumentNullException.ThrowIfNull(itemId);
            var data = _retriever.GetActivePenInfo();
            // A null result gives an empty list even when a specific id was requested, so having
            // no pens never raises an error.
            if (data == null)
            {
                return new List<CollectionDatatypeItem<ActivePenInfo>>();
            }

            if (itemId.IsAll)
            {
                return data.Select(activePen => new CollectionDatatypeItem<ActivePenInfo>(activePen.Data, activePen.ItemId, activePen.CollectionTime)).ToList();
            }
            // The retriever builds ids as "Stylus_" plus the device instance id, and a request
            // matches only a record with an equal ItemId.
            var dataItem = data.Where(activePen => activePen.ItemId == itemId).Select(activePen => new CollectionDatatypeItem<ActivePenInfo>(activePen.Data, activePen.ItemId, activePen.CollectionTime)).ToList();

            // This is reached only when pens exist but none matches, for example an id for a pen
            // that is no longer present while another pen is connected.
            if (!dataItem.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }
          
            return dataItem;
        }
    }
}
