using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseAnalyzer;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Common.Utilities.Helpers;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torritix.TechHub.Plugins;



[DtpPlugin("{52607300-6379-4571-9df7-41047c4f2465}", "Audio Jack Connectivity Analyzer", "Analyze the audio jack connectivity data")]
public class AudioJackConnectivityAnalyzer : BaseAnalyzerPlugin
{
    private const string Id = "{52607300-6379-4571-9df7-41047c4f2465}";
    private const string Name = "Audio Jack Connectivity Analyzer";
    private const string LogId = "AudJakAnalyze";
    private const string Description = "Analyze the audio jack connectivity data";
    private const string ItemIdPrefix = "AudioJack_";

    /// <summary>
    /// The agent argument is not used. Only the log id is passed to the base class.
    /// </summary>
    public AudioJackConnectivityAnalyzer(IAgent s) : base(LogId) { }

    /// <summary>
    /// Method to check if the dependecies are available
    /// </summary>
    private void CheckDependencyAvailability(DateTimeOffset fromTime, DateTimeOffset toTime, AudioJackConnectivityAnalyzerDependencies dependencies)
    {
        // Every dependency list must be non-null even when it is empty, because the later steps
        // enumerate each one without null checks.
        if (dependencies is null || dependencies.OsBootInfo is null || dependencies.OsRestartShutdownInfo is null || dependencies.ServiceStatus is null || dependencies.ConnectivityData is null || dependencies.ConnectivityChangeEventData is null)
        {
            throw new ArgumentNullException("dependencies or its field is null");
        }
        // Boot, shutdown and service data may be empty. The analysis fails only when both
        // connectivity sources are empty.
        if (!dependencies.ConnectivityData.Any() && !dependencies.ConnectivityChangeEventData.Any())        {
            throw new InsufficientAnalyticsDependenciesException("Not enough AudioJackConnectivity or AudioJackConnectivityChangeEvent");
        }

        // Count() enumerates each sequence just for logging.
        _log.Trace($"{nameof(AnalyzeAudioJackConnectivityData)}: Analyze audio jack connectivity fromTime = {fromTime}, toTime = {toTime}");
        _log.Trace($"{nameof(AnalyzeAudioJackConnectivityData)}: Having {dependencies.OsBootInfo.Count()} {nameof(OsBootInfo)}");
        _log.Trace($"{nameof(AnalyzeAudioJackConnectivityData)}: Having {dependencies.OsRestartShutdownInfo.Count()} {nameof(OsRestartShutdownInfo)}");
        _log.Trace($"{nameof(AnalyzeAudioJackConnectivityData)}: Having {dependencies.ServiceStatus.Count()} {nameof(ServiceStatus)}");
        _log.Trace($"{nameof(AnalyzeAudioJackConnectivityData)}: Having {dependencies.ConnectivityData.Count()} {nameof(AudioJackConnectivity)}");
        _log.Trace($"{nameof(AnalyzeAudioJackConnectivityData)}: Having {dependencies.ConnectivityChangeEventData.Count()} {nameof(AudioJackConnectivityChangeEvent)}");
    }

    /// <summary>
    /// Method to normalize system events into (Time, Event) tuples
    /// </summary>
    /// <param name="fromTime"></param>
    /// <param name="toTime"></param>
    /// <param name="osBootInfo"></param>
    /// <param name="osRestartShutdownInfo"></param>
    /// <param name="serviceStatus"></param>
    /// <returns></returns>
    private IEnumerable<(DateTimeOffset Time, StateTimeEstimationHelper.Event Event, TimeSpan? Delay)> NormalizeSystemEvents(DateTimeOffset fromTime, DateTimeOffset toTime, IEnumerable<CollectionSample<OsBootInfo>> osBootInfo, IEnumerable<CollectionSample<OsRestartShutdownInfo>> osRestartShutdownInfo, IEnumerable<CollectionSample<ServiceStatus>> serviceStatus)
    {
        var from = fromTime.ToTimestamp();
        var to = toTime.ToTimestamp();

        // Boot, shutdown and service samples are kept only when their timestamp falls inside the
        // window, with both ends included. The comparisons are between protobuf Timestamps built
        // from the same bounds.
        var bootEvents = osBootInfo.Where(x => x.Data.LastStartTime >= from && x.Data.LastStartTime <= to).Select(x => (x.Data.LastStartTime.ToDateTimeOffset(), StateTimeEstimationHelper.Event.StartUp, (TimeSpan?)null));
        var restartShutdownEvents = osRestartShutdownInfo.Where(x => x.Data.LastShutdownTime >= from && x.Data.LastShutdownTime <= to).Select(x => (x.Data.LastShutdownTime.ToDateTimeOffset(), StateTimeEstimationHelper.Event.CloseDown, (TimeSpan?)null));
        // Only offline samples keep their collection interval as the delay. All other events carry
        // null.
        var offlineServiceEvents = serviceStatus.Where(x => x.Data.Timestamp >= from && x.Data.Timestamp <= to && x.Data.Status == ServiceStatus.Types.StatusType.Offline).Select(x => (x.Data.Timestamp.ToDateTimeOffset(), StateTimeEstimationHelper.Event.LandMark, x.Interval));
        // Booting maps to StartUp and Online maps to CloseDown. The estimation depends on
        // this mapping, so changing it changes every result.
        var onlineServiceEvents = serviceStatus.Where(x => x.Data.Timestamp >= from && x.Data.Timestamp <= to && (x.Data.Status == ServiceStatus.Types.StatusType.Booting || x.Data.Status == ServiceStatus.Types.StatusType.Online)).Select(x => (x.Data.Timestamp.ToDateTimeOffset(), x.Data.Status == ServiceStatus.Types.StatusType.Booting ? StateTimeEstimationHelper.Event.StartUp : StateTimeEstimationHelper.Event.CloseDown, (TimeSpan?)null));

        return bootEvents.Concat(restartShutdownEvents).Concat(offlineServiceEvents).Concat(onlineServiceEvents);
    }

    /// <summary>
    /// Method to normalize connectivity events into (Time, Event) tuples
    /// </summary>
    /// <param name="fromTime"></param>
    /// <param name="toTime"></param>
    /// <param name="type"></param>
    /// <param name="connections"></param>
    /// <param name="connectionChanges"></param>
    /// <returns></returns>
    private IEnumerable<(DateTimeOffset Time, StateTimeEstimationHelper.Event Event, TimeSpan? Delay)> NormalizeConnectivityEvents(DateTimeOffset fromTime, DateTimeOffset toTime, AudioJackConnectivityData.Types.ConnectionType type, IEnumerable<CollectionSample<AudioJackConnectivity>> connections, IEnumerable<CollectionSample<AudioJackConnectivityChangeEvent>> connectionChanges)
    {
        var from = fromTime.ToTimestamp();
        var to = toTime.ToTimestamp();

        // Polled samples become State1 (connected) or State2 (disconnected). A null IsConnected counts as
        // disconnected.
        var connected = connections.Where(x => x.Data.Data.Timestamp >= from && x.Data.Data.Timestamp <= to && x.Data.Data.Type == type).Select(x => (x.Data.Data.Timestamp.ToDateTimeOffset(), x.Data.Data.IsConnected.GetValueOrDefault() ? StateTimeEstimationHelper.Event.State1 : StateTimeEstimationHelper.Event.State2, (TimeSpan?)null));
        // Change events map to the transitions State2ToState1 and State1ToState2, not to states, so the
        // helper can treat them differently from polled samples. A null IsConnected counts as
        // negative.
        var connectionChangeEvents = connectionChanges.Where(x => x.Data.Data.Timestamp >= from && x.Data.Data.Timestamp <= to && x.Data.Data.Type == type).Select(x => (x.Data.Data.Timestamp.ToDateTimeOffset(), x.Data.Data.IsConnected.GetValueOrDefault() ? StateTimeEstimationHelper.Event.State2ToState1 : StateTimeEstimationHelper.Event.State1ToState2, (TimeSpan?)null));
        return connected.Concat(connectionChangeEvents);
    }

    private Dictionary<AudioJackConnectivityData.Types.ConnectionType, (StateTimeEstimationHelper.StateContext Connected, StateTimeEstimationHelper.StateContext Disconnected, StateTimeEstimationHelper.StateContext NotKnown)> GenerateEstimations(DateTimeOffset fromTime, DateTimeOffset toTime, IEnumerable<AudioJackConnectivityData.Types.ConnectionType> connTypes, AudioJackConnectivityAnalyzerDependencies dependencies)
    {
        // This is a lazy query that is enumerated again for each jack type. It is built once and
        // reused, which is safe because it depends only on the time window.
        var systemEvents = NormalizeSystemEvents(fromTime, toTime, dependencies.OsBootInfo, dependencies.OsRestartShutdownInfo, dependencies.ServiceStatus);
        // A fresh ServiceStatus instance is created only to read its metadata's default collection
        // interval.
        var serviceInterval = new ServiceStatus().Metadata.DefaultCollectionInterval;

        // The result holds one entry per requested type. ToDictionary throws on a duplicate key,
        // and the caller prevents that with Distinct.
        return connTypes.ToDictionary(connType => connType, connType =>
        {
            var connectionEvents = NormalizeConnectivityEvents(fromTime, toTime, connType, dependencies.ConnectivityData, dependencies.ConnectivityChangeEventData);
            // The system events are merged into every jack type's stream. The connectivity events
            // are filtered to the single type in the current key.
            var events = connectionEvents.Concat(systemEvents);
            // The service's default collection interval is passed as the interval the helper uses
            // for the service-status samples.
            return StateTimeEstimationHelper.Estimate(fromTime, toTime, events, serviceInterval, s => _log.Trace(s));
        });
    }

    /// <summary>
    /// Method to generate audio jack connectivity result from given estimated length of states
    /// </summary>
    /// <param name="estimations"></param>
    /// <returns></returns>
    private List<AudioJackConnectivityAnalysis> GenerateAnalyses(Dictionary<AudioJackConnectivityData.Types.ConnectionType, (StateTimeEstimationHelper.StateContext Connected, StateTimeEstimationHelper.StateContext Disconnected, StateTimeEstimationHelper.StateContext NotKnown)> estimations)
    {
        double effectiveHours = 0;
        var analyses = new List<AudioJackConnectivityAnalysis>();
        foreach (var x in estimations)
        {
            var (connected, disconnected, notKnown) = x.Value;
            // Session lengths are summed as TotalHours, so this and the sums below are hours. A
            // jack type with zero connected time gets no result at all, so it also does not
            // contribute to the shared effective duration.
            var connectedSecs = connected.Sessions.Sum(s => s.EstimatedLength.TotalHours);
            if (connectedSecs == 0)
            {
                // If no results remain, the effective duration stays at 0.
                continue;
            }

            var disconnectedSecs = disconnected.Sessions.Sum(s => s.EstimatedLength.TotalHours);
            // A missing not-known context is counted as 0 hours.
            var notKnownSecs = notKnown?.Sessions.Sum(s => s.EstimatedLength.TotalHours) ?? 0;
            var totalSecs = connectedSecs + disconnectedSecs + notKnownSecs;
            // The effective duration is the largest covered total across the reported types, not a
            // sum. For example, totals of 20.5 h and 23 h give 23 h for every result.
            effectiveHours = Math.Max(effectiveHours, totalSecs);

            var analysis = new AudioJackConnectivityAnalysis
            {
                TotalUsageDuration = Google.Protobuf.WellKnownTypes.Duration.FromTimeSpan(TimeSpan.FromHours(connectedSecs)),
                Type = x.Key
            };
            analyses.Add(analysis);
        }

        // Since we know the analysis is seeded with one effective interval, we'll just set this ONCE.
        var effectiveDuration = Google.Protobuf.WellKnownTypes.Duration.FromTimeSpan(TimeSpan.FromHours(effectiveHours));
        // Every returned analysis carries the same effective duration, and it can only be set
        // after all types have been summed. On an empty list this does nothing.
        analyses.ForEach(x => x.EffectiveDuration = effectiveDuration);

        return analyses;
    }

    /// <summary>
    ///  This method is configured as analysis method and analyses the audio jack connectivity data
    ///  and its dependencies.
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="fromTime"></param>
    /// <param name="toTime"></param>
    /// <param name="dependencies"></param>
    /// <param name="ct">The cancellation token</param>
    /// <returns></returns>
    [AnalysisMethod]
    private List<AnalysisDatatypeItem<AudioJackConnectivityAnalysis>> AnalyzeAudioJackConnectivityData(Sdk.Common.Identifiers.ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, AudioJackConnectivityAnalyzerDependencies dependencies, CancellationToken ct)
    {
        CheckDependencyAvailability(fromTime, toTime, dependencies);


        // The jack types come from both sources, so a type that appears only in change events is
        // still analysed. The types are not limited to the time window.
        var connTypes = dependencies.ConnectivityData.Select(x => x.Data.Data.Type).Concat(dependencies.ConnectivityChangeEventData.Select(x => x.Data.Data.Type)).Distinct();
        if (itemId.IsSpecific)
        {
            // A specific item id must equal the prefix plus the enum name of a type, for example a
            // type whose name is X matches the id "AudioJack_X".
            connTypes = connTypes.Where(x => itemId == new Sdk.Common.Identifiers.ItemId($"{AudioJackConnectivityAnalyzer.ItemIdPrefix}{x.ToString()}"));
            // If no known type matches the requested item, the call throws instead of returning an
            // empty list.
            if (!connTypes.Any())
            {
                throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
            }
        }

        var estimations = GenerateEstimations(fromTime, toTime, connTypes, dependencies);

        var analyses = GenerateAnalyses(estimations);

        // All items in one call share a single creation timestamp.
        var now = DateTimeOffset.UtcNow;
        // The item id is rebuilt with the same prefix-and-name format used for matching, so a
        // result can be requested again by the id it was given.
        return analyses.Select(x => new AnalysisDatatypeItem<AudioJackConnectivityAnalysis>(x, new Sdk.Common.Identifiers.ItemId($"{AudioJackConnectivityAnalyzer.ItemIdPrefix}{x.Type}"), now)).ToList();
    }


    /// <summary>
    /// Record to hold the dependency for audio jack connectivity analyzer.
    /// </summary>
    /// <param name="OsBootInfo">It is dependency on OsBootInfo to get when OS booted</param>
    /// <param name="OsRestartShutdownInfo">It is dependency on OsRestartShutdownInfo  to get when OS has been restarted</param>
    /// <param name="ServiceStatus">It is a dependency on ServiceStatus to track no connection happen due to service is down</param>
    /// <param name="ConnectivityData">It is the dependency for connectivity data</param>
    /// <param name="ConnectivityChangeEventData">It is the dependency for connectivity change event data</param>
    [AnalysisDependencies]
    private record AudioJackConnectivityAnalyzerDependencies(
        IEnumerable<CollectionSample<OsBootInfo>> OsBootInfo,
        IEnumerable<CollectionSample<OsRestartShutdownInfo>> OsRestartShutdownInfo,
        IEnumerable<CollectionSample<ServiceStatus>> ServiceStatus,
        IEnumerable<CollectionSample<AudioJackConnectivity>> ConnectivityData,
        IEnumerable<CollectionSample<AudioJackConnectivityChangeEvent>> ConnectivityChangeEventData)
    {}
}
