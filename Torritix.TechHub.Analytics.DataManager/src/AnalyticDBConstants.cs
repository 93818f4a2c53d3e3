namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// The column names of the analytics data manager's tables that its cleanup reads and deletes by.
/// </summary>
internal static class AnalyticDBConstants
{
    public const string Id_Column = "Id";
    public const string Timestamp_Column = "Timestamp";
    public const string AlertId_Column = "AlertId";
    public const string AnalysisId_Column = "AnalysisId";
    public const string AlertRequestingAppIdsTable_AlertResultsRowId_Column = "AlertResultsRowId";
    public const string AnalysisRequestingAppIdsTable_AnalysisResultsRowId_Column = "AnalysisResultsRowId";
}
