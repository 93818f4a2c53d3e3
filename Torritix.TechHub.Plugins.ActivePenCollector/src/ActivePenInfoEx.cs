using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
namespace Torritix.TechHub.Plugins
{
    public class ActivePenInfoEx
    {
        /// <summary>
        /// The id of the pen.
        /// </summary>
        public ItemId ItemId { get; init; }
        /// <summary>
        /// The collection time.
        /// </summary>
        public DateTimeOffset CollectionTime { get; init; }
        /// <summary>
        /// The data collected.
        /// </summary>
        public ActivePenInfo Data { get; init; }
    }
}
