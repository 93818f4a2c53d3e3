/*
 * Pairs an UpdateInfo with its ItemId and collection time, using init-only properties that cannot
 * change once the object is built.
 */
using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public class UpdateInfoEx
    {
        public ItemId ItemId { get; init; }
        public DateTimeOffset CollectionTime { get; init; }
        public UpdateInfo Info { get; init; }
    }
}
