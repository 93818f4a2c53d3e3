using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Represents the data of a Smart Card reader.
    /// </summary>
    public class SmartCardReaderDataEx
    {
        /// <summary>
        /// Gets the item ID of the SmartCardReaderDataEx.
        /// </summary>
        public ItemId ItemId { get; init; }

        /// <summary>
        /// Gets the collection time of the SmartCardReaderDataEx.
        /// </summary>
        public DateTimeOffset CollectionTime { get; init; }

        /// <summary>
        /// Gets the SmartCardReaderData object, which represents the data of a Smart Card reader.
        /// </summary>
        public SmartCardReaderData Data { get; init; }
    }
}
