namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// The named option of an action date: Workflow takes the workflow date.
    /// </summary>
    public enum TelemetryDateInheritableKind
    {
        Workflow,
    }
}
