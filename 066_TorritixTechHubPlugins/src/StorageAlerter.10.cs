namespace Torritix.TechHub.Plugins
{
    using Torritix.TechHub.Common.Attributes;
    using Torritix.TechHub.Common.Interfaces;
    using Torritix.TechHub.Common.Utilities.BaseClasses;
    using Torritix.TechHub.Common.Utilities.Extensions;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Metadata;
    using Torritix.TechHub.Metadata.Enums;
    using System.Collections.Generic;
    using DCF.Interfaces;
    using Torritix.TechHub.AnalyticsDatatypes;

    [DtpPlugin("{349842b8-0c8f-4bdd-aee7-5c4395a47786}", "Storage Alerter", Description = "Storage Alerter")]
    public partial class StorageAlerter : BaseAlerterPlugin
    {
        /// <summary>
        /// Inputs for the spin-up time threshold alert: SMART dynamic readings plus static drive
        /// details. The record's property names and types declare what the alert consumes, so
        /// renaming or retyping a property changes its inputs.
        /// </summary>
        [AlertDependencies]
        private record SpinUpTimeCrossThresholdAlertDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo, IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

        /// <summary>
        /// Same inputs as the threshold records, declared separately per alert.
        /// </summary>
        [AlertDependencies]
        private record ReallocatedSectorCountIncreasedDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo, IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

        [AlertDependencies]
        private record ReallocatedSectorCountCrossThresholdAlertDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo, IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

        [AlertDependencies]
        private record ReallocatedSectorCountTooHighDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo, IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

        /// <summary>
        /// Reliability reads NVMe health data rather than the SMART dynamic readings the other
        /// alerts use, and keeps the static details alongside.
        /// </summary>
        [AlertDependencies]
        private record ReliabilityAlertDependencies(IEnumerable<CollectionSample<SmartNvmeInfo>> SmartNvmeInfo, IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);
    }
}
