namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class BatteryAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The analyzer goes
    /// through every battery dynamic sample of the analysed time range, in time order.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{b80aff1a-e5ae-4444-8f65-a6520d937e50}"),
        "BatteryAnalysis",
        new System.Version("1.0.0.0"),
        Torritix.TechHub.Sdk.Metadata.CommodityType.Battery,
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        "BatteryAnalysis.proto",
        new System.Collections.Generic.List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase> {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BatteryDynamicData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0)
        });
  }
}
