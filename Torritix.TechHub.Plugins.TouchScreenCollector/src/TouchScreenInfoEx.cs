/*
 * Pairs one touchscreen's data with its item identifier and the moment it was read.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.GalveVex.Plugins
{
    public class TouchScreenInfoEx
    {
        public ItemId ItemId { get; init; }

        public DateTimeOffset CollectionTime { get; init; }

        public TouchScreenInfo Data { get; init; }
    }
}
