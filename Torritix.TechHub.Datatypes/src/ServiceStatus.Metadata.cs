namespace Torritix.TechHub.Datatypes {

  public sealed partial class ServiceStatus
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. Its readers take the
    /// default collection interval as the spacing of the service's running records.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{b7e2c4a1-5d39-4f6e-8a17-3c9d0e52f4b8}"),
        "ServiceStatus",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.SystemInfo,
        "ServiceStatus.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Volatile,
        System.TimeSpan.FromHours(1),
        System.TimeSpan.FromSeconds(15)) {
      Description = "Service Status",
    };
  }
}
