using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.GalveVex.Plugins;

public partial class MonitorAnalyzer
{
    /// <summary>
    /// analysis monitor data of Monitor analytics method.
    /// </summary>
    /// <param name="itemId">The DCF item ID of the monitor </param>
    /// <param name="fromTime">Start of time-slice to analysis (from UTC time)</param>
    /// <param name="toTime">End of time-slice to analysis (from UTC time)</param>
    /// <param name="dependencies">Data needed to perform the analyses</param>
    /// <param name="ct">Cancellation-token to abort operation</param>
    [AnalysisMethod]
    private List<AnalysisDatatypeItem<MonitorAnalysis>> AnalyzeMonitorData(
        ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime,
        MonitorAnalysisConsumingData dependencies, CancellationToken ct)
    {
        if (dependencies is null)
        {
            throw new ArgumentException($"{nameof(dependencies)}: input data for analysis is null");
        }

        var monitorMap = new Dictionary<ItemId, MonitorDataProcessor>();
        // An "all" item ID turns off the per-item filter, so every monitor in the data gets its
        // own entry.
        var isAnyItem = itemId.IsAll;
        dependencies.MonitorData.Where(sample =>
        {
            if (!isAnyItem && sample.ItemId != itemId)
            {
                return false;
            }

            // A sample is kept only when it has data, all three size values and a timestamp inside
            // the window, bounds included.
            if (sample.Data == null)
            {
                return false;
            }

            if (!sample.Data.VerticalResolution.HasValue)
            {
                return false;
            }

            if (!sample.Data.HorizontalResolution.HasValue)
            {
                return false;
            }

            if (!sample.Data.DiagonalInInches.HasValue)
            {
                return false;
            }

            if (sample.Timestamp < fromTime || sample.Timestamp > toTime)
            {
                return false;
            }

            return true;
        })
        .ForEach(sample =>
        {
            // AnyItem Filter requires that we track each physical monitor, so assign a new Analysis structure for each
            monitorMap.TryAdd(sample.ItemId, new MonitorDataProcessor(sample.Data));
            // TryAdd keeps the processor built from a monitor's first kept sample. Later samples
            // only feed Process and never replace it, so each monitor has exactly one processor.
            monitorMap[sample.ItemId].Process(sample.Data, sample.Timestamp);
        });

        // Monitors with no kept sample never enter the map, so an empty window returns an empty
        // list rather than throwing.
        return monitorMap.Select(pair => new AnalysisDatatypeItem<MonitorAnalysis>(pair.Value.Result, pair.Key, DateTime.UtcNow)).ToList();
    }
}
