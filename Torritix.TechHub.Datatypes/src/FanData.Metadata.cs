namespace Torritix.TechHub.Datatypes {

  public sealed partial class FanData
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. Fan speeds are sampled
    /// as the thermal readings beside them are.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{3d0f7b52-6c1e-4a8d-9f27-b5e4c8a1d630}"),
        "FanData",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.Fan,
        "FanData.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Volatile,
        System.TimeSpan.FromMinutes(15),
        System.TimeSpan.FromSeconds(15)) {
      Description = "Fan Data",
    };
  }

  public sealed partial class FanStaticData
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{8a64e0c9-2f15-4b7e-a3d8-61c9f04e27b5}"),
        "FanStaticData",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.Fan,
        "FanData.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Nonvolatile,
        System.TimeSpan.FromDays(1),
        System.TimeSpan.FromSeconds(15)) {
      Description = "Fan Static Data",
    };
  }
}
