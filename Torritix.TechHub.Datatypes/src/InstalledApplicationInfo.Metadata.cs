namespace Torritix.TechHub.Datatypes {

  public sealed partial class InstalledApplicationInfo
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. It is collected as the
    /// web browser info beside it in the software inventory plugin is.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{9a1d6c47-5e2b-4f83-b0c9-e83f27d14a56}"),
        "InstalledApplicationInfo",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.SoftwareInventory,
        "InstalledApplicationInfo.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Nonvolatile,
        System.TimeSpan.FromDays(1),
        System.TimeSpan.FromSeconds(15)) {
      Description = "Installed Application Info",
    };
  }
}
