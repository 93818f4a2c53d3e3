/*
 * Turns a device's RJ45 connection history into usage totals for each connection type. For each of
 * the built-in, USB and docking-station types, the analysis method picks the change events that
 * touch that type. It merges them with connectivity snapshots, OS boot and shutdown times and
 * service status samples into one event timeline, then passes that timeline to the state-time
 * estimator. Each type with any estimated in-use time becomes one result item. All items share one
 * effective duration: the longest used-plus-off-plus-suspended span found across the types.
 * Categorize and ConvertSamples are called once per type inside that loop.
 */
namespace Torritix.TechHub.Plugins;

using System;
using System.Collections.Generic;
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
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf.WellKnownTypes;
using static Torritix.TechHub.Common.Utilities.Helpers.StateTimeEstimationHelper;

/// <summary>
/// Rj45 connectivity analyzer analyzer
/// </summary>
[DtpPlugin(Id, Name, Description)]
public class Rj45ConnectivityAnalyzer : BaseAnalyzerPlugin
{
    /// <summary>
    /// Id, Name and Description feed the DtpPlugin attribute; LogId is passed to the base class in
    /// the constructor.
    /// </summary>
    private const string Id = "{e3dd3d46-1a92-4b0d-9fb7-e6995475f375}";
    private const string Name = "Rj45 Connectivity Analyzer";
    private const string LogId = "Rj45Anlz";
    private const string Description = "Analyze the rj45 connectivity data";

    /// <summary>
    /// Initializes a new instance of the <see cref="Rj45ConnectivityAnalyzer" /> class.
    /// </summary>
    /// <param name="agent">The agent plugins will use to interact with other plugins and data storage</param>
    public Rj45ConnectivityAnalyzer(IAgent agent)
        : base(LogId)
    {
    }

    /// <inheritdoc cref="Rj45ConnectivityAnalyzer"/>
    [AnalysisDependencies]
    private record Rj45ConnectivityAnalyzerDependencies(
        IEnumerable<CollectionSample<OsBootInfo>> OsBootInfo,
        IEnumerable<CollectionSample<OsRestartShutdownInfo>> OsRestartShutdownInfo,
        IEnumerable<CollectionSample<ServiceStatus>> ServiceStatus,
        IEnumerable<CollectionSample<Rj45Connectivity>> Rj45ConnectivityData,
        IEnumerable<CollectionSample<Rj45ConnectivityChangeEvent>> Rj45ConnectivityChangeEventData);

    /// <summary>
    /// Analyze rj45 connectivity data
    /// </summary>
    /// <param name="itemId">The item ID</param>
    /// <param name="fromTime">From time</param>
    /// <param name="toTime">To time</param>
    /// <param name="dependencies">"dependencies"</param>
    /// <param name="ct">Cancellation Token</param>
    /// <exception cref="ArgumentNullException">ArgumentNullException</exception>
    /// <exception cref="InsufficientAnalyticsDependenciesException">InsufficientAnalyticsDependenciesException</exception>
    /// <returns>list of Rj45 connectivity data analysis data item</returns>
    [AnalysisMethod]
    private List<AnalysisDatatypeItem<Rj45ConnectivityAnalysis>> AnalyzeRj45ConnectivityData(
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        Rj45ConnectivityAnalyzerDependencies dependencies,
        CancellationToken ct)
    {
        // A null record, or a null boot, restart/shutdown, service status or connectivity
        // sequence, ends the analysis with ArgumentNullException.
        if (dependencies is not { OsBootInfo: not null, OsRestartShutdownInfo: not null, ServiceStatus: not null, Rj45ConnectivityData: not null })
        {
            throw new ArgumentNullException(nameof(dependencies) + " or its fields");
        }

        // The analysis needs at least one snapshot or one change event, because boot and service
        // data alone yield no connectivity states in ConvertSamples.
        if (!dependencies.Rj45ConnectivityData.Any() && !dependencies.Rj45ConnectivityChangeEventData.Any())
        {
            throw new InsufficientAnalyticsDependenciesException($"Not enough {nameof(Rj45Connectivity)} or {nameof(Rj45ConnectivityChangeEvent)}");
        }

        // Counts are logged per source for tracing; each Count() enumerates its sequence once
        // more.
        this._log.Trace($"{nameof(this.AnalyzeRj45ConnectivityData)}: " + $"Analyze rj45 connectivity fromTime = {fromTime}, toTime = {toTime}");
        this._log.Trace($"{nameof(this.AnalyzeRj45ConnectivityData)}: " + $"Having {dependencies.OsBootInfo.Count()} {nameof(dependencies.OsBootInfo)}");
        this._log.Trace($"{nameof(this.AnalyzeRj45ConnectivityData)}: " + $"Having {dependencies.OsRestartShutdownInfo.Count()} {nameof(dependencies.OsRestartShutdownInfo)}");
        this._log.Trace($"{nameof(this.AnalyzeRj45ConnectivityData)}: " + $"Having {dependencies.ServiceStatus.Count()} {nameof(dependencies.ServiceStatus)}");
        this._log.Trace($"{nameof(this.AnalyzeRj45ConnectivityData)}: " + $"Having {dependencies.Rj45ConnectivityData.Count()} {nameof(Rj45Connectivity)}");
        this._log.Trace($"{nameof(this.AnalyzeRj45ConnectivityData)}: " + $"Having {dependencies.Rj45ConnectivityChangeEventData.Count()} {nameof(Rj45ConnectivityChangeEvent)}");

        var analysisDatatypeItems = new List<AnalysisDatatypeItem<Rj45ConnectivityAnalysis>>();

        // Each type maps to the change events that name it as previous or current type, paired
        // with a predicate that reads that type's in-use flag from a snapshot; a missing flag
        // counts as not in use.
        var analysisFuncsMap = new Dictionary<Rj45ConnectivityType, (List<CollectionSample<Rj45ConnectivityChangeEvent>>, Func<CollectionSample<Rj45Connectivity>, bool>)>
        {
            [Rj45ConnectivityType.ConnectedByBuiltIn] = (this.Categorize(dependencies.Rj45ConnectivityChangeEventData, Rj45ConnectivityType.ConnectedByBuiltIn), d => d.Data.BuiltInConnectionInUse.GetValueOrDefault()),
            [Rj45ConnectivityType.ConnectedByUsb] = (this.Categorize(dependencies.Rj45ConnectivityChangeEventData, Rj45ConnectivityType.ConnectedByUsb), d => d.Data.UsbConnectionInUse.GetValueOrDefault()),
            [Rj45ConnectivityType.ConnectedByDockingStation] = (this.Categorize(dependencies.Rj45ConnectivityChangeEventData, Rj45ConnectivityType.ConnectedByDockingStation), d => d.Data.DockingStationConnectionInUse.GetValueOrDefault()),
        };

        // The estimator's default interval is taken from ServiceStatus metadata, read off a fresh
        // instance.
        TimeSpan interval = new ServiceStatus().Metadata.DefaultCollectionInterval;

        // Holds the longest used-plus-off-plus-suspended hours of any type that had usage; it
        // stays 0 if no type did.
        double longestDuration = default;

        var usageAnalyses = new List<Rj45ConnectivityAnalysis>();
        foreach (var (type, (samples, which)) in analysisFuncsMap)
        {
            var usedSamples = this.ConvertSamples(dependencies.Rj45ConnectivityData, which, samples, dependencies.OsBootInfo, dependencies.OsRestartShutdownInfo, dependencies.ServiceStatus, fromTime, toTime);
            // Estimate returns consolidated in-use sessions plus off and suspended sessions;
            // suspended may be null, and then it counts as 0 hours below.
            var (consolidated, off, suspended) = Estimate(fromTime, toTime, usedSamples, interval, s => this._log.Trace(s));

            var usedHour = consolidated.Sessions.Sum(s => s.EstimatedLength.TotalHours);
            // Types with no estimated usage produce no result item, so the returned list holds
            // zero to three items.
            if (usedHour > default(double))
            {
                var offHour = (float)off.Sessions.Sum(s => s.EstimatedLength.TotalHours);
                var suspendedHour = (float)(suspended?.Sessions.Sum(s => s.EstimatedLength.TotalHours) ?? default(double));
                // Example: built-in with 5 h used, 2 h off and 1 h suspended gives 8 h; USB with 3
                // h used and 4 h off gives 7 h; longestDuration ends at 8. Off and suspended hours
                // pass through float, so they carry less precision than usedHour.
                var totalHours = usedHour + offHour + suspendedHour;

                longestDuration = Math.Max(longestDuration, totalHours);

                // TotalUsageDuration holds only in-use hours; off and suspended time reach the
                // item through EffectiveDuration, which is set after all types are seen.
                var item = new Rj45ConnectivityAnalysis
                {
                    TotalUsageDuration = Duration.FromTimeSpan(TimeSpan.FromHours(usedHour)), Type = type,
                };

                usageAnalyses.Add(item);
            }
        }

        // One timestamp is shared by every item of this run.
        DateTimeOffset now = DateTimeOffset.UtcNow;

        foreach (var item in usageAnalyses)
        {
            // This is assigned only after the first loop, because longestDuration is final only
            // then; in the example above, both items get 8 h.
            item.EffectiveDuration = Duration.FromTimeSpan(TimeSpan.FromHours(longestDuration));

            // The item id is built from the type's enum name, so each type has one fixed id in
            // every run.
            var id = new ItemId($"Rj45_{item.Type}");

            analysisDatatypeItems.Add(new AnalysisDatatypeItem<Rj45ConnectivityAnalysis>(item, id, now));
        }

        return analysisDatatypeItems;
    }

    /// <summary>
    /// Keeps change events whose previous or current type equals by, so a move from built-in to USB
    /// lands in both lists. Any exception while enumerating discards the partial matches, logs the
    /// error and yields an empty list, which leaves that type to snapshots and OS or service
    /// events.
    /// </summary>
    private List<CollectionSample<Rj45ConnectivityChangeEvent>> Categorize(IEnumerable<CollectionSample<Rj45ConnectivityChangeEvent>> rj45ConnectivityChangeEventData, Rj45ConnectivityType by)
    {
        var samples = new List<CollectionSample<Rj45ConnectivityChangeEvent>>();

        try
        {
            foreach (var s in rj45ConnectivityChangeEventData)
            {
                if (s.Data.PreviousConnectivityType == by || s.Data.CurrentConnectivityType == by)
                {
                    samples.Add(s);
                }
            }
        }
        catch (Exception ex)
        {
            this._log.Error(ex, "Categorize: error while categorize the samples");
            samples = new List<CollectionSample<Rj45ConnectivityChangeEvent>>();
        }

        return samples;
    }

    /// <summary>
    /// Builds the event timeline for one connectivity type, appended in this order without sorting:
    /// snapshots, change events, boot times, shutdown times, service Up landmarks, then service
    /// Startup/Down. Each source is kept only within fromTime..toTime, with both ends inclusive.
    /// </summary>
    private IEnumerable<(DateTimeOffset Timestamp, Event Event, TimeSpan? Interval)> ConvertSamples(
        IEnumerable<CollectionSample<Rj45Connectivity>> connectivitySamples,
        Func<CollectionSample<Rj45Connectivity>, bool> which,
        IEnumerable<CollectionSample<Rj45ConnectivityChangeEvent>> connectivityChangeEventSamples,
        IEnumerable<CollectionSample<OsBootInfo>> osBootInfo,
        IEnumerable<CollectionSample<OsRestartShutdownInfo>> osRestartShutdownInfo,
        IEnumerable<CollectionSample<ServiceStatus>> serviceStatus,
        DateTimeOffset fromTime,
        DateTimeOffset toTime)
    {
        // A snapshot maps to State1 when which reports this type in use, and to State2 otherwise.
        var events = connectivitySamples
                     .Select(x => (Timestamp: x.Timestamp, Active: which(x)))
                     .Where(x => x.Timestamp >= fromTime && x.Timestamp <= toTime)
                     .Select(x => (x.Timestamp, x.Active ? Event.State1 : Event.State2, (TimeSpan?)null))
                     .ToList();

        // A change event whose current type is Disconnected maps to State1ToState2; any other
        // current type maps to State2ToState1. A missing timestamp gives null, which fails both
        // lifted comparisons, so Value below sees only present times.
        events.AddRange(connectivityChangeEventSamples
                        .Select(x => (Timestamp: x.Data.Timestamp?.ToDateTimeOffset(), x.Data))
                        .Where(x => x.Timestamp >= fromTime && x.Timestamp <= toTime)
                        .Select(x => (x.Timestamp.Value, x.Data.CurrentConnectivityType == Rj45ConnectivityType.ConnectivityDisconnected ? Event.State1ToState2 : Event.State2ToState1, (TimeSpan?)null)));

        // Boot times become StartUp events; null LastStartTime values drop out in the range
        // filter, in the same way as above.
        events.AddRange(osBootInfo
                        .Select(x => x.Data.LastStartTime?.ToDateTimeOffset())
                        .Where(t => t >= fromTime && t <= toTime)
                        .Select(t => (t!.Value, Event.StartUp, (TimeSpan?)null)));

        // Shutdown times become CloseDown events, filtered the same way.
        events.AddRange(osRestartShutdownInfo
                        .Select(x => x.Data.LastShutdownTime?.ToDateTimeOffset())
                        .Where(t => t >= fromTime && t <= toTime)
                        .Select(t => (t!.Value, Event.CloseDown, (TimeSpan?)null)));

        // Up samples become LandMark events, and they alone carry the sample's collection
        // interval; every other event has a null interval.
        events.AddRange(serviceStatus
                        .Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.Status, x.Interval))
                        .Where(x => x.Item1 >= fromTime && x.Item1 <= toTime && Equals(x.Status, ServiceStatus.Types.StatusType.Up))
                        .Select(x => (x.Item1!.Value, Event.LandMark, x.Interval)));

        // serviceStatus is enumerated a second time here; Startup maps to StartUp and Down maps to
        // CloseDown.
        events.AddRange(serviceStatus
                        .Select(x => (x.Data.Timestamp?.ToDateTimeOffset(), x.Data.Status))
                        .Where(x => x.Item1 >= fromTime && x.Item1 <= toTime && x.Status is ServiceStatus.Types.StatusType.Startup or ServiceStatus.Types.StatusType.Down)
                        .Select(x => (x.Item1!.Value, x.Status == ServiceStatus.Types.StatusType.Startup ? Event.StartUp : Event.CloseDown, (TimeSpan?)null)));

        return events;
    }

    /// <summary>
    /// Logs the sample count, then each transition with its timestamp converted to local time.
    /// </summary>
    private void PrintSamples(List<Rj45ConnectivityChangeEvent> samples)
    {
        this._log.Trace($"{nameof(this.PrintSamples)}: {samples.Count()} samples");
        foreach (var sample in samples)
        {
            this._log.Trace($"{nameof(this.PrintSamples)}: " +
                            $"Connect by {sample.CurrentConnectivityType} transited from {sample.PreviousConnectivityType} at {sample.Timestamp.ToDateTime().ToLocalTime()}");
        }
    }
}
