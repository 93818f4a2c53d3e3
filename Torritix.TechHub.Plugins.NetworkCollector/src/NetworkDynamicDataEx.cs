/*
 * Pairs a collected NetworkDynamicInfo with its item id, collection time, the adapter's MAC
 * address and its adapter name.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

public class NetworkDynamicDataEx
{
    public ItemId ItemId { get; set; }

    public DateTimeOffset CollectionTime { get; set; }

    public NetworkDynamicInfo Data { get; set; }

    public string MacAddress { get; set; }

    public string AdapterName { get; set; }
}
