namespace Torritix.TechHub.Datatypes {

  public sealed partial class CpuDynamicPowerDataLite
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. It holds the one power
    /// limit of CpuDynamicPowerData that the collector reads for it.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{34ea9647-0543-4d02-a90c-ca6346faeed8}"),
        "CpuDynamicPowerDataLite",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.Cpu,
        "CpuDynamicPowerDataLite.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Volatile,
        System.TimeSpan.FromMinutes(5),
        System.TimeSpan.FromSeconds(15)) {
      Description = "CPU Dynamic Power Data Lite",
    };
  }
}
