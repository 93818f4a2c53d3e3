using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;

namespace Torritix.TechHub.Plugins
{
    public partial class PowerManagementAnalyzer
    {

        /// <summary>
        /// Contains the dependencies required for modern standby suspend resume and S5 analysis.
        /// </summary>
        [AnalysisDependencies]
        private record SuspendAndShutdownAnalyzerDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<SuspendResumeEvent>> SuspendResumeEvent,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<OsBootInfo>> OsBootInfo,
            IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<OsRestartShutdownInfo>> OsRestartShutdownInfo);
    }
}
