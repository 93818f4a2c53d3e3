namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// The named option of a workflow lookback: Midnight looks back to the midnight before the timestamp.
    /// </summary>
    public enum TelemetryLookbackRelativeKind
    {
        Midnight,
    }
}
