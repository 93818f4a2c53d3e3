namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// The named option of an action lookback start: Workflow takes the workflow lookback start.
    /// </summary>
    public enum TelemetryLookbackFromInheritableKind
    {
        Workflow,
    }
}
