/*
 * Plugin entry point for three power analyses. Each one validates its dependency record, traces
 * the window, and returns a list with at most one result item. The battery and lid analyses
 * flatten their sample streams into timestamped StateTimeEstimationHelper events: two-state
 * samples, transitions, startup/closedown and service heartbeats.
 * StateTimeEstimationHelper.Estimate turns these events into sessions. The suspend analysis is
 * handed to SuspendAndShutdownEstimator instead. Validation failures are thrown to the caller. An
 * exception during the analysis itself is logged and yields an empty list.
 */
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins
{
    [DtpPlugin(
        Id,
        Name,
        Description
        )]
    public partial class PowerManagementAnalyzer : BaseAnalyzerPlugin
    {
        /// <summary>
        /// Creates the power management analyzer.
        /// </summary>
        /// <param name="agent">
        /// Runtime agent; not used by this analyzer.
        /// </param>
        public PowerManagementAnalyzer(IAgent agent)
            : base(LogId)
        {
        }

        /// <summary>
        /// Analyzes battery session data.
        /// </summary>
        /// <param name="itemId">The item id for the analysis data</param>
        /// <param name="fromTime">The start time for the analysis range</param>
        /// <param name="toTime">The end time for the analysis range</param>
        /// <param name="dependencies">The analysis dependencies containing OS boot, OS restart/shutdown, service status, power source and power event data</param>
        /// <param name="ct">A cancellation token</param>
        /// <returns>Analysis results containing converted and enhanced battery session data</returns>
        /// <exception cref="InsufficientAnalyticsDependenciesException">Thrown when no service status data is available</exception>
        /// <exception cref="ArgumentNullException">Thrown when required dependencies are null</exception>
        [AnalysisMethod]
        private List<AnalysisDatatypeItem<BatterySessionAnalysis>> RunBatterySessionAnalysis(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, BatterySessionAnalyzerDependencies dependencies, CancellationToken ct)
        {
            // Every stream must be present, because ConvertSamples enumerates each one without
            // null checks. One null stream fails the whole run.
            if (dependencies is null ||
                dependencies.OsBootInfo is null ||
                dependencies.OsRestartShutdownInfo is null ||
                dependencies.ServiceStatus is null ||
                dependencies.PowerSource is null ||
                dependencies.PowerEvent is null)
            {
                throw new ArgumentNullException(nameof(dependencies) + " or its fields");
            }

            // An empty ServiceStatus stream is rejected as insufficient. Empty power streams are
            // accepted and only reduce the result to HoursOn.
            if (!dependencies.ServiceStatus.Any())
            {
                throw new InsufficientAnalyticsDependenciesException("Not enough ServiceStatus");
            }

            _log.Trace($"{nameof(RunBatterySessionAnalysis)}: Analyze Battery Session fromTime = {fromTime}, toTime = {toTime}");
            
            List<AnalysisDatatypeItem<BatterySessionAnalysis>> results = [];

            try
            {
                // This check looks at the unfiltered streams, so a power sample outside [fromTime,
                // toTime] still counts as present. The flag decides whether Analyze fills only
                // HoursOn or all the battery fields.
                bool isAnyPowerSamples = dependencies.PowerSource.Any() || dependencies.PowerEvent.Any();
                BatterySessionAnalysis batterySessionAnalysis = Analyze(dependencies, fromTime, toTime, isAnyPowerSamples);

                // The item is keyed by the result type's name, not by the itemId argument, and is
                // stamped with the current UTC time.
                results.Add(new AnalysisDatatypeItem<BatterySessionAnalysis>(batterySessionAnalysis, new ItemId(typeof(BatterySessionAnalysis).Name), DateTimeOffset.UtcNow));
            }
            catch (Exception ex)
            {
                // The exception is logged rather than rethrown, so results stays empty and the
                // caller receives an empty list.
                _log.Error(BatterySessionAnalysisErrorMsg).Debug(ex);
            }

            return results;
        }

        /// <summary>
        /// Flattens the battery dependencies into one event list. AC is State1 and battery is
        /// State2. Every source is filtered inclusively to [fromTime, toTime]. The list is not
        /// sorted here: events stay grouped by source in the order they are added.
        /// </summary>
        private IEnumerable<(DateTimeOffset Timestamp, StateTimeEstimationHelper.Event Event, TimeSpan? Interval)> ConvertSamples(
            BatterySessionAnalyzerDependencies dependencies, DateTimeOffset fromTime, DateTimeOffset toTime)
        {
            // PowerSource uses the sample's own collection Timestamp. Only AdapterConnected and
            // OnBattery are kept; every other status is dropped.
            List<(DateTimeOffset Timestamp, StateTimeEstimationHelper.Event Event, TimeSpan? Interval)> filteredSamples =
                [
                    .. dependencies.PowerSource
                        .Select(x => (x.Timestamp, x.Data.State))
                        .Where(x => x.Timestamp >= fromTime && x.Timestamp <= toTime
                            && x.State is PowerStatus.AdapterConnected or PowerStatus.OnBattery)
                        .Select(x =>
                            (x.Timestamp, x.State == PowerStatus.AdapterConnected ? StateTimeEstimationHelper.Event.State1 : StateTimeEstimationHelper.Event.State2, default(TimeSpan?)))
                ];

            // PowerEvent uses the event's nullable Data.Timestamp. A null time makes the lifted
            // comparisons false, so the Where drops it before .Value is read. AdapterConnected
            // maps to State2ToState1 (battery to AC), and OnBattery maps to State1ToState2.
            filteredSamples.AddRange(dependencies.PowerEvent
                        .Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.StateChange))
                        .Where(x =>
                            x.Item1 >= fromTime && x.Item1 <= toTime
                            && x.StateChange is PowerStatus.AdapterConnected or PowerStatus.OnBattery)
                        .Select(x =>
                            (x.Item1!.Value, x.StateChange == PowerStatus.AdapterConnected ? StateTimeEstimationHelper.Event.State2ToState1 : StateTimeEstimationHelper.Event.State1ToState2, default(TimeSpan?))));

            // Each boot time in range becomes a StartUp event. A null LastStartTime is dropped by
            // the lifted comparison.
            filteredSamples.AddRange(dependencies.OsBootInfo
                        .Select(x => x.Data.LastStartTime?.ToDateTimeOffset())
                        .Where(t => t >= fromTime && t <= toTime)
                        .Select(t => (t!.Value, StateTimeEstimationHelper.Event.StartUp, default(TimeSpan?))));

            // Shutdown times become CloseDown events. Restart times are not turned into events.
            filteredSamples.AddRange(dependencies.OsRestartShutdownInfo
                        .Select(x => x.Data.LastShutdownTime?.ToDateTimeOffset())
                        .Where(t => t >= fromTime && t <= toTime)
                        .Select(t => (t!.Value, StateTimeEstimationHelper.Event.CloseDown, default(TimeSpan?))));

            // ServiceRunning heartbeats become LandMark events. These are the only events that
            // carry the sample's own Interval; every other event gets null.
            filteredSamples.AddRange(dependencies.ServiceStatus
                        .Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.Status, x.Interval))
                        .Where(x => x.Item1 >= fromTime && x.Item1 <= toTime && x.Status == ServiceStatus.Types.StatusType.ServiceRunning)
                        .Select(x => (x.Item1!.Value, StateTimeEstimationHelper.Event.LandMark, x.Interval)));

            // ServiceStarted and ServiceStopped map to the same StartUp and CloseDown events as
            // boot and shutdown times. Any other service status is dropped.
            filteredSamples.AddRange(dependencies.ServiceStatus
                        .Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.Status))
                        .Where(x => x.Item1 >= fromTime && x.Item1 <= toTime && x.Status is ServiceStatus.Types.StatusType.ServiceStarted or ServiceStatus.Types.StatusType.ServiceStopped)
                        .Select(x => (x.Item1!.Value, x.Status == ServiceStatus.Types.StatusType.ServiceStarted ? StateTimeEstimationHelper.Event.StartUp : StateTimeEstimationHelper.Event.CloseDown, default(TimeSpan?))));

            // Because the events are grouped by source, their order here does not follow time.
            return filteredSamples;
        }

        /// <summary>
        /// Analyzes lid state change data.
        /// </summary>
        /// <param name="itemId">The item id for the analysis data</param>
        /// <param name="fromTime">The start time for the analysis range</param>
        /// <param name="toTime">The end time for the analysis range</param>
        /// <param name="dependencies">The analysis dependencies containing lid data</param>
        /// <param name="ct">A cancellation token</param>
        /// <returns>Analysis results containing converted and enhanced lid data</returns>
        /// <exception cref="InsufficientAnalyticsDependenciesException">Thrown when no lid state data is available</exception>
        /// <exception cref="ArgumentNullException">Thrown when required dependencies are null</exception>
        [AnalysisMethod]
        private List<AnalysisDatatypeItem<LidStateAnalysis>> RunLidStateAnalysis(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, LidStateAnalyzerDependencies dependencies, CancellationToken ct)
        {
            // All five streams must be present. ServiceStatus may be empty, unlike in the battery
            // analysis.
            if (dependencies is null ||
                dependencies.LidEvent == null ||
                dependencies.LidState == null ||
                dependencies.ServiceStatus == null ||
                dependencies.OsBootInfo is null ||
                dependencies.OsRestartShutdownInfo is null)
            {
                throw new ArgumentNullException(nameof(dependencies) + " or its fields");
            }

            // The run is rejected only when both lid streams are empty. Either one alone is enough
            // to proceed.
            if (!dependencies.LidState.Any() && !dependencies.LidEvent.Any())
            {
                throw new InsufficientAnalyticsDependenciesException("Not enough LidState or LidStateChangeEvent");
            }

            _log.Trace($"{nameof(RunLidStateAnalysis)}: Analyze lid fromTime = {fromTime}, toTime = {toTime}");

            List<AnalysisDatatypeItem<LidStateAnalysis>> results = [];

            try
            {
                var samples = ConvertSamples(dependencies, fromTime, toTime);
                // This uses the same telemetry interval as the battery analysis: ServiceStatus's
                // default collection interval.
                var telemetryInterval = new ServiceStatus().Metadata.DefaultCollectionInterval;
                (StateTimeEstimationHelper.StateContext openContext, StateTimeEstimationHelper.StateContext closeContext, StateTimeEstimationHelper.StateContext? teleContext) =
                    StateTimeEstimationHelper.Estimate(fromTime, toTime, samples, telemetryInterval, x => _log.Trace(x));

                // Transitions are counted in both directions. Open and closed hours leave out
                // heartbeat-only time, unlike battery HoursOn, which adds the third context's
                // sessions.
                var analysis = new LidStateAnalysis()
                {
                    LidTransitions = openContext.TransitionCount + closeContext.TransitionCount,
                    LidHoursOpen = (float)openContext.Sessions.Sum(s => s.EstimatedLength.TotalHours),
                    LidHoursClosed = (float)closeContext.Sessions.Sum(s => s.EstimatedLength.TotalHours),
                };
                results.Add(new AnalysisDatatypeItem<LidStateAnalysis>(analysis, new ItemId(typeof(LidStateAnalysis).Name), DateTimeOffset.UtcNow));
            }
            catch (Exception ex)
            {
                // As in the battery analysis, the error is logged and an empty list is returned.
                _log.Error(LidStateAnalysisErrorMsg).Debug(ex);
            }

            return results;
        }

        /// <summary>
        /// Builds the lid event list the same way as the battery version. Opened is State1, Closed
        /// is State2, ChangeToOpen maps to State2ToState1 and ChangeToClose maps to State1ToState2.
        /// </summary>
        private IEnumerable<(DateTimeOffset Timestamp, StateTimeEstimationHelper.Event Event, TimeSpan? Interval)> ConvertSamples(
            LidStateAnalyzerDependencies _dependencies, DateTimeOffset fromTime, DateTimeOffset toTime)
        {
            List<(DateTimeOffset Timestamp, StateTimeEstimationHelper.Event Event, TimeSpan? Interval)> filteredSamples =
                [
                    .. _dependencies.LidState
                        .Select(x => (x.Timestamp, x.Data.State))
                        .Where(x => x.Timestamp >= fromTime && x.Timestamp <= toTime && x.State is LidState.Types.StateType.Opened or LidState.Types.StateType.Closed)
                        .Select(x => (x.Timestamp, x.State == LidState.Types.StateType.Opened ? StateTimeEstimationHelper.Event.State1 : StateTimeEstimationHelper.Event.State2, default(TimeSpan?)))
                ];

            // A null event timestamp fails the lifted range test, so .Value below only sees
            // present times.
            filteredSamples.AddRange(_dependencies.LidEvent
                        .Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.StateChange))
                        .Where(x =>
                            x.Item1 >= fromTime && x.Item1 <= toTime
                            && x.StateChange is LidStateChangeEvent.Types.ChangeType.ChangeToOpen or LidStateChangeEvent.Types.ChangeType.ChangeToClose)
                        .Select(x =>
                            (x.Item1!.Value, x.StateChange == LidStateChangeEvent.Types.ChangeType.ChangeToOpen ? StateTimeEstimationHelper.Event.State2ToState1 : StateTimeEstimationHelper.Event.State1ToState2, default(TimeSpan?))));

            filteredSamples.AddRange(_dependencies.OsBootInfo
                        .Select(x => x.Data.LastStartTime?.ToDateTimeOffset())
                        .Where(t => t >= fromTime && t <= toTime)
                        .Select(t => (t!.Value, StateTimeEstimationHelper.Event.StartUp, default(TimeSpan?))));

            filteredSamples.AddRange(_dependencies.OsRestartShutdownInfo
                        .Select(x => x.Data.LastShutdownTime?.ToDateTimeOffset())
                        .Where(t => t >= fromTime && t <= toTime)
                        .Select(t => (t!.Value, StateTimeEstimationHelper.Event.CloseDown, default(TimeSpan?))));

            // Heartbeats become LandMark events with their own Interval, as in the battery
            // conversion.
            filteredSamples.AddRange(_dependencies.ServiceStatus
                        .Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.Status, x.Interval))
                        .Where(x => x.Item1 >= fromTime && x.Item1 <= toTime && x.Status == Datatypes.ServiceStatus.Types.StatusType.ServiceRunning)
                        .Select(x => (x.Item1!.Value, StateTimeEstimationHelper.Event.LandMark, x.Interval)));

            // Service start and stop split the timeline the same way OS boot and shutdown do.
            filteredSamples.AddRange(_dependencies.ServiceStatus
                        .Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.Status))
                        .Where(x => x.Item1 >= fromTime && x.Item1 <= toTime && x.Status is ServiceStatus.Types.StatusType.ServiceStarted or ServiceStatus.Types.StatusType.ServiceStopped)
                        .Select(x => (x.Item1!.Value, x.Status == ServiceStatus.Types.StatusType.ServiceStarted ? StateTimeEstimationHelper.Event.StartUp : StateTimeEstimationHelper.Event.CloseDown, default(TimeSpan?))));

            return filteredSamples;
        }

        /// <summary>
        /// Analyzes upload data related to Modern Standby and S5.
        /// </summary>
        /// <param name="itemId">The item id for the analysis data</param>
        /// <param name="fromTime">The start time for the analysis range</param>
        /// <param name="toTime">The end time for the analysis range</param>
        /// <param name="dependencies">The analysis dependencies containing modern standby and OS restart data</param>
        /// <param name="ct">A cancellation token</param>
        /// <returns>Analysis results containing converted and enhanced modern standby and S5 data</returns>
        /// <exception cref="InsufficientAnalyticsDependenciesException">
        /// Thrown when no OS restart/OS boot, modern standby (S0) data is
        /// avaliable
        /// </exception>
        [AnalysisMethod]
        private List<AnalysisDatatypeItem<SuspendAndShutdownAnalysis>> RunSuspendAndShutdownAnalysis(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, SuspendAndShutdownAnalyzerDependencies dependencies, CancellationToken ct)
        {
            // The run proceeds when at least one of the three streams has a sample. A null record
            // or all-null streams make all three tests false and throw this exception, not
            // ArgumentNullException.
            if (!(dependencies?.OsBootInfo?.Any() ?? false) &&
                !(dependencies?.OsRestartShutdownInfo?.Any() ?? false) &&
                !(dependencies?.SuspendResumeEvent?.Any() ?? false))
            {
                throw new InsufficientAnalyticsDependenciesException("None of OsBootInfo, OsRestartShutdownInfo, and ModernStandbyData data for analytics");
            }

            _log.Trace($"{nameof(RunSuspendAndShutdownAnalysis)}: Analyze modern standby/suspend"
                + $" and S5 fromTime = {fromTime}, toTime = {toTime}");

            try
            {
                // A new estimator is built per call and bound to this window and log. It returns
                // exactly one item on success.
                return
                 [
                     new AnalysisDatatypeItem<SuspendAndShutdownAnalysis>(
                        new SuspendAndShutdownEstimator(dependencies, fromTime, toTime, _log).Analyze(),
                        new ItemId(typeof(SuspendAndShutdownAnalysis).Name), DateTimeOffset.UtcNow)
                 ];
            }
            catch (Exception ex)
            {
                // This also catches the empty-timeline exception, raised when the streams have
                // samples but none fall inside the window.
                _log.Error(SuspendAndShutdownAnalysisErrorMsg).Debug(ex);
            }

            return [];
        }

        /// <summary>
        /// Id, Name and Description feed the DtpPlugin attribute. LogId is passed to the base
        /// constructor.
        /// </summary>
        const string Id = "{c521ac28-c9a2-4c63-aeb2-06e417bcd3d6}";
        const string Name = "Power Management Analyzer Plugin";
        const string LogId = "PowMAnlz";
        const string Description = "Analyze the data related to Power Management";
        const string SuspendAndShutdownAnalysisErrorMsg = "Error during modern standby/suspend(S3), and S5 analysis";
        const string LidStateAnalysisErrorMsg = "Error during lid analysis";
        const string BatterySessionAnalysisErrorMsg = "Error during battery sessions analysis";
    }
}
