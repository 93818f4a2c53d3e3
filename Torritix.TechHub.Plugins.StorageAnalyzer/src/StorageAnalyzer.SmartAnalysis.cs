/*
 * Summarizes disk temperature and keeps the latest SMART data for each disk over a time window,
 * drawing on both SATA SMART samples and NVMe health samples. RunSmartAnalysis filters each source
 * to the window, groups both by item id and walks the union of their ids, so a disk seen in only
 * one source is still analyzed. AnalyzeSmartInfo prefers SATA temperatures and falls back to NVMe
 * ones, then builds statistics and a percentage histogram from them. A disk with no usable
 * temperature in either source throws, is logged and is left out of the result.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using System.Linq;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Client.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
// ReSharper disable once RedundantUsingDirective

namespace Torritix.TechHub.Plugins
{
    public partial class StorageAnalyzer
    {
        /// <summary>
        /// Logged at error level for each disk whose analysis throws.
        /// </summary>
        private const string SmartAnalysisErrorMsg = "Error during SMART NVMe analysis";

        [AnalysisDependencies]
        private record SmartAnalyzerDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo,
            IEnumerable<CollectionSample<SmartNvmeInfo>> SmartNvmeInfo);

        [AnalysisMethod]
        private List<AnalysisDatatypeItem<SmartAnalysis>> RunSmartAnalysis(
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            SmartAnalyzerDependencies dependencies,
            CancellationToken ct)
        {
            _log.Trace($"{nameof(RunSmartAnalysis)}: Analyze collection data with itemID = \"{itemId}\", fromTime = {fromTime}, toTime = {toTime}");
            List<AnalysisDatatypeItem<SmartAnalysis>> result = new();
            // Both sources are filtered to the same window before grouping, so the per-id lookups
            // below only see in-window samples.
            Dictionary<ItemId, List<CollectionSample<SmartDynamicInfo>>> smartInfoByItemId = 
                GroupSamplesByItemId(dependencies.SmartDynamicInfo.Where(x => x.Timestamp.Between(fromTime, toTime)).ToList());
            Dictionary<ItemId, List<CollectionSample<SmartNvmeInfo>>> smartNvmeInfoByItemId =
                GroupSamplesByItemId(dependencies.SmartNvmeInfo.Where(x => x.Timestamp.Between(fromTime, toTime)).ToList());

            // Distinct removes ids present in both dictionaries, so each disk yields at most one
            // result.
            foreach (ItemId itemIdLocal in smartInfoByItemId.Keys.Concat(smartNvmeInfoByItemId.Keys).Distinct())
            {
                _log.Debug($"{nameof(RunSmartAnalysis)}: Get itemId: {itemIdLocal}");
                try
                {
                    // TryGetValue leaves a null list for a source that has no samples for this id;
                    // AnalyzeSmartInfo accepts either list being null.
                    result.Add(
                        new(
                            AnalyzeSmartInfo(
                                smartInfoByItemId.TryGetValue(itemIdLocal, out List<CollectionSample<SmartDynamicInfo>>? smartSamples)? smartSamples : null,
                                smartNvmeInfoByItemId.TryGetValue(itemIdLocal, out List<CollectionSample<SmartNvmeInfo>>? nvmeSamples)? nvmeSamples : null
                            ),
                            itemIdLocal,
                            DateTimeOffset.UtcNow));
                }
                catch (Exception e)
                {
                    _log.Error(SmartAnalysisErrorMsg)
                         .Debug(e, $"When Parsing \"{itemIdLocal}\"");
                }
            }

            return result;
        }

        private SmartAnalysis AnalyzeSmartInfo(List<CollectionSample<SmartDynamicInfo>>? smartSamples, 
            List<CollectionSample<SmartNvmeInfo>>? nvmeSamples)
        {
            // Stays Sata unless the NVMe fallback below supplies the temperatures.
            DiskType diskType = DiskType.Sata;
            IEnumerable<int>? temperatures = smartSamples?.Where(x => x.Data.Temperature.RawValue != null)
                                         .Select(x => (int)x.Data.Temperature.RawValue!.Value);
            if (temperatures == null || !temperatures.Any())
            {
                // No temperature data from SATA disks, check for NVMe, which should have the value
                _log.Debug($"{nameof(AnalyzeSmartInfo)} - Temperature is not in SMART data; try NVMe data, Collection ItemId");
                // NVMe composite temperature is in Kelvin; subtracting 273 gives approximate
                // Celsius, so 308 becomes 35.
                temperatures = nvmeSamples?.Where(x => x.Data.HealthInfo.CompositeTemperature != null)
                                           .Select(x => x.Data.HealthInfo.CompositeTemperature!.Value - 273);
                if (temperatures == null || !temperatures.Any())
                {
                    throw new InsufficientAnalyticsDependenciesException("AnalyzeSmartInfo - no valid SMART/NVMe sample for analysis");
                }

                diskType = DiskType.Nvme;
            }

            // temperatures is lazy, so ComputeStatistics and Count each re-run the query over the
            // sample list.
            NumericalMeasureHelper.StatisticsResult<int> tempStats = NumericalMeasureHelper.ComputeStatistics(temperatures);
            int sampleCount = temperatures.Count();
            // Each bucket share is the count returned for that range times 100f, divided by
            // sampleCount. The float literal keeps the division fractional, so 1 of 3 samples
            // gives 33.33 rather than 0. The latest SATA and NVMe records are each filled from
            // whichever lists are present, regardless of Type.
            return new SmartAnalysis
            {
                TemperatureAverage = (float?)tempStats.Average,

                TemperatureStandardDeviation = (float?)tempStats.StandardDeviation,
                TemperatureMax = tempStats.Max,
                TemperatureMin = tempStats.Min,
                Temperature0To30InPct = NumericalMeasureHelper.SumInRange(tempStats.Distribution, 0, 30) * 100f / sampleCount,
                Temperature31To40InPct = NumericalMeasureHelper.SumInRange(tempStats.Distribution, 31, 40) * 100f / sampleCount,
                Temperature41To50InPct = NumericalMeasureHelper.SumInRange(tempStats.Distribution, 41, 50) * 100f / sampleCount,
                Temperature51To60InPct = NumericalMeasureHelper.SumInRange(tempStats.Distribution, 51, 60) * 100f / sampleCount,
                Temperature61To70InPct = NumericalMeasureHelper.SumInRange(tempStats.Distribution, 61, 70) * 100f / sampleCount,
                Temperature71To80InPct = NumericalMeasureHelper.SumInRange(tempStats.Distribution, 71, 80) * 100f / sampleCount,
                TemperatureGreaterThan80InPct = NumericalMeasureHelper.SumOverRange(tempStats.Distribution, 80) * 100f / sampleCount,
                Type = diskType,
                SataSmartLatestInfo = (smartSamples?.OrderByDescending(x => x.Timestamp).FirstOrDefault())?.Data,
                NvmeSmartLatestInfo = (nvmeSamples?.OrderByDescending(x => x.Timestamp).FirstOrDefault())?.Data
            };
        }
    }
}
