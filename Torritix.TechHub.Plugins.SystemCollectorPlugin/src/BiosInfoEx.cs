/*
 * Wraps collected BIOS details with an item id and the UTC time of collection.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public class BiosInfoEx
    {
        public ItemId ItemId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public Datatypes.BiosInfo Info { get; set; }
    }
}
