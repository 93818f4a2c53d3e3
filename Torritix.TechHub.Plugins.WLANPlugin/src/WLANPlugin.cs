/*
 * Exposes two collection methods over wireless adapters, one for static data and one for dynamic
 * data, both served by one retriever built in the constructor. Each call asks the retriever for a
 * fresh list. It then either wraps every entry or keeps only the entry matching the requested id,
 * copying the entry's id and collection time into each result. The dynamic method asks for the
 * extra data. The static method relies on the interface default of false, so DynamicData stays
 * null in those entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Plugins;

[DtpPlugin("{ca8b8fb3-6a8a-4ba9-a90e-473b1903ccbb}", "WLAN Collector Plugin", "Collect the information of WLAN")]
public class WLANPlugin : BaseCollectorPlugin {

    private const string Id = "{ca8b8fb3-6a8a-4ba9-a90e-473b1903ccbb}";
    private const string Name = "WLAN Collector Plugin";
    private const string LogId = "WLAN_COLL";
    private const string Description = "Collect the information of WLAN";
    /// <summary>
    /// One retriever lives as long as the plugin, so its cache of static adapter data persists
    /// between collection calls.
    /// </summary>
    private readonly IWLANRetriever _retriever;
    internal const string ErrorMessage = "Failure during the collection of Wireless Local Area Network information.";

    public WLANPlugin(IAgent agent) : base(LogId) {
        _retriever = new WLANRetriever(_log);
    }

    /// <summary>
    /// Passed unchanged to the retriever, which looks up the power status itself when this is
    /// UnknownPowerStatus.
    /// </summary>
    [SystemGlobal(GlobalProperty.PowerState)] private PowerStatus PowerState { get; set; }

    [CollectionMethod]
    private List<CollectionDatatypeItem<WLANStaticData>> CollectWLANStaticData(ItemId itemId, CancellationToken cancellationToken) {

        List<WLANDataItem> wirelessLanList = _retriever.GetWLANData(PowerState);

        // A null list means no adapter was found or a lookup failed, and it is reported as an
        // empty result rather than an error.
        if (wirelessLanList == null) {
            return [];
        }

        if (itemId.IsAll) {
            return wirelessLanList.Select(wirelessLanData => new CollectionDatatypeItem<WLANStaticData>(wirelessLanData.StaticData, wirelessLanData.ItemId, wirelessLanData.CollectionTime)).ToList();
        }

        // A specific id must equal an item id of the form Wlan_ plus the device instance id; a
        // miss throws instead of returning empty.
        List<CollectionDatatypeItem<WLANStaticData>> wirelessLanItems = wirelessLanList.Where(wirelessLanData => wirelessLanData.ItemId == itemId).Select(wirelessLanData => new CollectionDatatypeItem<WLANStaticData>(wirelessLanData.StaticData, wirelessLanData.ItemId, wirelessLanData.CollectionTime)).ToList();

        if (!wirelessLanItems.Any()) {
            throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
        }

        return wirelessLanItems;
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<WLANDynamicData>> CollectWLANDynamicData(ItemId itemId, CancellationToken cancellationToken) {

        // The retriever drops adapters whose dynamic data cannot be read, so an id that works for
        // static collection can still throw here.
        List<WLANDataItem> wirelessLanList = _retriever.GetWLANData(PowerState, true);

        if (wirelessLanList == null) {
            return [];
        }

        if (itemId.IsAll) {
            return wirelessLanList.Select(wirelessLanData => new CollectionDatatypeItem<WLANDynamicData>(wirelessLanData.DynamicData, wirelessLanData.ItemId, wirelessLanData.CollectionTime)).ToList();
        }

        List<CollectionDatatypeItem<WLANDynamicData>> wirelessLanItems = wirelessLanList.Where(wirelessLanData => wirelessLanData.ItemId == itemId).Select(wirelessLanData => new CollectionDatatypeItem<WLANDynamicData>(wirelessLanData.DynamicData, wirelessLanData.ItemId, wirelessLanData.CollectionTime)).ToList();

        if (!wirelessLanItems.Any()) {
            throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
        }

        return wirelessLanItems;
    }
}
