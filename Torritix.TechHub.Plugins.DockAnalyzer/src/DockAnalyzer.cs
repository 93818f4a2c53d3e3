using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf.WellKnownTypes;
using Timestamp = Google.Protobuf.WellKnownTypes.Timestamp;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Analyzes dock information and dock state events to estimate docking sessions, insertion and removal counts per dock.
    /// </summary>
    [DtpPlugin(Id, Name, "Analyze the data related to docking system")]
    public class DockAnalyzer : BaseAnalyzerPlugin
    {

        private const string Id = "{848961cc-165a-4279-83fa-bceaf1f03635}";
        private const string Name = "Dock Analyzer";
        private const string LogId = "DockAnlz";
        private const string Description = "Analyze the data related to docking system";


        public DockAnalyzer(IAgent s) : base(LogId)
        {

        }

        /// <summary>
        /// Use this example, if you need specific CollectionSamples for a DataType you are analyzing.
        /// Any of the datatypes from Torritix.TechHub.Datatypes, or Torritix.TechHub.AnalyticsDatatypes can be referenced
        /// Any other DataTypes defined by the same plugin, can also be used as dependency.
        /// 
        /// You can only add CollectionSamples, or any variation of parent type of CollectionSample.
        /// Other dependencies may be added, but they will not do anything.
        /// 
        /// Note: use record, or implement EqualityContract, do not use class, and run your analytics..
        ///       Record requires equality, without it you wont get notified when sample changes.
        ///       See https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/record
        /// 
        /// </summary>    
        [AnalysisDependencies]
        private record DependentSamples(
            IEnumerable<CollectionSample<DockInfo>> DockInfos,
            IEnumerable<CollectionSample<DockStateEvent>> DockEvents,
            IEnumerable<CollectionSample<OsBootInfo>> OsBootInfos,
            IEnumerable<CollectionSample<OsRestartShutdownInfo>> OsRestartShutdownInfos,
            IEnumerable<CollectionSample<ServiceStatus>> ServiceStatus);

        /// <summary>
        /// Builds one event list per upper-cased device path, holding only samples with a timestamp
        /// inside [fromTime, toTime] with both ends inclusive. Lists are not sorted here, and a
        /// dock appears only if it has a DockInfo or DockStateEvent in the window.
        /// </summary>
        private Dictionary<string, List<(DateTimeOffset, StateTimeEstimationHelper.Event, TimeSpan?)>> PrepareSamples(ItemId itemId, DependentSamples deps, DateTimeOffset fromTime, DateTimeOffset toTime)
        {
            string focus = null;
            if(itemId.IsSpecific)
            {
                // Keeps the text after the first underscore, so "DockAnalysis_ABC" gives "ABC".
                // With no underscore, IndexOf returns -1 and the whole id is kept.
                focus = itemId.ToString().Substring(itemId.ToString().IndexOf('_')+1).ToUpper(CultureInfo.InvariantCulture);
            }

            Dictionary < string, List <(DateTimeOffset, StateTimeEstimationHelper.Event, TimeSpan?) > > data = new();
            foreach (CollectionSample<DockInfo> dock in deps.DockInfos)
            {
                // Upper-casing with the invariant culture keeps matching against the focus string
                // case-insensitive and independent of the machine locale.
                string name = dock.Data.MarketingName.ToUpper(CultureInfo.InvariantCulture);
                string devicePath = dock.Data.DevicePath.ToUpper(CultureInfo.InvariantCulture);
                // A DockInfo passes the filter on either its marketing name or its device path,
                // but results are always keyed by device path.
                if (focus == null || focus == name || focus == devicePath)
                {
                    if (dock.Timestamp >= fromTime && dock.Timestamp <= toTime)
                    {
                        if (!data.TryGetValue(devicePath, out List<(DateTimeOffset, StateTimeEstimationHelper.Event, TimeSpan?)>? values))
                        {
                            data[devicePath] = values = new();
                        }
                        // DockInfo only marks that the dock was seen, so it adds a LandMark and
                        // never forces a state change.
                        values.Add((dock.Timestamp, StateTimeEstimationHelper.Event.LandMark, null));
                    }
                }
            }
            foreach (CollectionSample<DockStateEvent> evt in deps.DockEvents)
            {
                string devicePath = evt.Data.DevicePath.ToUpper(CultureInfo.InvariantCulture);
                // State events have only a device path, so a focus given as a marketing name
                // matches DockInfo samples but none of that dock's connect or disconnect events.
                if (focus == null || focus == devicePath)
                {
                    // An event with no timestamp gives null here and is dropped by the check
                    // below.
                    DateTimeOffset? ts = evt.Data.Timestamp?.ToDateTimeOffset();
                    if (ts is not null && ts >= fromTime && ts <= toTime)
                    {
                        if (!data.TryGetValue(devicePath, out List<(DateTimeOffset, StateTimeEstimationHelper.Event, TimeSpan?)>? values))
                        {
                            data[devicePath] = values = new();
                        }
                        // Removal maps to the change to undocked (State1ToState2) and Connected to the change
                        // to docked (State2ToState1), and any other state type is kept only as a presence LandMark.
                        values.Add((ts.Value, evt.Data.StateType == DockStateEvent.Types.DockStateType.Removal ? StateTimeEstimationHelper.Event.State1ToState2 : evt.Data.StateType == DockStateEvent.Types.DockStateType.Connected ? StateTimeEstimationHelper.Event.State2ToState1 : StateTimeEstimationHelper.Event.LandMark, default));
                    }
                }
            }

            // Boot, shutdown and service samples carry no device path, so the same machine-wide
            // events are copied into every dock's list. They are added after the dock loops so
            // that only docks already present in the dictionary receive them.
            foreach ((string devicePath, var values ) in data)
            {
                // A null LastStartTime compares false against both bounds, so the Where filter
                // drops it before the null-forgiving Value access.
                values.AddRange(deps.OsBootInfos.Select(x => x.Data.LastStartTime?.ToDateTimeOffset()).Where(t => t>= fromTime && t <= toTime).Select(t => (t!.Value, StateTimeEstimationHelper.Event.StartUp, default(TimeSpan?))));
                values.AddRange(deps.OsRestartShutdownInfos.Select(x => x.Data.LastShutdownTime?.ToDateTimeOffset()).Where(t => t >= fromTime && t <= toTime).Select(t => (t!.Value, StateTimeEstimationHelper.Event.CloseDown, default(TimeSpan?))));
                // A Stopped status becomes a LandMark and keeps the sample's Interval as the third
                // element, while every other event carries null there.
                values.AddRange(deps.ServiceStatus.Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.Status, x.Interval)).Where(x => x.Item1 >= fromTime && x.Item1 <= toTime && x.Item2 == ServiceStatus.Types.StatusType.Stopped).Select(x => (x.Item1!.Value, StateTimeEstimationHelper.Event.LandMark, x.Item3)));
                // Running maps to StartUp and Paused to CloseDown, and any other status is dropped
                // by the filter.
                values.AddRange(deps.ServiceStatus.Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.Status)).Where(x => x.Item1 >= fromTime && x.Item1 <= toTime && (x.Item2 == ServiceStatus.Types.StatusType.Running || x.Item2 == ServiceStatus.Types.StatusType.Paused)).Select(x => (x.Item1!.Value, x.Item2 == ServiceStatus.Types.StatusType.Running ? StateTimeEstimationHelper.Event.StartUp: StateTimeEstimationHelper.Event.CloseDown, default(TimeSpan?))));
            }
            return data;
        }

        /// <summary>
        /// Performs an analysis of a given itemID (with the itemID concept being that of latest() because you likely will not need to evaluate
        /// this analysis for a time-series).  You are also being provided a timespan over which to evaluate your analysis, the variable deps (which 
        /// is an instance of your DependentSamples class (as defined above) and a cancellation token.  
        /// 
        /// Three streams of events were generated in PrepareSamples:
        /// - for each machine of interest, DockInfo messages would generate DataPoint events (to mark presence)
        /// - for dock state connectitivity, we treat it as a binary on/off event
        /// - the remaining 3 (OsBootInfo, OsRestartShutdownInfo, and ServiceStatus) helps state transition algorithm to pin down when an event occurred.
        ///   for example, most if not all log and metric messages contain the time a machine booted (or restarted after a crash), therefore we can
        ///   ensure our algorithm is not caught off-guard by never making any assumptions between a fixed DockInfo message & a series of dock-connect/disconnect 
        ///   messages.
        ///   
        ///   For that matter, dock provider breakdown (likely a separate process) also helps.  We can use service times to calculate
        ///   network outages as well (not done in this algorithm, but that is how you would calc network outage times).
        /// 
        ///   Let's consider this data timeline, for monitoring a system for 5 minutes:, where x is a positive sample for a DataPoint, on is a positive sample for StatusOn, etc...
        ///   123456
        /// q -----
        /// a .o.o..
        /// b x....
        /// c .xx...
        /// d ...x..
        /// e .....x
        /// f ..xx..
        /// g ....o.
        /// h ..x...
        /// 
        /// How can we claim the system was "on" or "off"?
        /// q - no data, thus clearly it was off since there was no other data in the window.
        /// a - the ForceOn and ForceOff events, make us think that the state machine should be on, however, because both were immediately revered by another opposite event,
        ///     we can claim that those events should be suppressed as outliers, and therefore, the system state should be off.
        /// b - does not provide sufficent data to know when the system was on or off (perhaps prior state should inform what we think they state should be), but a single point does not give us a windoww of effectivenss to calc an on or off timespan.
        /// c - artifacts in data, dont give us a window of time to make any decisions, and system since a priori our state was off, it remains off.
        /// d - most interesting example, you cannot be 100% sure the system was off for the 2 minutes, due to the system failure, however, the available data suggest that the system was most likely "off", that is because the os said it started up, there was data, then the "unexpected" stop hit, and that was followed by no other data.
        /// e - this behaves the same as a above, outliers are removed, the system remains off.
        /// f - this behaves the same as c, there are artifacts that suggest the system was on, however given we are dealing with outliers (or "noise" in the data), we can draw inferrences that that data is off-centerline and suppress/deprioritize this noise.
        /// g - this indicates that system went offline, despite the sample claiming the dock was still present
        /// h - this indicates that the system may have been online (due to presence of data point, despite there being no ForceOn events).
        /// 
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InsufficientAnalyticsDependenciesException"></exception>
        [AnalysisMethod]

        private List<AnalysisDatatypeItem<DockAnalysis>> RunAnalysis(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, DependentSamples deps, CancellationToken s)
        {
            // Every dependency collection is enumerated later, so a null one would fail partway
            // through the analysis.
            if (deps == null || deps.DockInfos == null || deps.DockEvents==null || deps.OsBootInfos==null || deps.OsRestartShutdownInfos==null || deps.ServiceStatus==null)
            {                
                throw new ArgumentNullException($"{nameof(deps)} or its fields");
            }
            // Connect and disconnect events drive the transition counts, so having no state events
            // at all is reported as missing data instead of producing zero-count results.
            if (!deps.DockEvents.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(typeof(DockStateEvent).FullName!);
            }
            // Service status supplies the LandMark, StartUp and CloseDown events, so an empty set is
            // treated as missing input as well.
            if (!deps.ServiceStatus.Any())
            {
                throw new InsufficientAnalyticsDependenciesException(typeof(ServiceStatus).FullName!);
            }

            Dictionary<string, List<(DateTimeOffset, StateTimeEstimationHelper.Event, TimeSpan?)>> data = PrepareSamples(itemId, deps, fromTime, toTime);
            // The default collection interval of ServiceStatus is passed to the estimator as the
            // expected spacing between samples.
            TimeSpan serviceInterval = new ServiceStatus().Metadata.DefaultCollectionInterval;

            // Each dock path yields one result item, so an empty dictionary returns an empty list
            // and a filter matching no dock yields no results.
            return data.Select(kvp =>
            {
                var devicePath = kvp.Key;
                var values = kvp.Value;

                (StateTimeEstimationHelper.StateContext, StateTimeEstimationHelper.StateContext, StateTimeEstimationHelper.StateContext) states =
                    StateTimeEstimationHelper.Estimate(fromTime, toTime, values, serviceInterval, s => _log.Trace(s));

                // Item1 is taken as the docked state and Item2 as the undocked state, so
                // insertions count transitions into Item1 and removals count transitions into
                // Item2.
                DockAnalysis analysis = new()
                {
                    DevicePath = devicePath,
                    InsertionCount = (uint)states.Item1.TransitionCount,
                    RemovalCount = (uint)states.Item2.TransitionCount,
                    DockingHours = (float)states.Item1.Sessions.Sum(s => s.EstimatedLength.TotalHours)
                };

                // Sessions are copied one-to-one, so DockingHours equals the sum of their
                // EffectiveHours. For example, sessions of 1.5 h and 0.25 h give 1.75.
                analysis.DockingSessions.Add(states.Item1.Sessions.Select(s => new DockingSession()
                {
                    StartTime = Timestamp.FromDateTimeOffset(s.StartTime),
                    EndTime = Timestamp.FromDateTimeOffset(s.EndTime),
                    EffectiveHours = (float)s.EstimatedLength.TotalHours
                }));

                // The item id uses the upper-cased device path after "DockAnalysis_", which is the
                // form that PrepareSamples splits back apart when an id is given as the focus.
                return new AnalysisDatatypeItem<DockAnalysis>(analysis, new Sdk.Common.Identifiers.ItemId($"DockAnalysis_{devicePath}"), DateTimeOffset.UtcNow);
            }).ToList();
        }
    }
}
