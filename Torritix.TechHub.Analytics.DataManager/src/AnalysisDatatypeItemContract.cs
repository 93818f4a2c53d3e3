using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// A stored analysis item with the datatype it was stored under.
/// </summary>
internal sealed class AnalysisDatatypeItemContract(DatatypeId datatypeId, IAnalysisDatatypeItem item)
{
    public DatatypeId DatatypeId { get; } = datatypeId;

    public IAnalysisDatatypeItem Item { get; } = item;

    public ItemId ItemId => Item.ItemId;

    /// <summary>
    /// The contract that the stored item shares with its readers: this one.
    /// </summary>
    public AnalysisDatatypeItemContract SharedItemContract => this;
}
