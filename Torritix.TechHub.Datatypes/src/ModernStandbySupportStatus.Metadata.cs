namespace Torritix.TechHub.Datatypes {

  public sealed partial class ModernStandbySupportStatus
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. Whether the firmware
    /// supports modern standby is fixed for a machine, and the system globals take it from here.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{1f832a76-70d1-4d0f-a932-2108175400f3}"),
        "ModernStandbySupportStatus",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.SleepConfig,
        "PowerManagement.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Nonvolatile,
        System.TimeSpan.FromDays(1),
        System.TimeSpan.FromSeconds(15)) {
      Description = "Modern standby support status",
    };
  }
}
