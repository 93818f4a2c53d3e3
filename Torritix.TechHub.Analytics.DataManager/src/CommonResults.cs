using Torritix.TechHub.Common.PluginInterfaces.Analytics;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// The columns that the results tables share and the link columns of their reference tables.
/// </summary>
internal static class CommonResults
{
    /// <summary>
    /// Marks the rows of the latest save of an item.
    /// </summary>
    public const string CurrentFieldName = "Current";

    public const string TableName = nameof(TableName);

    public const string ResultsRowId = nameof(ResultsRowId);

    /// <summary>
    /// An item is saved as the current data of its datatype and item.
    /// </summary>
    public static bool SetCurrent(IAnalysisDatatypeItem item) => item is not null;
}
