using System;
using MbnApi;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// An extension for WWANStaticData
    /// </summary>
    public class WWANStaticDataEx
    {
        /// <summary>
        /// Gets or sets the ItemId
        /// </summary>
        public ItemId ItemId { get; set; }

        /// <summary>
        /// Gets or sets the CollectionTime
        /// </summary>
        public DateTimeOffset CollectionTime { get; set; }

        /// <summary>
        /// Gets or sets the WWAN static data
        /// </summary>
        public WWANStaticData Data { get; set; }
    }
}
