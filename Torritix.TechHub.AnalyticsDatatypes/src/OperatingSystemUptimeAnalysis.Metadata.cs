using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class OperatingSystemUptimeAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Returns the shared static metadata, the same object for every instance.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The event log analyzer
    /// gathers the OperatingSystemUptimeInfo samples of the analysed range.
    /// </summary>
    private static Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
      new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{a4f27c90-1e6b-4d38-b5c9-7e02d8f3a161}"),
      "OperatingSystemUptimeAnalysis",
      new System.Version("1.0.0.0"),
      Torritix.TechHub.Sdk.Metadata.CommodityType.Event,
      Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      "OperatingSystemUptimeAnalysis.proto",
      new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.OperatingSystemUptimeInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
        });
  }
}
