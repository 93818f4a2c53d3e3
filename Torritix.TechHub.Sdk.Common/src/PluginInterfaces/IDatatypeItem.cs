using System;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces
{
    /// <summary>
    ///     Provides core level abstraction for the data sent and received by the core.
    /// </summary>
    public interface IDatatypeItem
    {
        /// <summary>
        ///     Unique identifier for a data item.
        /// </summary>
        ItemId ItemId { get; }

        /// <summary>
        ///     Timestamp to be attached to the data item.
        /// </summary>
        DateTimeOffset Timestamp { get; }

        /// <summary>
        ///     The data being sent by the plugin in serialized format.
        /// </summary>
        byte[] SerializedBlob { get; }

        /// <summary>
        /// Unlike the members above, these are settable, so the item can be stamped with its
        /// producing plugin after construction.
        /// </summary>
        Guid PluginId { get; set; }
        Version PluginVersion { get; set; }
        bool AnonymizedData { get; set; }
    }
}
