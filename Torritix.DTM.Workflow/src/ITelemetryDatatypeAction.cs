using Torritix.TechHub.Common;

namespace Torritix.DTM.Workflow {
    public interface ITelemetryDatatypeAction {
        public TelemetryDatatypeActionMode ActionMode { get; }

        TimeRange TimeRange { get; }
    }
    /// <summary>
    /// Uncomputed is the zero value, so every action reports it until its time range has been
    /// computed.
    /// </summary>
    public enum TelemetryDatatypeActionMode {
        Uncomputed = 0,
        Snapshot = 1,
        TimeRange = 2,
        OnDemand = TimeRange,
        Retrieve = 3,
        Enabled = TimeRange, // the workflow manager's name for a collect action that runs over its time range
    }

    public enum TelemetryActionTimeScope {
        Duration, // Default is TelemetryActionTimeScope.Duration since it's the ZERO backing value
        TimeRange,
    }
}
