using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class BiosIqGenericAnalysis
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata> {

    /// <summary>Returns the shared static metadata, the same object for every instance.</summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The analyzer gathers the
    /// BIOS IQ generic events of the analysed range.
    /// </summary>
    private static Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
      new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{7925f163-7018-4482-a15a-a9972df91cc4}"),
      "BiosIqGenericAnalysis",
      new System.Version("1.0.0.0"),
      Torritix.TechHub.Sdk.Metadata.CommodityType.BIOS,
      Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      "BiosIqGenericAnalysis.proto",
      new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BiosIqGenericEvent>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.HistoricalNonPeriodic, 0),
        });
  }
}
