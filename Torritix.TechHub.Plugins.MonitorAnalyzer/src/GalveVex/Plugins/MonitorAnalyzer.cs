/*
 * Computes, per display item, the average built-in display brightness separately for time spent on
 * adapter power and on battery. RunBrightnessAnalysis first requires a non-empty sample set. It
 * then keeps only samples whose timestamp falls in the requested window, groups them by item id
 * and passes each group to AnalyzeBrightness. A failure for one item is logged and skipped, so the
 * remaining items still produce results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using PowerStatus = Torritix.TechHub.Datatypes.PowerStatus;


namespace Torritix.GalveVex.Plugins;

public partial class MonitorAnalyzer
{
    private const string BrightnessAnalysisErrorMsg = "Error during brightness analysis";

    [AnalysisMethod]
    private List<AnalysisDatatypeItem<BrightnessAnalysis>> RunBrightnessAnalysis(
        ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime,
        BrightnessAnalyzerDependencies dependencies, CancellationToken ct)
    {
        // A null dependency record and an empty sample list both throw here. Samples that are
        // present but all outside the time window do not throw; they yield an empty result list.
        if (!(dependencies?.BuiltInDisplayInfo.Any() ?? false))
        {
            throw new InsufficientAnalyticsDependenciesException($"Not enough {nameof(BuiltInDisplayInfo)}");
        }

        _log.Trace($"{nameof(RunBrightnessAnalysis)}: Analyze {nameof(BuiltInDisplayInfo)} with itemID = \"{itemId}\", fromTime = {fromTime}, toTime = {toTime}");

        var results = new List<AnalysisDatatypeItem<BrightnessAnalysis>>();

        // Time filtering happens before grouping, so an item whose samples all fall outside the
        // window gets no result entry at all.
        foreach (var kvp in GroupSamplesByItemId(dependencies.BuiltInDisplayInfo.Where(x => x.Timestamp.Between(fromTime, toTime)).ToList()))
        {
            _log.Debug($"{nameof(RunBrightnessAnalysis)}: Get itemId : {kvp.Key}, data count : {kvp.Value.Count}");
            try
            {
                // Each result is stamped with the current UTC time, not with any sample's
                // timestamp.
                results.Add(new AnalysisDatatypeItem<BrightnessAnalysis>(AnalyzeBrightness(kvp.Value), kvp.Key, DateTimeOffset.UtcNow));
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so one failing item does not discard
                // results already built for other items.
                _log.Error(BrightnessAnalysisErrorMsg).Debug(ex, $"When Parsing \"{kvp.Key}\"");
            }
        }

        return results;
    }

    /// <summary>
    /// Averages the current display brightness data (on adapter and on battery) to get a general monitor brightness state
    /// </summary>
    private BrightnessAnalysis AnalyzeBrightness(IEnumerable<CollectionSample<BuiltInDisplayInfo>> samples)
    {
        // Unlikely to reach here with no samples, but safeguard as error will attache the ID to the correct monitor
        if (samples == null || !samples.Any())
        {
            // Throwing here lets the caller's catch log the error against this item's key.
            throw new InsufficientAnalyticsDependenciesException("AnalyzeBrightness - samples for BuiltInDisplayInfo is not valid");
        }

        // Group by power status
        var groupByPowerStatus = samples
            .Where(x => x.Data != null) // Exclude stale data
            .Select(x => x.Data)
            .GroupBy(x => x.PowerStatus, x => (int)x.Brightness!.Value)
            .ToDictionary(x => x.Key, x => x.ToList());

        // Extract brightness values for Adapter and Battery
        groupByPowerStatus.TryGetValue(PowerStatus.AdapterConnected, out var onAdapterBrightness);
        // Power states other than these two are grouped but ignored. A state with no samples
        // leaves its list null, and its average becomes null. For example, adapter samples of 40
        // and 60 with no battery samples set only BrightnessAvgOnAdapter.
        groupByPowerStatus.TryGetValue(PowerStatus.OnBattery, out var onBatteryBrightness);

        return new BrightnessAnalysis
        {
            BrightnessAvgOnAdapter = onAdapterBrightness?.Any() == true
                ? (float?)NumericalMeasureHelper.ComputeStatistics(onAdapterBrightness).Average
                : null,
            BrightnessAvgOnBattery = onBatteryBrightness?.Any() == true
                ? (float?)NumericalMeasureHelper.ComputeStatistics(onBatteryBrightness).Average
                : null
        };
    }
}
