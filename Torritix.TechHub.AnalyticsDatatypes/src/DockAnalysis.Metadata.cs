namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class DockAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The analyzer estimates each dock's
    /// docked sessions from the dock records and state events of the analysed range, the boots and shutdowns, and
    /// the service's status.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{b998efdc-e037-4814-b8c6-9e719760d37b}"),
        "DockAnalysis",
        new System.Version("1.0.0.0"),
        Torritix.TechHub.Sdk.Metadata.CommodityType.Dock,
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        "DockAnalysis.proto",
        new System.Collections.Generic.List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase> {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.DockInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.DockStateEvent>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.OsBootInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.OsRestartShutdownInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.ServiceStatus>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0)
        });
  }
}
