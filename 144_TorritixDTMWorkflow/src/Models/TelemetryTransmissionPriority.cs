namespace Torritix.DTM.Workflow.Models {
    /// <summary>
    /// Values are implicit (0, 1, 2), so Normal is the default and inserting a member renumbers
    /// every member after it.
    /// </summary>
    public enum TelemetryTransmissionPriority {
        Normal,
        High,
        Realtime,
    }
}
