namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// A retrieval option of an analytics retrieve action, or Workflow for the workflow option.
    /// </summary>
    public enum TelemetryAnalyticsRetrievalOptionInheritableKind
    {
        All,
        LastSample,
        LastSamplePerDay,
        AllDaily,
        LastDailySample,
        LastDailySamplePerDay,
        Workflow,
    }
}
