using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class NetworkAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Returns the shared static metadata, the same object for every instance.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. Its dependencies are,
    /// in order, those of the network analyzer's dependency record.
    /// </summary>
    private static Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
      new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{9d3de897-1529-4ad4-a04a-3dc851195c45}"),
      "NetworkAnalysis",
      new System.Version("1.0.0.0"),
      Torritix.TechHub.Sdk.Metadata.CommodityType.Network,
      Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      "NetworkAnalysis.proto",
      new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.WWANStaticData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.NetworkStaticInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.NetworkDynamicInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.NetworkDataUsageInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalPeriodic, 0),
        });
  }
}
