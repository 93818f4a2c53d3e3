namespace Torritix.TechHub.Datatypes {

  public sealed partial class EpsaLog
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. Like the BIOS logs, it is
    /// read from the firmware when asked for and after each resume.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{5d262601-48b9-469a-8d1b-418ea2ec2940}"),
        "EpsaLog",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.BIOS,
        "EpsaLog.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Dormant,
        Torritix.TechHub.Metadata.CollectionTrigger.EventBased,
        Torritix.TechHub.Metadata.Volatility.Changeable,
        System.TimeSpan.FromDays(1),
        System.TimeSpan.FromSeconds(15)) {
      Description = "ePSA test results log",
    };
  }
}
