using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class DesktopFanFailureAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The alerter reads the
    /// daily fan analyses.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{6f2b8d14-a9c7-4e35-b0f1-93e5d7a42c68}"),
      name: "DesktopFanFailureAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Fan,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "DesktopFanFailureAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.AnalysisDependencyRule<FanAnalysis>(Torritix.TechHub.Metadata.Interfaces.AnalysisType.Daily, Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastSampleLastNDays, 1)
        },
      alertParametersType: typeof(DesktopFanFailureAlertParameters))
    {
      DefaultAlertParameters = new DesktopFanFailureAlertParameters(),
      Description = "Desktop fan failure detected."
    };
  }
}
