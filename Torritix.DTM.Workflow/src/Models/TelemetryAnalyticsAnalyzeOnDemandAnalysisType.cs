/*
 * Names the on-demand analysis types; the last five names alias the first three values, so Span
 * equals Custom (2).
 */
namespace Torritix.DTM.Workflow.Models {
    public enum TelemetryAnalyticsAnalyzeOnDemandAnalysisType {
        MidnightToNow,
        Daily,
        Custom,
        Today = MidnightToNow,
        SpecificDate = Daily,
        LookbackPeriod = Custom,
        Span = Custom,
        AllComplete = Custom,
    }
}
