namespace Torritix.TechHub.Datatypes {

  public sealed partial class NvidiaGraphicStaticInfo
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. It is collected as the other
    /// vendor's static graphics datatype beside it is.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{339be1a8-d4d1-4e53-b07d-156029875b4c}"),
        "NvidiaGraphicStaticInfo",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.DiscreteGraphics,
        "NvidiaGraphicStaticInfo.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Nonvolatile,
        System.TimeSpan.FromMinutes(15),
        System.TimeSpan.FromSeconds(30)) {
      Description = "Nvidia Graphic Static Info",
    };
  }
}
