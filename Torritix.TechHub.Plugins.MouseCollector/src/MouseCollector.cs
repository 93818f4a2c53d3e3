/*
 * Collects mouse device data through a MouseRetriever and returns it as collection items, either
 * every item or only those matching the requested item id. The constructor builds the retriever
 * with the base class's log. CollectMouseData queries the retriever again on each call, so every
 * result carries the collection time of that call.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

[DtpPlugin(Id, Name, Description)]
public class MouseCollector : BaseCollectorPlugin
{
    private const string Id       = "{42c9bd7e-50f0-40ac-ba98-35285fe48456}";
    private const string Name     = "Mouse Collector Plugin";
    private const string LogId    = "MouseCol";
    private const string Description = "Collect mouse data";

    private readonly IMouseRetriever _retriever;
    /// <summary>
    /// Shared with MouseRetriever, which logs it whenever a device cannot be turned into mouse
    /// data.
    /// </summary>
    internal const string ErrorMessage = "Failure during the collection of Mouse information.";

    public MouseCollector(IAgent agent) : base(LogId)
    {
        _retriever = new MouseRetriever(_log);
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<MouseData>> CollectMouseData(ItemId itemId, CancellationToken cancellationToken)
    {
        // create a item for each mouse data to return to the plugin
        List<MouseDataEx> allMouseData = _retriever.GetAllMouseData();

        // The retriever returns null when no mouse device is enumerated, so this case gives an
        // empty list even for a specific itemId.
        if (allMouseData == null)
        {
            return new List<CollectionDatatypeItem<MouseData>>();
        }

        // if itemId is All, return all data
        if (itemId.IsAll)
        {
            // Each item keeps its device's own ItemId, which is "Mouse_" followed by the device
            // id.
            return allMouseData.Select(mouseData => 
                new CollectionDatatypeItem<MouseData>(mouseData.Data, mouseData.ItemId, 
                    mouseData.CollectionTime)).ToList();
        }
        
        // return the mouse data has the same ItemId as itemId
        List<CollectionDatatypeItem<MouseData>> requestedMouseData = allMouseData
            .Where(mouseData => mouseData.ItemId == itemId)
            .Select(mouseData => 
                new CollectionDatatypeItem<MouseData>(mouseData.Data, mouseData.ItemId, 
                    mouseData.CollectionTime))
            .ToList();

        // The itemId may not exist. Throw an exception.
        if (!requestedMouseData.Any())
        {
            // Reached only when devices were found but none has this id, since a system with no
            // mouse returns an empty list above.
            throw new ArgumentOutOfRangeException(nameof(itemId), $"This itemId {itemId} does not exist");
        }
        return requestedMouseData;
    }
}
