namespace Torritix.TechHub.Datatypes {

  public sealed partial class AmdGraphicDynamicInfo
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. It is collected as the other
    /// vendor's dynamic graphics datatype beside it is.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{d3d64c26-f4bf-4c68-8353-87a982a41b1c}"),
        "AmdGraphicDynamicInfo",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.DiscreteGraphics,
        "AmdGraphicDynamicInfo.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Changeable,
        System.TimeSpan.FromDays(1),
        System.TimeSpan.FromSeconds(15)) {
      Description = "AMD Graphic Dynamic Info",
    };
  }
}
