namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class AmdGraphicsAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The analyzer sums up the dynamic
    /// graphics samples of the analysed time range, per adapter.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{b606e5a9-afe1-4fd9-a1f0-6d95c16f8e63}"),
        "AmdGraphicsAnalysis",
        new System.Version("1.0.0.0"),
        Torritix.TechHub.Sdk.Metadata.CommodityType.DiscreteGraphics,
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        "AmdGraphicsAnalysis.proto",
        new System.Collections.Generic.List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase> {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.AmdGraphicDynamicInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0)
        });
  }
}
