/*
 * Event arguments carrying a non-empty batch of datatype items for one datatype and item id;
 * construction fails with ArgumentException when the data is null or empty.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common;

public sealed class DatatypeStreamingArg : EventArgs
{
    public DatatypeId DatatypeId { get; init; }

    public ItemId ItemId { get; init; }

    public IEnumerable<IDatatypeItem> Data { get; init; }

    [JsonConstructor]
    public DatatypeStreamingArg(DatatypeId datatypeId, ItemId itemId, IEnumerable<IDatatypeItem> data) : this(datatypeId, itemId, data, null)
    {
    }

    public DatatypeStreamingArg(DatatypeId datatypeId, ItemId itemId, IEnumerable<IDatatypeItem> data, IDtpLog? log)
    {
        if (log is not null)
        {
            // The DebugEx instance is created only with the given log and its reference is
            // discarded.
            _ = new DebugEx(log);
        }

        DatatypeId = datatypeId;
        ItemId = itemId;

        const string message = "Attempting to propagate an event with no data is not allowed";
        // Any() starts enumerating the sequence, so a lazy sequence is begun once here before it
        // is stored.
        if (data is null || !data.Any())
        {
            throw new ArgumentException(message);
        }

        Data = data;
    }
}
