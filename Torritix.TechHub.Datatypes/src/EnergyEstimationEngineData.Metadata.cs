namespace Torritix.TechHub.Datatypes {

  public sealed partial class EnergyEstimationEngineData
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
      , Torritix.TechHub.Sdk.Common.Utilities.Helpers.ISecureFilesystemItemProvider {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The energy report of the
    /// days since the last collection, at most thirty, is exported once a day.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{a045d770-64ae-4ac1-81f0-afb984b6d0ea}"),
        "EnergyEstimationEngineData",
        Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        Torritix.TechHub.Sdk.Metadata.CommodityType.Power,
        "EnergyEstimationEngineData.proto",
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        Torritix.TechHub.Metadata.Volatility.Changeable,
        System.TimeSpan.FromDays(1),
        System.TimeSpan.FromMinutes(5)) {
      Description = "Energy estimation engine data",
    };

    /// <summary>
    /// The exported report file, stored securely beside the item. Serialization, Clone and Equals
    /// never touch it.
    /// </summary>
    public System.Collections.Generic.IEnumerable<Torritix.TechHub.Sdk.Common.Utilities.Helpers.SecureFilesystemItem> SecureFilesystemItems { get; set; } = [];
  }
}
