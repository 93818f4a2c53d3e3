/*
 * Measures suspend time inside an analysis window and builds a SuspendAndShutdownAnalysis from it.
 * SuspendAndShutdownEstimator merges the in-range suspend/resume events, boot times and shutdown
 * times into one timeline ordered by timestamp. The base class walks that timeline in order and
 * pairs each Resume with the Suspend directly before it to produce durations. Analyze then sums
 * the durations, bins them by floored minutes, and counts the suspend, hibernate, shutdown and
 * restart samples in range. The window bounds given to the constructor are used both by the range
 * filter and by the walk.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Google.Protobuf.WellKnownTypes;
using Duration = Google.Protobuf.WellKnownTypes.Duration;

namespace Torritix.TechHub.Plugins
{
    public partial class PowerManagementAnalyzer
    {

        // Estimates suspend durations from an ordered timeline of suspend states
        private class SuspendTimelineEstimator : DebugExProperty
        {
            /// <summary>
            /// _fromTime also seeds the walk as the start of an assumed suspend. Together with
            /// _toTime it bounds IsTimestampInRange in the derived class.
            /// </summary>
            protected readonly DateTimeOffset _fromTime;
            protected readonly DateTimeOffset _toTime;
            private readonly IDtpLog _log;

            /// <summary>
            /// The log goes to the base class and is also kept here for the Debug messages written
            /// during the walk.
            /// </summary>
            public SuspendTimelineEstimator(DateTimeOffset fromTime, DateTimeOffset toTime, IDtpLog log) : base(log)
            {
                _log = log;
                _fromTime = fromTime;
                _toTime = toTime;
            }

            /// <summary>
            /// Only Suspend opens a measurable interval, and only a Resume that comes directly
            /// after it closes one.
            /// </summary>
            protected enum SuspendState
            {
                SystemOn,
                SystemOff,
                Suspend,
                Resume,
            }

            /// <summary>
            /// The timeline must be in ascending timestamp order. Null, empty or out-of-order input
            /// throws. The result holds one TimeSpan for each counted suspend/resume pair.
            /// </summary>
            protected IEnumerable<TimeSpan> EstimateTimeline(IEnumerable<(DateTimeOffset, SuspendState)> timeline)
            {
                ArgumentNullException.ThrowIfNull(timeline, nameof(timeline));

                if (!timeline.Any())
                {
                    throw new DtpException("Timeline should not be empty");
                }

                // The walk starts as if the system were suspended at _fromTime, so a Resume that
                // arrives before any other entry is counted from the window start. For example,
                // with fromTime 08:00 and a first entry of Resume at 08:20, the result holds 20
                // minutes.
                var previousTimestamp = _fromTime;
                var previousState = SuspendState.Suspend;
                // MinValue lets the first entry pass both the order check and the duplicate check.
                var lastIteratedTime = DateTimeOffset.MinValue;

                var results = new List<TimeSpan>();
                foreach (var (timestamp, state) in timeline)
                {
                    // Test: the new time should not be smaller than last time
                    if (timestamp < lastIteratedTime)
                    {
                        throw new DtpException($"{nameof(EstimateTimeline)} - timestamp mistaken, last: {lastIteratedTime.ToLocalTime()}, current: {timestamp.ToLocalTime()}");
                    }

                    // Skip the state if it has the same timestamp and same state as last
                    if (timestamp == lastIteratedTime && state == previousState)
                    {
                        // Only an exact repeat is skipped. A different state at the same instant,
                        // such as Suspend then Resume at 10:00, is still processed.
                        continue;
                    }

                    switch (state)
                    {
                        case SuspendState.Suspend:
                            // An odd transition is only logged. The Suspend still becomes the new
                            // interval start when the state is stored after the switch.
                            if (previousState == SuspendState.SystemOff)
                            {
                                _log.Debug($"{nameof(EstimateTimeline)} - Get weird state (SystemOff -> Suspend)");
                            }

                            break;

                        // Resume is expected to follow a Suspend
                        case SuspendState.Resume:
                            // A Resume after SystemOn or SystemOff adds nothing. A Resume after
                            // another Resume matches neither branch and also adds nothing.
                            if (previousState is SuspendState.SystemOn or SuspendState.SystemOff)
                            {
                                _log.Debug($"{nameof(EstimateTimeline)} - Get weird state ({previousState} -> Resume), skip resume state");
                            }
                            else if (previousState == SuspendState.Suspend)
                            {
                                // Run only if the suspend flow started from an actual suspend
                                if (previousTimestamp != default && previousTimestamp < timestamp)
                                {
                                    // Accumulate suspend duration till the resume state
                                    results.Add(timestamp.Subtract(previousTimestamp));
                                }
                            }

                            break;

                        // System is started, no suspend cycle is counted across it, reset the state
                        case SuspendState.SystemOn:

                            break;

                        // System is change to SystemOff, no new state is needed, reset the state
                        case SuspendState.SystemOff:

                            break;
                    }

                    // Only a Suspend leaves a start time behind; every other state resets it to
                    // default. With Suspend at 09:00, Suspend at 09:10 and Resume at 09:40, the
                    // result is 30 minutes, not 40.
                    previousTimestamp = state == SuspendState.Suspend ? timestamp : default;
                    previousState = state;
                    lastIteratedTime = timestamp;
                }

                // The list can be empty even when the timeline was not, for example when it held
                // only boot and shutdown entries.
                return results;
            }
        }

        /// <summary>
        /// Feeds the base walk from SuspendAndShutdownAnalyzerDependencies and turns its durations
        /// and counts into the analysis record.
        /// </summary>
        private sealed class SuspendAndShutdownEstimator : SuspendTimelineEstimator
        {
            public SuspendAndShutdownEstimator(
                SuspendAndShutdownAnalyzerDependencies dependencies, DateTimeOffset fromTime, DateTimeOffset toTime, IDtpLog log) : base(fromTime, toTime, log)
            {
                // The record itself must not be null. Each stream inside it may still be null,
                // which is why every access below uses ?..
                _dependencies = dependencies ?? throw new ArgumentNullException(nameof(SuspendAndShutdownEstimator));
            }

            /// <summary>
            /// A missing Timestamp counts as out of range, so null times never reach the timeline
            /// or the counters.
            /// </summary>
            private bool IsTimestampInRange(Timestamp t)
            {
                return t != null && t.ToDateTimeOffset().Between(_fromTime, _toTime);
            }

            /// <summary>
            /// Entries are added in a fixed order: suspends, then resumes, then boots, then
            /// shutdowns. Because the sort is stable, entries that share a timestamp keep that
            /// order. A Suspend and a Resume at the same instant therefore walk as Suspend then
            /// Resume, and give zero length, which is not added.
            /// </summary>
            private IEnumerable<(DateTimeOffset, SuspendState)> GetEventTimeline()
            {
                List<(DateTimeOffset, SuspendState)> timeline = [];

                // Filtering once to a list avoids enumerating the source twice; a null stream
                // yields an empty list, so the AddRange below adds nothing for it.
                var suspendResumeEvents = _dependencies.SuspendResumeEvent?.Where(x => IsTimestampInRange(x.Data.Timestamp)).ToList() ?? [];
                timeline.AddRange(suspendResumeEvents
                    .Where(x => x.Data.Type is SuspendResumeEventType.Suspend
                        or SuspendResumeEventType.ModernStandby
                        or SuspendResumeEventType.Hibernate)
                    .Select(x => (x.Data.Timestamp.ToDateTimeOffset(), SuspendState.Suspend)));
                timeline.AddRange(suspendResumeEvents
                    .Where(x => x.Data.Type is SuspendResumeEventType.Resume
                        or SuspendResumeEventType.ResumeFromModernStandby
                        or SuspendResumeEventType.ResumeFromHibernate)
                    .Select(x => (x.Data.Timestamp.ToDateTimeOffset(), SuspendState.Resume)));

                // A null stream gives an empty list. Only LastStartTime is used, and each boot
                // becomes a SystemOn entry.
                var bootInfo = _dependencies.OsBootInfo?.Where(x => IsTimestampInRange(x.Data.LastStartTime)).ToList() ?? [];
                timeline.AddRange(bootInfo
                    .Select(x => (x.Data.LastStartTime.ToDateTimeOffset(), SuspendState.SystemOn)));

                // Only LastShutdownTime enters the timeline. LastRestartTime is used only for the
                // restart count in Analyze.
                var shutdownInfo = _dependencies.OsRestartShutdownInfo?.Where(x => IsTimestampInRange(x.Data.LastShutdownTime)).ToList() ?? [];
                timeline.AddRange(shutdownInfo
                    .Select(x => (x.Data.LastShutdownTime.ToDateTimeOffset(), SuspendState.SystemOff)));

                // Stable sort, keeeping origin order in the same timestamp
                return timeline.OrderBy(x => x.Item1);
            }

            public SuspendAndShutdownAnalysis Analyze()
            {
                // OrderBy is deferred. The sort runs again each time EstimateTimeline enumerates
                // the timeline, once for Any and once for the loop.
                var timeline = GetEventTimeline();
                // Throws when no entry falls inside the window. The caller catches that and
                // returns no result.
                var results = EstimateTimeline(timeline);

                // Durations are floored to whole minutes before binning, so 29 min 59 s becomes
                // 29. The upper bounds written as 30 - 1 and so on are whole-minute limits.
                var statistics = NumericalMeasureHelper.ComputeStatistics(results.Select(x => Math.Floor(x.TotalMinutes)));
                // Each counter is null when SuspendResumeEvent is null, and 0 when the stream is
                // present but has no matching type in range.
                uint? modernStandby = (uint?)_dependencies.SuspendResumeEvent?.Where(x => x.Data.Type == SuspendResumeEventType.ModernStandby && IsTimestampInRange(x.Data.Timestamp)).Count();
                uint? legacySuspend = (uint?)_dependencies.SuspendResumeEvent?.Where(x => x.Data.Type == SuspendResumeEventType.Suspend && IsTimestampInRange(x.Data.Timestamp)).Count();
                uint? hibernate = (uint?)_dependencies.SuspendResumeEvent?.Where(x => x.Data.Type == SuspendResumeEventType.Hibernate && IsTimestampInRange(x.Data.Timestamp)).Count();
                // Lifted addition: the sum is null if either part is null. Hibernate requests are
                // not included.
                uint? suspendRequests = modernStandby + legacySuspend;

                return new SuspendAndShutdownAnalysis()
                {
                    TotalSuspendTime = Duration.FromTimeSpan(new TimeSpan(results.Sum(x => x.Ticks))),
                    ShutdownRequestsCounter = (uint?)_dependencies.OsRestartShutdownInfo?.Where(
                                x => IsTimestampInRange(x.Data.LastShutdownTime)
                        ).Count(),
                    RestartRequestsCount = (uint?)_dependencies.OsRestartShutdownInfo?.Where(
                                x => IsTimestampInRange(x.Data.LastRestartTime)
                        ).Count(),
                    SuspendEventBin0To30Mins = (uint?)NumericalMeasureHelper.SumInRange(statistics.Distribution, 0, 30 - 1),
                    SuspendEventBin30To60Mins = (uint?)NumericalMeasureHelper.SumInRange(statistics.Distribution, 30, 60 - 1),
                    SuspendEventBin60To120Mins = (uint?)NumericalMeasureHelper.SumInRange(statistics.Distribution, 60, 120 - 1),
                    SuspendEventBin120To240Mins = (uint?)NumericalMeasureHelper.SumInRange(statistics.Distribution, 120, 240 - 1),
                    SuspendEventBin240To480Mins = (uint?)NumericalMeasureHelper.SumInRange(statistics.Distribution, 240, 480 - 1),
                    SuspendEventBin480To960Mins = (uint?)NumericalMeasureHelper.SumInRange(statistics.Distribution, 480, 960 - 1),
                    SuspendEventBinGreaterThanOrEqualTo960Mins = (uint?)NumericalMeasureHelper.SumOverRange(statistics.Distribution, 960 - 1),
                    SuspendRequestsCounter = suspendRequests,
                    MordenStandbyRequestsCount = modernStandby,
                    LegacySuspendRequestsCount = legacySuspend,
                    HibernateRequestsCount = hibernate
                };
            }

            #region Members

            /// <summary>
            /// Set once by the constructor and read by both the timeline builder and the counters.
            /// </summary>
            private readonly SuspendAndShutdownAnalyzerDependencies _dependencies;

            private readonly Timestamp _defaultDateTime = new DateTime().ToUniversalTime().ToTimestamp();

            #endregion
        }
    }
}
