using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class ModernStandbyAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The alerter raises one
    /// alert for each modern standby analysis of the last day that found an issue.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{40ab2492-12a7-494c-ae2e-4c567b4d22c6}"),
      name: "ModernStandbyAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.SleepConfig,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "ModernStandbyAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.AnalysisDependencyRule<ModernStandbyAnalysis>(Torritix.TechHub.Metadata.Interfaces.AnalysisType.Daily, Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastSampleLastNDays, 1)
        },
      alertParametersType: typeof(ModernStandbyAlertParameters))
    {
      DefaultAlertParameters = new ModernStandbyAlertParameters(),
      Description = "Modern standby issue detected."
    };
  }
}
