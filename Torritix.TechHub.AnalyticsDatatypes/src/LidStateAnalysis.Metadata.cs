namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class LidStateAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Metadata allows the engines to know how to properly handle this message type.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. Its dependencies are,
    /// in order, those of the power management analyzer's lid state dependency record.
    /// </summary>
    private static readonly Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{9e5b3f08-7a2c-4d61-b4e9-0c8d6a2f7e13}"),
        "LidStateAnalysis",
        new System.Version("1.0.0.0"),
        Torritix.TechHub.Sdk.Metadata.CommodityType.LidSensor,
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        "LidStateAnalysis.proto",
        new System.Collections.Generic.List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase> {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.OsBootInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.OsRestartShutdownInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.ServiceStatus>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.LidState>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.LidStateChangeEvent>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
        });
  }
}
