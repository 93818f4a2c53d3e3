namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// The named options of an action lookback span: the workflow span, or up to the timestamp.
    /// </summary>
    public enum TelemetryLookbackSpanInheritableKind
    {
        Workflow,
        UpToNow,
    }
}
