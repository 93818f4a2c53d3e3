using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class FanAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Returns the shared static metadata, the same object for every instance.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. Its dependencies are,
    /// in order, those of the fan analyzer's dependency record.
    /// </summary>
    private static Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
      new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{c41e9a27-5b83-4f0d-8e6a-0d7b2f95c318}"),
      "FanAnalysis",
      new System.Version("1.0.0.0"),
      Torritix.TechHub.Sdk.Metadata.CommodityType.Fan,
      Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      "FanAnalysis.proto",
      new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.FanData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SystemInformation>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1),
        });
  }
}
