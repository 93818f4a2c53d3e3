namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// The named option of an action duration: Workflow takes the workflow duration.
    /// </summary>
    public enum TelemetryDurationInheritableKind
    {
        Workflow,
    }
}
