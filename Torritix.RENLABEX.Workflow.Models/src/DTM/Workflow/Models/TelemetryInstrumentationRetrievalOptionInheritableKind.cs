namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// A retrieval option of an instrumentation retrieve action, or Workflow for the workflow option.
    /// </summary>
    public enum TelemetryInstrumentationRetrievalOptionInheritableKind
    {
        All,
        LastSample,
        LastSamplePerDay,
        Workflow,
    }
}
