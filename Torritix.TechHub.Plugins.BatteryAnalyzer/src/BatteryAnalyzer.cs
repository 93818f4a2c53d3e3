/*
 * Filters the battery samples to the requested time window and item, then hands them to
 * AnalysisProcessHelper.PerformAnalysis with a factory lambda that builds a BatteryAnalysisProcess
 * from an item and this plugin's log.
 */
namespace Torritix.TechHub.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.TechHub.AnalyticsDatatypes;
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Identifiers;
    using Torritix.TechHub.Sdk.Exceptions;

    [DtpPlugin("{7402a473-84a3-4fb1-b369-0eddcb0a2a97}", "Battery Analyzer", "Analyze the data related to battery")]
    public class BatteryAnalyzer : BaseAnalyzerPlugin
    {
        private const string Id = "{7402a473-84a3-4fb1-b369-0eddcb0a2a97}";

        private const string Name = "Battery Analyzer";

        private const string LogId = "BattAnlz";

        private const string Description = "Analyze the data related to battery";

        public BatteryAnalyzer(IAgent agent)
            : base(LogId)
        {
        }

        [AnalysisMethod]
        private List<AnalysisDatatypeItem<BatteryAnalysis>> AnalyzeBatteryData(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, BatteryAnalysisConsumingData dependencies, CancellationToken ct)
        {
            // A null dependency record is an error, but a null DynamicData inside it is not: the
            // ?. makes dataInRange null, and that null is passed on unchanged.
            if (dependencies == null)
            {
                throw new DtpException($"input data for analysis is null");
            }

            var isAnyItem = itemId.IsAll;
            // Both time bounds are inclusive, and samples with a default Timestamp are dropped.
            // When itemId.IsAll is set, samples from every item pass.
            var dataInRange = dependencies.DynamicData?.Where(sample => sample.Timestamp != default && sample.Timestamp >= fromTime && sample.Timestamp <= toTime && (isAnyItem || sample.ItemId == itemId)).ToList();

            return AnalysisProcessHelper.PerformAnalysis<BatteryDynamicData, BatteryAnalysis>(dataInRange, item => new BatteryAnalysisProcess(item, _log));
        }

        /// <summary>
        /// Holds the data this analysis consumes: the stream of battery dynamic samples.
        /// </summary>
        [AnalysisDependencies]
        private record BatteryAnalysisConsumingData(IEnumerable<CollectionSample<BatteryDynamicData>> DynamicData);
    }
}
