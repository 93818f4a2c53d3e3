/*
 * Exposes a collection method that asks a port retriever for every port record on the system and
 * converts each record into a collection item of port data, its item id and its collection time.
 * When the request covers all items, every record is returned. Otherwise only records whose item
 * id equals the requested one are returned. The retriever is created once in the constructor, and
 * each collection call enumerates the ports again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Plugin "Port Collector Plugin"
    /// </summary>
    [DtpPlugin("{b8c3b595-1a3d-4d9c-b810-2e8c3787c06e}", //Id
               "Port Collector Plugin", //Name
               "Collect the information of Port")] //Description
    public class PortCollector : BaseCollectorPlugin
    {
        private const string Id = "{b8c3b595-1a3d-4d9c-b810-2e8c3787c06e}";
        private const string Name = "Port Collector Plugin";
        /// <summary>
        /// Passed to the base constructor as the log identifier for this plugin.
        /// </summary>
        private const string LogId = "Port";
        private const string Description = "Collect the information of Port";

        private readonly IPortRetriever _retriever;

        internal const string ErrorMessage = "Failure during the collection of Port information.";

        /// <summary>
        /// Plugin "Port Collector Plugin" constructor
        /// </summary>
        /// <param name="agent">Parent Agent</param>
        public PortCollector(IAgent agent) : base(LogId)
        {
            // The log comes from the base class; base(LogId) runs before this body, so it is
            // already set when handed to the retriever.
            _retriever = new PortRetriever(_log);
        }

        #region Collection Methods

        /// <summary>
        /// returns the information about the selected items
        /// </summary>
        /// <param name="itemId">Identifier of the item, from the schema, to be collected</param>
        /// <param name="cancellationToken">Used to determine if the collection has been cancelled</param>
        /// <returns>List of collection items (item id, timestamp and collected data)</returns>
        [CollectionMethod]
        List<CollectionDatatypeItem<PortData>> CollectPortData(ItemId itemId, CancellationToken cancellationToken)
        {

            var portData = _retriever.GetAllPortData();

            // A null result means no port devices were found, so an empty list is returned even
            // when a specific item was requested.
            if (portData == null)
            {
                return new List<CollectionDatatypeItem<PortData>>();
            }


            if (itemId.IsAll)
            {
                return portData.Select(portData => new CollectionDatatypeItem<PortData>(
                                       portData.Data,
                                       portData.ItemId,
                                       portData.CollectionTime)).ToList();
            }

            // Item ids are built by the retriever as "Port_" plus the device instance id, so a
            // match needs that exact form.
            var selectedPortData = portData.Where(portData => portData.ItemId == itemId)
                                   .Select(portData => new CollectionDatatypeItem<PortData>(
                                                       portData.Data,
                                                       portData.ItemId,
                                                       portData.CollectionTime)).ToList();

            // A specific id that matches no record is an error, unlike the no-devices case above,
            // which yields an empty list.
            if (!selectedPortData.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
            }

            return selectedPortData;
        }
        #endregion
    }

    /// <summary>
    /// Carries a port's data together with the id and timestamp needed to build a collection item;
    /// the init-only properties are set through an object initializer when the record is built.
    /// </summary>
    public class PortDataEx
    {
        public ItemId ItemId { get; init; }
        public DateTimeOffset CollectionTime { get; init; }
        public PortData Data { get; init; }

        public PortDataEx() { }
    }
}
