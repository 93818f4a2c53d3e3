namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Linq;
    using Torritix.TechHub.AnalyticsDatatypes;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Metadata;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
    using Torritix.Client.Framework.Interfaces;

    [DtpPlugin(Id, Name, Description)]
    public class IntegratedGpuAnalyzer : BaseAnalyzerPlugin
    {
        private const string Id = "{ea729277-4b34-4443-84f0-605f9824cb1f}";
        private const string Name = "Integrated GPU Analyzer Plugin";
        private const string LogId = "IGPUAnlz";
        private const string Description = "Analyze the data related to Integrated GPU";

        public IntegratedGpuAnalyzer(IAgent agent): base(LogId)
        {
        }

        /// <summary>
        /// Groups readings per item within the inclusive range fromTime to toTime and returns one
        /// analysis for each item that has at least one usable reading.
        /// </summary>
        [AnalysisMethod]
        private List<AnalysisDatatypeItem<IntegratedGpuAnalysis>> AnalyzeIntegratedGpuData(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IntegratedGpuAnalysisConsumingData? dependencies, CancellationToken ct)
        {
            // Check for the null value of dependencies and raise an exception if it is null
            if (dependencies is null)
            {
                throw new ArgumentException("dependencies: input data for analysis is null");
            }

            // Create a dictionary to group the data per item. Weed out data not meant to be analyzed (outside of the range, or empty data, etc)
            Dictionary<ItemId, IntegratedGpuDataProcessor> iGpuMap = new();
            // An item id meaning all items skips the per-item filter, so every item in the
            // dependencies is analysed.
            bool isAnyItem = itemId.IsAll;

            // Samples without Info, or with all three engine values null, are dropped here, so a
            // processor is only created for an item that has at least one usable value.
            dependencies.IntegratedGpuData.Where(sample => (isAnyItem || (sample.ItemId == itemId)) && sample.Data?.Info is not null && (sample.Data.Info.GfxEngineUtilization.HasValue || sample.Data.Info.MediaEngineUtilization.HasValue || sample.Data.Info.RenderEngineUtilization.HasValue) && (sample.Timestamp >= fromTime) && (sample.Timestamp <= toTime)).ForEach(sample =>
            {
                // For each data, go through the Data/Info, and feed them into the IntegratedGpuDataProcessor (which handles individual items, and the multiple data therein)
                iGpuMap.TryAdd(sample.ItemId, new IntegratedGpuDataProcessor());
                // The filter above has already checked that Data is not null, which is why the
                // null-forgiving operator is safe to use here.
                iGpuMap[sample.ItemId].Process(sample.Data!, sample.Timestamp);
            });

            // Each result is stamped with the time of analysis in UTC, not the time of the latest
            // reading.
            return iGpuMap.Select(pair => new AnalysisDatatypeItem<IntegratedGpuAnalysis>(pair.Value.Result, pair.Key, DateTime.UtcNow)).ToList();
        }

        /// <summary>
        /// The host fills this record with the collected integrated GPU samples that the analysis
        /// method consumes.
        /// </summary>
        [AnalysisDependencies]
        private record IntegratedGpuAnalysisConsumingData(IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<IntegratedGpuData>> IntegratedGpuData);
    }
}
