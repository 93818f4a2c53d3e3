/*
 * Summarizes logical drive activity and free space for each drive over a time window.
 * RunLogicalDriveAnalysis rejects empty input, keeps samples timestamped between fromTime and
 * toTime, groups them by item id and passes each group to AnalyzeLogicalDrive. Any drive whose
 * analysis throws is logged and skipped. AnalyzeLogicalDrive reduces three per-sample values to
 * average, maximum and minimum, and leaves a block null when no sample carries its value.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using System.Linq;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Client.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
// ReSharper disable once RedundantUsingDirective

namespace Torritix.TechHub.Plugins
{
    public partial class StorageAnalyzer
    {
        /// <summary>
        /// Logged at error level for each failing drive, with the exception sent to the debug log.
        /// </summary>
        private const string LogicalDriveAnalysisErrorMsg = "Error during logical drive analysis";

        [AnalysisDependencies]
        private record LogicalDriveAnalyzerDependencies(IEnumerable<CollectionSample<LogicalDriveDynamicInfo>> LogicalDriveDynamicInfo);

        [AnalysisMethod]
        private List<AnalysisDatatypeItem<LogicalDriveAnalysis>> RunLogicalDriveAnalysis(
            ItemId itemId,
            DateTimeOffset fromTime,
            DateTimeOffset toTime,
            LogicalDriveAnalyzerDependencies dependencies,
            CancellationToken ct)
        {
            // A null dependencies record or an empty sample set throws. The window filter comes
            // after this check, so input that lies entirely outside the window returns an empty
            // list instead.
            if (dependencies?.LogicalDriveDynamicInfo.Any() != true)
            {
                throw new InsufficientAnalyticsDependenciesException(
                    "Not enough LogicalDriveDynamicInfo");
            }

            _log.Trace($"{nameof(RunLogicalDriveAnalysis)}: Analyze logical drive dynamic data with itemID = \"{itemId}\", fromTime = {fromTime}, toTime = {toTime}");
            List<AnalysisDatatypeItem<LogicalDriveAnalysis>> result = new();
            foreach ((ItemId itemIdLocal, List<CollectionSample<LogicalDriveDynamicInfo>> samples) in GroupSamplesByItemId(dependencies.LogicalDriveDynamicInfo.Where(x=>x.Timestamp.Between(fromTime, toTime)).ToList()))
            {
                _log.Debug($"{nameof(RunLogicalDriveAnalysis)}: Get itemId : {itemIdLocal}");
                try
                {
                    // Each result carries the drive's item id and the current UTC time as its
                    // timestamp.
                    result.Add(
                        new(
                            AnalyzeLogicalDrive(samples),
                            itemIdLocal,
                            DateTimeOffset.UtcNow));
                }
                catch (Exception e)
                {
                    _log.Error(LogicalDriveAnalysisErrorMsg)
                         .Debug(e, $"When Parsing \"{itemIdLocal}\"");
                }
            }

            return result;
        }

        private LogicalDriveAnalysis AnalyzeLogicalDrive(IEnumerable<CollectionSample<LogicalDriveDynamicInfo>> samples)
        {
            // An empty group throws, which the caller's catch logs before moving on to the next
            // drive.
            if (samples == null || !samples.Any())
            {
                throw new InsufficientAnalyticsDependenciesException("AnalyzeLogicalDrive - samples for LogicalDriveDynamicInfo is not valid");
            }
            
            // These queries are lazy, so each Any, Average, Max and Min below walks samples again.
            // Samples lacking a value are dropped, and values are cast to int.
            IEnumerable<int>? idleTimePctValues = samples.Where(x => x.Data.PercentIdleTime != null)
                                                          .Select(x => (int)x.Data.PercentIdleTime!.Value);
            IEnumerable<int>? busyPctValues = samples.Where(x => x.Data.PercentBusyTime != null)
                                                     .Select(x => (int)x.Data.PercentBusyTime!.Value);
            IEnumerable<int>? freeSpaceMbValues = samples.Where(x => x.Data.FreeSpaceInMB != null)
                                                         .Select(x => (int)x.Data.FreeSpaceInMB!.Value);
            
            // FreePercent is filled from the PercentIdleTime values and BusyPercent from the
            // PercentBusyTime values. For free space values of 100, 200 and 300 MB, the block
            // holds average 200, maximum 300 and minimum 100. Latest is taken from the newest
            // sample by timestamp and is null when that sample has no free space value, even if
            // older ones do.
            return new LogicalDriveAnalysis
            {
                FreePercent = idleTimePctValues != null && idleTimePctValues.Any() ? new()
                {
                    Average = (float)idleTimePctValues.Average(),
                    Maximum = idleTimePctValues.Max(),
                    Minimum = idleTimePctValues.Min()
                }: null,

                BusyPercent = busyPctValues != null && busyPctValues.Any() ? new()
                {
                    Average = (float)busyPctValues.Average(),
                    Maximum = busyPctValues.Max(),
                    Minimum = busyPctValues.Min()
                }: null,

                FreeSpaceInMB = freeSpaceMbValues != null && freeSpaceMbValues.Any() ? new()
                {
                    Average = (float)freeSpaceMbValues.Average(),
                    Maximum = freeSpaceMbValues.Max(),
                    Minimum = freeSpaceMbValues.Min(),
                    Latest = samples.OrderByDescending(x => x.Timestamp)
                                                                  .First().Data?.FreeSpaceInMB
                }: null
            };
        }
    }
}
