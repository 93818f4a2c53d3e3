/*
 * Declares record types, each marked with the AlertDependencies attribute, that bundle the sample
 * sequences one storage alert works from. Four of them pair dynamic and static SMART samples, and
 * one pairs dynamic and static physical disk samples. All of them are nested, private parts of the
 * partial StorageAlerter class.
 */
using System.Buffers.Text;
using System.Collections.Generic;
using System.Transactions;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf;

namespace Torritix.TechHub.Plugins
{
  public partial class StorageAlerter : BaseAlerterPlugin
  {
    /// <summary>
    /// Positional record: each constructor parameter becomes an init-only property, and equality
    /// compares the two sequence references, not the samples they contain.
    /// </summary>
    [AlertDependencies]
    private record IncreasedFreeFallAlertDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo,
      IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

    /// <summary>
    /// The members match the free-fall record, but instances of the two types never compare equal,
    /// because record equality also checks the runtime type.
    /// </summary>
    [AlertDependencies]
    private record HighWearLevelingCountAlertDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo,
      IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

    [AlertDependencies]
    private record RawReadErrorRateCrossThresholdAlertDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo,
      IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

    [AlertDependencies]
    private partial record ReallocatedSectorCountCrossThresholdAlertDependencies(IEnumerable<CollectionSample<SmartDynamicInfo>> SmartDynamicInfo,
      IEnumerable<CollectionSample<SmartStaticInfo>> SmartStaticInfo);

    /// <summary>
    /// This is the only record here built on physical disk samples rather than SMART samples.
    /// </summary>
    [AlertDependencies]
    private record HighWriteActivityAlertDependencies(IEnumerable<CollectionSample<PhysicalDiskDynamicInfo>> PhysicalDiskDynamicInfo,
      IEnumerable<CollectionSample<PhysicalDiskStaticInfo>> PhysicalDiskStaticInfo);
  }
}
