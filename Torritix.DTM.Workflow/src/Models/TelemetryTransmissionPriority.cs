namespace Torritix.DTM.Workflow.Models {
    /// <summary>
    /// Values are implicit (0, 1, 2), so Normal is the default and inserting a member renumbers
    /// every member after it.
    /// </summary>
    public enum TelemetryTransmissionPriority {
        Normal,
        High,
        Realtime,

        /// <summary>
        /// Delivery may be dropped; the workflow manager maps it to the low transmission priority.
        /// </summary>
        Optional,

        /// <summary>
        /// The workflow manager's name for <see cref="High"/>.
        /// </summary>
        Required = High,
    }
}
