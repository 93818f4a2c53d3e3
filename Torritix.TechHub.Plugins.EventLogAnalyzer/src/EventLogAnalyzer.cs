/*
 * Turns collected samples of three kinds (operating-system uptime info, Wi-Fi connect events and
 * wireless security events) into one analysis item per kind. Each analysis method follows the same
 * path: it rejects missing dependencies and keeps samples whose item id matches (or any sample
 * when the requested id is "all") that have non-null data and a timestamp inside the requested
 * window. It then copies their payloads into a new analysis object. The three methods share no
 * state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.AnalyticsDatatypes;
using System.Threading;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins;

using BaseAnalyzer = BaseAnalyzerPlugin;


/// <summary>
/// EventLog Analyzer Plugin
/// </summary>
/// <param name="agent"> Framework agent </param>
[DtpPlugin(Id, Name, Description)]
public class EventLogAnalyzer(IAgent agent) : BaseAnalyzer(LogId)
{
    /// <summary>
    /// Passed with Name and Description to the plugin attribute; LogId instead goes to the base
    /// constructor.
    /// </summary>
    private const string Id = "{5612a54d-4e35-4699-a3d9-9b70854d0470}";
    private const string Name = "EventLog Analyzer Plugin";
    private const string LogId = "ELogAnlz";
    private const string Description = "Analyze the data related to event log";


    /// <summary>
    /// The single nullable property carries the input samples, so the analysis method must handle a
    /// null record, a null sequence or an empty sequence.
    /// </summary>
    [AnalysisDependencies]
    private record OperatingSystemUptimeAnalysisConsumingData(
        IEnumerable<CollectionSample<OperatingSystemUptimeInfo>>? OperatingSystemUptimeInfo);

    [AnalysisMethod]
    private List<AnalysisDatatypeItem<OperatingSystemUptimeAnalysis>> AnalyzeOperatingSystemUptimeInfoData(
        ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime,
        OperatingSystemUptimeAnalysisConsumingData? dependencies, CancellationToken cancellationToken)
    {
        // The pattern "?.Any() != true" treats a null record, a null sequence and an empty
        // sequence alike, all raising the insufficient-dependencies exception.
        if (dependencies?.OperatingSystemUptimeInfo?.Any() != true)
            throw new InsufficientAnalyticsDependenciesException(
                $"Lack of OperatingSystemUptimeInfo data.");

        // Both time bounds are inclusive: with toTime 12:00, a sample stamped exactly 12:00 is
        // kept. The query is deferred, so it is evaluated once by Any below and again by AddRange.
        var uptimeInfos = dependencies.OperatingSystemUptimeInfo
            .Where(sample => (itemId.IsAll || sample.ItemId == itemId) &&
                            sample.Data != null &&
                            sample.Timestamp >= fromTime &&
                            sample.Timestamp <= toTime)
            ?.Select(x => x.Data);

        // A different exception from above: input existed, but nothing survived the item, null and
        // time filters.
        if (uptimeInfos?.Any() != true)
            throw new DtpException($"No OperatingSystemUptimeInfo is found, abort the analysis.");

        // Simply combining all data is enough. No complicated analysis work here.
        var data = new OperatingSystemUptimeAnalysis();
        // Payloads are appended in the order the input sequence yields them; timestamps and item
        // ids of the samples are dropped.
        data.HistoricalData.AddRange(uptimeInfos);
        // The result always holds exactly one item with a fixed id ending in "_0", stamped with
        // the current UTC time rather than any sample time.
        return new List<AnalysisDatatypeItem<OperatingSystemUptimeAnalysis>>
        {
            new(data, new ItemId($"OperatingSystemUptimeAnalysis_0"),DateTimeOffset.UtcNow),

        };
    }

    [AnalysisDependencies]
    private record WiFiConnectAnalysisConsumingData(IEnumerable<CollectionSample<WiFiConnectEvent>>? WiFiConnectEvent);

    /// <summary>
    /// Same flow as the uptime analysis, applied to Wi-Fi connect events.
    /// </summary>
    [AnalysisMethod]
    private List<AnalysisDatatypeItem<WiFiConnectAnalysis>> AnalyzeWiFiConnectEventData(
        ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime,
        WiFiConnectAnalysisConsumingData? dependencies, CancellationToken cancellationToken)
    {
        if (dependencies?.WiFiConnectEvent?.Any() != true)
            throw new InsufficientAnalyticsDependenciesException(
                $"Lack of WiFiConnectEvent data.");

        var wiFiConnectEvents = dependencies.WiFiConnectEvent
            .Where(sample => (itemId.IsAll || sample.ItemId == itemId) &&
                            sample.Data != null &&
                            sample.Timestamp >= fromTime &&
                            sample.Timestamp <= toTime)
            ?.Select(x => x.Data);

        // Raised when Wi-Fi events exist but none match the item id and time window.
        if (wiFiConnectEvents?.Any() != true)
            throw new DtpException($"No WiFiConnectEvent is found, abort the analysis.");

        // Simply combining all data is enough. No complicated analysis work here.
        var data = new WiFiConnectAnalysis();
        data.HistoricalData.AddRange(wiFiConnectEvents);
        return new List<AnalysisDatatypeItem<WiFiConnectAnalysis>>
        {
            new(data, new ItemId($"WiFiConnectAnalysis_0"),DateTimeOffset.UtcNow),

        };
    }

    [AnalysisDependencies]
    private record WirelessSecurityAnalysisConsumingData(
        IEnumerable<CollectionSample<WirelessSecurityEvent>>? WirelessSecurityEvent);

    /// <summary>
    /// Same flow again, for wireless security events.
    /// </summary>
    [AnalysisMethod]
    private List<AnalysisDatatypeItem<WirelessSecurityAnalysis>> AnalyzeWirelessSecurityEventData(
        ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime,
        WirelessSecurityAnalysisConsumingData? dependencies, CancellationToken cancellationToken)
    {
        if (dependencies?.WirelessSecurityEvent?.Any() != true)
            throw new InsufficientAnalyticsDependenciesException(
                $"Lack of WirelessSecurityEvent data.");

        var wirelessSecurityEvents = dependencies.WirelessSecurityEvent
            .Where(sample => (itemId.IsAll || sample.ItemId == itemId) &&
                            sample.Data != null &&
                            sample.Timestamp >= fromTime &&
                            sample.Timestamp <= toTime)
            ?.Select(x => x.Data);

        // Raised when wireless security events exist but none pass the filters.
        if (wirelessSecurityEvents?.Any() != true)
            throw new DtpException($"No WirelessSecurityEvent is found, abort the analysis.");

        // Simply combining all data is enough. No complicated analysis work here.
        var data = new WirelessSecurityAnalysis();
        // Matching events are appended in input order into the single analysis item returned
        // below.
        data.HistoricalData.AddRange(wirelessSecurityEvents);
        return new List<AnalysisDatatypeItem<WirelessSecurityAnalysis>>
        {
            new(data, new ItemId($"WirelessSecurityAnalysis_0"),DateTimeOffset.UtcNow),

        };
    }
}
