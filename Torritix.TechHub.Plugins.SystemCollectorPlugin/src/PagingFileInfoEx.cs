using Torritix.TechHub.Sdk.Common.Identifiers;
using System;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Describes a paging file item together with its identifier and collection time.
    /// </summary>
    public class PagingFileInfoEx
    {
        /// <summary>
        /// Gets or sets the id of this item. This is provided by the plugin to the SDK and identifies uniquely one item within the plugin.
        /// </summary>
        public ItemId? ItemId { get; set; }

        /// <summary>
        /// Gets or sets the time when the data was collected. 
        /// </summary>
        public DateTimeOffset CollectionTime { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Data"/> of this class.
        /// </summary>
        public Datatypes.PagingFileInfo? Data { get; set; }
    }
}
