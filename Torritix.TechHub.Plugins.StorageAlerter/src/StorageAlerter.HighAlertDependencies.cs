/*
 * Groups the sample sequences that each high-value storage alert reads into four private records,
 * nested in the partial alerter class and each marked with the AlertDependencies attribute. The
 * records hold only the sequences passed to their constructors and add no behavior of their own.
 */
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using System.Text.Json;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Alerter Plugin for Storage Failures
    /// Computes Storage Failure Alerts
    /// </summary>
    public partial class StorageAlerter : BaseAlerterPlugin
    {
        /// <summary>
        /// Combines battery-session and SMART analysis samples with SMART static collection
        /// samples; it is the only record here that takes analysis results rather than only
        /// collection samples.
        /// </summary>
        [AlertDependencies]
        private record HighTemperatureAlertDependencies(
            IEnumerable<AnalysisSample<BatterySessionAnalysis>> BatterySessionAnalysis,
            IEnumerable<AnalysisSample<SmartAnalysis>> SmartAnalysis,
            IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo)
        { }

        /// <summary>
        /// Has the same two members as the reserved-block record below, but they stay separate
        /// record types.
        /// </summary>
        [AlertDependencies]
        private record HighProgramEraseCycleCountAlertDependencies(
            IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo,
            IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo)
        { }

        [AlertDependencies]
        private record HighReservedBlockCountsAlertDependencies(
            IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo,
            IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo)
        { }

        /// <summary>
        /// Uses physical disk dynamic and static samples instead of SMART ones.
        /// </summary>
        [AlertDependencies]
        private record HighReadActivityAlertDependencies(
            IEnumerable<CollectionSample<PhysicalDiskDynamicInfo>> PhysicalDiskDynamicInfo,
            IEnumerable<CollectionSample<PhysicalDiskStaticInfo>> PhysicalDiskStaticInfo)
        { }

    }
}
