namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class IntegratedGpuAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The analyzer sums up the
    /// integrated GPU readings of the analysed time range.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{5dbc3095-69e9-46e0-82d0-109e4890b601}"),
        "IntegratedGpuAnalysis",
        new System.Version("1.0.0.0"),
        Torritix.TechHub.Sdk.Metadata.CommodityType.IntegratedGraphics,
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        "IntegratedGpuAnalysis.proto",
        new System.Collections.Generic.List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase> {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.IntegratedGpuData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0)
        });
  }
}
