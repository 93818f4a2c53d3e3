namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// The named option of a workflow lookback span: UpToNow spans from the lookback start to the timestamp.
    /// </summary>
    public enum TelemetryLookbackSpanKind
    {
        UpToNow,
    }
}
