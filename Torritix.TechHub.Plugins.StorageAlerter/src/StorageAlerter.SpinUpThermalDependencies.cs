/*
 * Declares two private record types inside the StorageAlerter partial class, each tagged with
 * AlertDependenciesAttribute and holding sequences of collection samples. The spin-up record pairs
 * SmartDynamicInfo samples with SmartStaticInfo samples, and the thermal record pairs
 * SmartNvmeInfo samples with the same SmartStaticInfo sample type.
 */
using System.Collections.Generic;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;

namespace Torritix.TechHub.Plugins
{
    public partial class StorageAlerter : BaseAlerterPlugin
    {
        /// <summary>
        /// Both properties are sequences rather than single values, so each can hold any number of
        /// samples, including none.
        /// </summary>
        [AlertDependenciesAttribute]
        private record SpinUpTimeCrossThresholdAlertDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.CollectionSample<SmartDynamicInfo>> SmartDynamicInfo,
            IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.CollectionSample<SmartStaticInfo>> SmartStaticInfo);

        /// <summary>
        /// Dependencies for the Storage Alerter that are used to determine if any alerts should be triggered
        /// </summary>
        [AlertDependenciesAttribute]
        private record ThermalHealthStatusAlertDependencies(
            IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.CollectionSample<SmartNvmeInfo>> SmartNvmeInfo,
            IEnumerable<BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>.CollectionSample<SmartStaticInfo>> SmartStaticInfo);
    }
}
