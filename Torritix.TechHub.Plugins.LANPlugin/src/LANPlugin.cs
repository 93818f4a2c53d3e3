/*
 * Exposes local Ethernet adapter data to the collector framework through two collection methods,
 * one for static data and one for dynamic data. Each call asks the single retriever for the full
 * adapter list, passing the current PowerState. It then returns either every entry or only the
 * entry whose ItemId matches the request. Both methods share one retriever, so static data cached
 * during one kind of collection is reused by the other.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

namespace Torritix.TechHub.Plugins
{
	/// <summary>
	/// LAN collector plugin
	/// </summary>
	[DtpPlugin(Id, Name, Description)]
	public class LANPlugin : BaseCollectorPlugin
    {
        // Plugin parameters
        private const string Id = "{101a51fa-9423-403e-aa09-c35030ed10ac}";
        private const string Name = "LAN Collector Plugin";
        private const string LogId = "LAN_COLL";
        private const string Description = "Collect the information of Local Area Network(LAN) ";
        /// <summary>
        /// Created once per plugin instance, so the retriever's static-data cache lasts as long as
        /// the plugin.
        /// </summary>
        private readonly ILANRetriever _retriever;
        internal const string ErrorMessage = "Failure collecting Local Area Network information.";

        /// <summary>
        /// Uses this plugin created using the agent.
        /// </summary>
        /// <param name="agent"></param>
        public LANPlugin(IAgent agent) : base(LogId)
        {
            // The retriever gets its own log created under the same LogId as the plugin.
            _retriever = new LANRetriever(DtpLog.Create(LogId));
        }

        /// <summary>
        /// Gets the plugin GlobalProperty represented by the tagged method.
        /// </summary>
        [SystemGlobal(GlobalProperty.PowerState)]
        private PowerStatus PowerState { get; set; }

        /// <summary>
        /// Gets the plugin static data represented by the tagged method.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<LANStaticData>> CollectLANStaticData(ItemId itemId, CancellationToken cancellationToken)
        {
            // Dynamic data is not requested here, so each item's DynamicData is null and only
            // StaticData is copied out.
            List<LANDataItem> allLanData = _retriever.GetLANData(PowerState);

            // Null means the retriever found no interfaces or no adapters, and an empty list is
            // returned for both the all case and a specific id.
            if (allLanData == null)
            {
                return new List<CollectionDatatypeItem<LANStaticData>>();
            }

            // When all items are requested, an empty adapter list simply yields an empty result
            // with no error.
            if (itemId.IsAll)
            {
                return allLanData
                    .Select(lanData => new CollectionDatatypeItem<LANStaticData>(
                        lanData.StaticData,
                        lanData.ItemId,
                        lanData.CollectionTime))
                    .ToList();
            }
            else
            {
                // Item ids have the form "Lan_" plus the adapter's PnP device id, as built by the
                // retriever.
                var result = allLanData
                    .Where(lanData => lanData.ItemId == itemId)
                    .Select(lanData =>
                    new CollectionDatatypeItem<LANStaticData>(lanData.StaticData, lanData.ItemId, lanData.CollectionTime))
                    .ToList();

                // A specific id with no match throws, unlike the null-list case above, which
                // returns empty.
                if (!result.Any())
                {
                    throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the plugin dynamic data represented by the tagged method.
        /// </summary>
        [CollectionMethod]
        private List<CollectionDatatypeItem<LANDynamicData>> CollectLanDynamicData(ItemId itemId, CancellationToken cancellationToken)
        {
            // Passing true fills DynamicData, but the retriever drops adapters whose dynamic read
            // fails, so this list can be shorter than the static one.
            List<LANDataItem> allLanData = _retriever.GetLANData(PowerState, true);

            if (allLanData == null)
            {
                return new List<CollectionDatatypeItem<LANDynamicData>>();
            }

            if (itemId.IsAll)
            {
                return allLanData
                    .Select(lanData => new CollectionDatatypeItem<LANDynamicData>(
                        lanData.DynamicData,
                        lanData.ItemId,
                        lanData.CollectionTime))
                    .ToList();
            }
            else
            {
                var result = allLanData
                    .Where(lanData => lanData.ItemId == itemId)
                    .Select(lanData =>
                    new CollectionDatatypeItem<LANDynamicData>(lanData.DynamicData, lanData.ItemId, lanData.CollectionTime))
                    .ToList();

                // The same not-found rule as the static collection applies here.
                if (!result.Any())
                {
                    throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
                }

                return result;
            }
        }
    }
}
