using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;

namespace Torritix.TechHub.Plugins
{
    public partial class PowerManagementAnalyzer
    {

        /// <summary>
        /// Contains the dependencies required for battery session analysis.
        /// </summary>
        /// <param name="OsBootInfo">OS boot information samples</param>
        /// <param name="OsRestartShutdownInfo">OS restart and shutdown information samples</param>
        /// <param name="ServiceStatus">Analytics telemetry status samples</param>
        /// <param name="PowerSource">Battery power status samples</param>
        /// <param name="PowerEvent">Change of power status samples</param>
        [AnalysisDependencies]
        private record BatterySessionAnalyzerDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<OsBootInfo>> OsBootInfo,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<OsRestartShutdownInfo>> OsRestartShutdownInfo,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<ServiceStatus>> ServiceStatus,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<PowerSource>> PowerSource,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<PowerSourceChangeEvent>> PowerEvent);
    }
}
