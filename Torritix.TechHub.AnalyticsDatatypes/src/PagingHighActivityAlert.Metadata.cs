using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class PagingHighActivityAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it.
    /// The alerter compares the latest daily battery session and memory analyses. No default thresholds are in the tree, so none are set here.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{d606f189-8121-4667-b87e-d6559dbcb69b}"),
      name: "PagingHighActivityAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.OsMemory,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "PagingHighActivityAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.AnalysisDependencyRule<BatterySessionAnalysis>(Torritix.TechHub.Metadata.Interfaces.AnalysisType.Daily, Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastSampleLastNDays, 1),
          new Torritix.TechHub.Metadata.Interfaces.AnalysisDependencyRule<MemoryAnalysis>(Torritix.TechHub.Metadata.Interfaces.AnalysisType.Daily, Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastSampleLastNDays, 1)
        },
      alertParametersType: typeof(PagingHighActivityAlertParameters))
    {
      Description = "Memory paging is often high."
    };
  }
}
