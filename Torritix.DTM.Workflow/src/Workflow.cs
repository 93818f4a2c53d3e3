using Torritix.TechHub.Exceptions;
using WorkflowConfigurationException = Torritix.RENLABEX.Workflow.WorkflowConfigurationException;
using System.Collections.Concurrent;
using System.Reflection;

namespace Torritix.DTM.Workflow {
    /// <summary>
    /// Holds the telemetry configuration and computes every action's time range exactly once,
    /// against the fixed Timestamp.
    /// </summary>
    public class Workflow {
        public Telemetry Telemetry { get; init; } = new();
        private readonly object _lock = new();
        /// <summary>
        /// Set only after both instrumentation and analytics ranges are computed. If a computation
        /// throws, it stays false and a later call tries again.
        /// </summary>
        private bool _timeRangesComputed = false;


        public DateTimeOffset Timestamp { get; init; }

        /// <summary>
        /// Computes the time ranges for all datatype actions in the workflow.
        /// </summary>
        /// <remarks>This method should be called only once per workflow instance to ensure time ranges are
        /// computed consistently. Calling it multiple times may have unintended side effects and is not supported.</remarks>
        /// <exception cref="WorkflowConfigurationException">Thrown if time ranges have already been computed for this workflow instance.</exception>
        public virtual void ComputeTimeRanges() {
            // The check outside the lock skips locking once the work is done. The check inside
            // catches a thread that finished while this one waited. Both misses fall through to
            // the throw.
            if (!_timeRangesComputed) {
                // Ensure thread-safety when computing time ranges
                lock (_lock) {
                    if (!_timeRangesComputed) {
                        // Instrumentation ranges are computed before analytics ones, and all of
                        // them use the same Timestamp.
                        ComputeTimeRanges(Telemetry.Instrumentation, Timestamp);
                        ComputeTimeRanges(Telemetry.Analytics, Timestamp);
                        _timeRangesComputed = true;
                        return;
                    }
                }
            }
            throw new WorkflowConfigurationException("Time ranges have already been computed. The computation should only be performed once per workflow instance.");
        }

        /// <summary>
        /// Computes the time ranges for instrumentation telemetry datatypes.
        /// </summary>
        /// <param name="timestamp">The reference timestamp used for time range calculations.</param>
        private void ComputeTimeRanges(TelemetryInstrumentation telemetryInstrumentation, DateTimeOffset timestamp) {
            foreach (var datatypeActions in telemetryInstrumentation.Datatypes.Values) {
                ComputeTimeRanges(datatypeActions, timestamp);
            }
        }

        /// <summary>
        /// Computes the time ranges for instrumentation datatype actions.
        /// </summary>
        /// <param name="timestamp">The reference timestamp used for time range calculations.</param>
        private void ComputeTimeRanges(TelemetryInstrumentationDatatypeActions datatypeActions, DateTimeOffset timestamp) {
            // A null entry or an unset action is skipped. The parent passed is this workflow's
            // Telemetry.Instrumentation.
            TryInvoke(datatypeActions?.Collect, Telemetry.Instrumentation, timestamp);
            TryInvoke(datatypeActions?.Retrieve, Telemetry.Instrumentation, timestamp);
        }

        /// <summary>
        /// Computes the time ranges for analytics telemetry datatypes.
        /// </summary>
        /// <param name="timestamp">The reference timestamp used for time range calculations.</param>
        private void ComputeTimeRanges(TelemetryAnalytics telemetryAnalytics, DateTimeOffset timestamp) {
            foreach (var datatypeActions in telemetryAnalytics.Datatypes.Values) {
                ComputeTimeRanges(datatypeActions, timestamp);
            }
        }

        /// <summary>
        /// Computes the time ranges for analytics datatype actions.
        /// </summary>
        /// <param name="timestamp">The reference timestamp used for time range calculations.</param>
        private void ComputeTimeRanges(TelemetryAnalyticsDatatypeActions datatypeActions, DateTimeOffset timestamp) {
            // Actions are computed in the order Analyze, Compute, Monitor, Retrieve, each against
            // Telemetry.Analytics.
            TryInvoke(datatypeActions?.Analyze, Telemetry.Analytics, timestamp);
            TryInvoke(datatypeActions?.Compute, Telemetry.Analytics, timestamp);
            TryInvoke(datatypeActions?.Monitor, Telemetry.Analytics, timestamp);
            TryInvoke(datatypeActions?.Retrieve, Telemetry.Analytics, timestamp);
        }

        /// <summary>
        /// Invokes the private ComputeTimeRange method on the specified telemetry action, if it exists.
        /// </summary>
        /// <param name="timestamp">The reference timestamp used for time range calculations.</param>
        private static void TryInvoke<TDatatypeActionType, TParentType>(TelemetryDatatypeAction<TDatatypeActionType, TParentType>? action, TParentType parent, DateTimeOffset timestamp)
            where TDatatypeActionType : TelemetryDatatypeAction<TDatatypeActionType, TParentType> {

            if (action is null) {
                return;
            }

            // A null parent throws only when there is an action to compute.
            ArgumentNullException.ThrowIfNull(parent);

            // The cache is keyed by runtime type, so each concrete action class is resolved once.
            // Under contention GetOrAdd may run the lookup twice but keeps a single result.
            var type = action.GetType();
            // Get the method once and cache it per type
            var method = _computeMethodCache.GetOrAdd(type, static t => {
                // With NonPublic, GetMethod finds a private method only when it is declared on the
                // runtime type itself. Overloads sharing this name make it throw
                // AmbiguousMatchException.
                const string name = "ComputeTimeRange";
                return t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                    ?? throw new InvalidOperationException($"Method '{name}' not found on type '{t.FullName}'.");
            });

            // The method must take the parent and the timestamp in that order. Anything it throws
            // arrives wrapped in TargetInvocationException.
            _ = method.Invoke(action, [parent, timestamp]);
        }

        // Cache for MethodInfo lookups to avoid repeated Type.GetMethod calls
        private static readonly ConcurrentDictionary<Type, MethodInfo> _computeMethodCache = new ConcurrentDictionary<Type, MethodInfo>();

    }
}
