namespace Torritix.TechHub.Datatypes {

  public sealed partial class SystemRestorePointInfo
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The system collector
    /// reads it once a day, as it reads the operating system's other settings.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{18ebfb9d-f741-4519-9d07-df5f811dd3c0}"),
        "SystemRestorePointInfo",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.WindowsConfig,
        "SystemRestorePointInfo.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Changeable,
        System.TimeSpan.FromDays(1),
        System.TimeSpan.FromSeconds(15)) {
      Description = "System Restore Point Info",
    };
  }
}
