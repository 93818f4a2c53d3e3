namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// The named options of an action lookback: the workflow lookback, or the midnight before the timestamp.
    /// </summary>
    public enum TelemetryLookbackRelativeInheritableKind
    {
        Workflow,
        Midnight,
    }
}
