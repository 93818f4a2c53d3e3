/*
 * Pairs one network share's details with its item id and UTC collection time.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public class NetworkShareInfoEx
    {
        public ItemId ItemId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public Torritix.TechHub.Datatypes.NetworkShareInfo Data { get; set; }
    }
}
