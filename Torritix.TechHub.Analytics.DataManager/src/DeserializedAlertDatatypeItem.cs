using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Newtonsoft.Json;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// An alert item read back from its JSON; a specific requested item id stands for the stored one.
/// </summary>
internal sealed class DeserializedAlertDatatypeItem : AlertDatatypeItem
{
    public DeserializedAlertDatatypeItem(string json, DatatypeId datatypeId, ItemId itemId)
    {
        var stored = JsonConvert.DeserializeObject<AlertDatatypeItem>(json)
                     ?? throw new JsonSerializationException($"No {datatypeId} alert in the stored JSON");
        DatatypeId = datatypeId;
        ItemId = itemId.IsSpecific ? itemId : stored.ItemId;
        Timestamp = stored.Timestamp;
        SerializedBlob = stored.SerializedBlob;
        PluginId = stored.PluginId;
        PluginVersion = stored.PluginVersion;
        InputQuality = stored.InputQuality;
        AlertScore = stored.AlertScore;
        AlertId = stored.AlertId;
        AlertType = stored.AlertType;
        ComputedAlertType = stored.ComputedAlertType;
        AlertParameterType = stored.AlertParameterType;
        FromTime = stored.FromTime;
        ToTime = stored.ToTime;
        CollectionDetails = stored.CollectionDetails;
        AnalysisDetails = stored.AnalysisDetails;
    }

    /// <summary>
    /// The alert datatype the item was stored under.
    /// </summary>
    public DatatypeId DatatypeId { get; }
}
