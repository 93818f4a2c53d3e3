/*
 * Pairs a collected NetworkStaticInfo with its item id and the time it was collected.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

public class NetworkStaticDataEx
{
    public ItemId ItemId { get; set; }

    public DateTimeOffset CollectionTime { get; set; }

    public NetworkStaticInfo Data { get; set; }
}
