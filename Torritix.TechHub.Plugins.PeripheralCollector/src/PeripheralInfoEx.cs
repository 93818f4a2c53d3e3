/*
 * Holds one peripheral's data together with its item ID and a collection time.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

public class PeripheralInfoEx
{
    public ItemId ItemId { get; set; }
    public DateTimeOffset CollectionTime { get; set; }
    public PeripheralInfo Data { get; set; }
}
