namespace Torritix.DTM.Workflow.Models
{
    /// <summary>
    /// An on-demand snapshot kind as the workflow JSON names it; the normalizer maps each to the
    /// <see cref="TelemetryInstrumentationCollectOnDemandSnapshotFlags"/> member of the same name.
    /// </summary>
    public enum TelemetryInstrumentationCollectOnDemandSnapshotKind
    {
        Addressable,
        Public,
    }
}
