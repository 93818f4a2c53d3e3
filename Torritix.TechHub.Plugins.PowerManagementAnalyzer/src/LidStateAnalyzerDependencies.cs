using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;

namespace Torritix.TechHub.Plugins
{
    public partial class PowerManagementAnalyzer
    {

        /// <summary>
        /// Contains the dependencies required for lid state analysis.
        /// </summary>
        [AnalysisDependencies]
        private record LidStateAnalyzerDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<OsBootInfo>> OsBootInfo,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<OsRestartShutdownInfo>> OsRestartShutdownInfo,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<ServiceStatus>> ServiceStatus,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<LidState>> LidState,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<LidStateChangeEvent>> LidEvent);
    }
}
