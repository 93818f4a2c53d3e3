/*
 * Declares three private records marked with AlertDependencies as part of StorageAlerter, each
 * grouping sequences of collection samples of SMART data; two pair dynamic with static info, and
 * one pairs NVMe with static info.
 */
namespace Torritix.TechHub.Plugins
{
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Common.Utilities.Extensions;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Metadata;
    using System.Collections.Generic;
    using Torritix.TechHub.AnalyticsDatatypes;

    public partial class StorageAlerter : BaseAlerterPlugin
    {
        /// <summary>
        /// Has the same components as ReallocatedSectorCountTooHighDependencies, but record
        /// equality also compares the runtime type, so instances of the two never compare equal.
        /// </summary>
        [AlertDependencies]
        private record ReallocatedSectorCountIncreasedDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo, IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

        [AlertDependencies]
        private record ReallocatedSectorCountTooHighDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo, IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

        /// <summary>
        /// Swaps the dynamic SMART samples for NVMe SMART samples and keeps the static samples.
        /// </summary>
        [AlertDependencies]
        private record ReliabilityAlertDependencies(IEnumerable<CollectionSample<SmartNvmeInfo>> SmartNvmeInfo, IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);
    }
}
