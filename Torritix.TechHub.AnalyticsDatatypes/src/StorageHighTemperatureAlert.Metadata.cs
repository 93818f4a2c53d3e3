using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class StorageHighTemperatureAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it.
    /// The alerter reads the daily SMART analysis of the storage analyzer and the daily battery session analysis, in the order of its dependencies.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{8298c7fd-7de3-4306-a2c6-d394243e4929}"),
      name: "StorageHighTemperatureAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Disk,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "StorageAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.AnalysisDependencyRule<BatterySessionAnalysis>(Torritix.TechHub.Metadata.Interfaces.AnalysisType.Daily, Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastSampleLastNDays, 1),
          new Torritix.TechHub.Metadata.Interfaces.AnalysisDependencyRule<SmartAnalysis>(Torritix.TechHub.Metadata.Interfaces.AnalysisType.Daily, Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastSampleLastNDays, 1),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SmartStaticInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1)
        },
      alertParametersType: typeof(HighTemperatureAlertParameters))
    {
      DefaultAlertParameters = new HighTemperatureAlertParameters(),
      Description = "A solid-state disk spent much of its time above 50 degrees Celsius."
    };
  }
}
