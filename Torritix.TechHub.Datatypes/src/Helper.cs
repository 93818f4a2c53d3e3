namespace Torritix.TechHub.Datatypes {
  /// <summary>
  /// Builds the collection metadata that the BIOS IQ datatypes of BiosIq.proto share: they differ
  /// only in id, name, description and trigger.
  /// </summary>
  internal sealed class Helper {
    public static Helper Instance { get; } = new Helper();

    private Helper() {
    }

    public global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata BuildMetadata(
        global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId id,
        string name,
        string description,
        global::Torritix.TechHub.Metadata.CollectionTrigger trigger) {
      return new global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
          id,
          name,
          global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
          global::Torritix.TechHub.Sdk.Metadata.CommodityType.BIOS,
          "BiosIq.proto",
          global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
          trigger,
          global::Torritix.TechHub.Metadata.Volatility.Changeable,
          global::System.TimeSpan.FromDays(1),
          global::System.TimeSpan.FromSeconds(15)) {
        Description = description,
      };
    }
  }
}
