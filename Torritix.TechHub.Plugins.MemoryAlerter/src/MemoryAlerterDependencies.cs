using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    public partial class MemoryAlerter
    {
        #region Memory DIMM change

        /// <summary>
        /// Alert Dependencies for Memory DIMM Change Detection
        /// </summary>
        /// <remarks>
        /// Latest Dimm Info
        /// </remarks>
        [AlertDependencies]
        private record MemoryDimmChangeDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<Metadata.AlertDatatypeMetadata>.CollectionSample<DimmInfo>>
                DimmInfo);
        #endregion

        #region Memory Size Change

        /// <summary>
        /// Alert Dependencies for Memory Size Change Detection
        /// </summary>
        /// <remarks>
        /// Memory Size
        /// </remarks>
        [AlertDependencies]
        private record MemorySizeChangeDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<Metadata.AlertDatatypeMetadata>.CollectionSample<MemoryStaticInfo>>
                MemoryStaticInfo);

        #endregion

        #region Paging High Activity 

        /// <summary>
        /// Alert Paging High Activity Detection
        /// </summary>
        /// <remarks>
        /// Battery Session Analysis
        /// Memory Analysis
        /// </remarks>
        [AlertDependencies]
        private record MemoryHighActivityDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<Metadata.AlertDatatypeMetadata>.AnalysisSample<BatterySessionAnalysis>> BatterySessionAnalysis,
            IEnumerable<BaseAnalyticsMethodRegistration<Metadata.AlertDatatypeMetadata>.AnalysisSample<MemoryAnalysis>> MemoryAnalysis);

        #endregion
    }
}
