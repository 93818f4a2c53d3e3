using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class ThermalTripAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The thermal alerter
    /// raises one alert for each thermal BIOS log record that it is handed under the
    /// ApplicationAndSystemLog option.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{e06b4d93-3f7a-4c25-91d8-b2a5c7e0f641}"),
      name: "ThermalTripAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Thermistor,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "ThermalTripAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.ThermalBiosLog>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.ApplicationAndSystemLog, 0)
        },
      alertParametersType: typeof(ThermalTripAlertParameters))
    {
      DefaultAlertParameters = new ThermalTripAlertParameters(),
      Description = "A thermal trip was logged by the BIOS."
    };
  }
}
