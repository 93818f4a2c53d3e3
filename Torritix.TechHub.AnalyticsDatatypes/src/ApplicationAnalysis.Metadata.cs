using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class ApplicationAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Returns the shared static metadata, the same object for every instance.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. Its dependencies are,
    /// in order, those of the application analyzer's dependency record.
    /// </summary>
    private static Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
      new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{0e5b7a93-c2d4-4816-9f3a-b85e61d74c20}"),
      "ApplicationAnalysis",
      new System.Version("1.0.0.0"),
      Torritix.TechHub.Sdk.Metadata.CommodityType.SoftwareInventory,
      Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      "ApplicationAnalysis.proto",
      new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.ProcessInformationSet>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.ForegroundApplicationInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.ApplicationCrashEvent>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.ApplicationHangEvent>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.AIAcceleratorStaticInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1),
        });
  }
}
