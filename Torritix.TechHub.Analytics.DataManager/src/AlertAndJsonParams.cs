namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// A stored alert: its row id, the alert item as JSON and the alert parameters as stored.
/// </summary>
internal sealed record AlertAndJsonParams(long Id, string Json, string? AlertParameters);
