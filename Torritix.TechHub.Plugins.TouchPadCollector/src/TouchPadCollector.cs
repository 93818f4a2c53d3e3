namespace Torritix.TechHub.Plugins;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// A TouchPad collector plugin class.
/// </summary>
[DtpPlugin("{38f8e092-098f-495f-8ce6-765315b254c1}", "TouchPad Collector Plugin", "Collect touchpad data")]
public class TouchPadCollector: BaseCollectorPlugin
{
    private const string Id = "{38f8e092-098f-495f-8ce6-765315b254c1}";
    private const string Name = "TouchPad Collector Plugin";
    private const string LogId = "TPadCol";
    private const string Description = "Collect touchpad data";

    private readonly ITouchPadRetriever _retriever;

    internal const string ErrorMessage = "Failure during the collection of TouchPad Data.";

    /// <summary>
    /// Initializes a new instance of the <see cref="TouchPadCollector"/> class.
    /// </summary>
    /// <param name="agent">An instance of IAgent.</param>
    public TouchPadCollector(IAgent agent)
        : base(LogId)
    {
        // indirectly test for valid registration parameters
        agent.Assert(nameof(agent));
        _retriever = new TouchPadRetriever(_log);
    }

    /// <summary>
    /// Collects touchpad data.
    /// </summary>
    /// <param name="itemId">Item id <see cref="ItemId"/>.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>TouchPad data items.</returns>
    [CollectionMethod]
    private List<CollectionDatatypeItem<TouchPadInfo>> CollectTouchPadData(ItemId itemId, CancellationToken cancellationToken)
    {
        // A null result means no touchpad was found; an empty list is not expected from the
        // retriever.
        var touchPadInfos = _retriever.GetTouchPadInfo();

        // Returning an empty list here keeps the all-items request and the single-item request
        // from throwing when the machine has no touchpad.
        if (touchPadInfos == null)
        {
            // no TouchPad present
            return [];
        }

        // For the all-items case every touchpad is returned as collected, with its own item id and
        // collection time.
        if (itemId.IsAll)
        {
            return [.. touchPadInfos.Select(touchPad => new CollectionDatatypeItem<TouchPadInfo>(touchPad.Data, touchPad.ItemId, touchPad.CollectionTime))];
        }

        // Item ids are compared with ==, so a match depends on how ItemId defines equality for the
        // same "TouchPad_<instance id>" text.
        var matchingTouchPads = touchPadInfos.Where(touchPad => touchPad.ItemId == itemId);

        var result = matchingTouchPads.Select(touchPad => new CollectionDatatypeItem<TouchPadInfo>(touchPad.Data, touchPad.ItemId, touchPad.CollectionTime)).ToList();

        // A specific id that matches no touchpad is treated as a caller error rather than an empty
        // result.
        if (!result.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
        }

        return result;
    }
}
