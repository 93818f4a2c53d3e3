using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class BatteryLargeDropCapacityAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The alerter compares
    /// full charge capacities over at most two days, so two days of dynamic data are asked for,
    /// and one static sample gives the serial number and EPPID. No default drop threshold is in
    /// the tree, so none is set here.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{b23ff56a-7c5a-4769-aeea-b77419377805}"),
      name: "BatteryLargeDropCapacityAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Battery,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "BatteryLargeDropCapacityAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BatteryStaticData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BatteryDynamicData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNDays, 2)
        },
      alertParametersType: typeof(BatteryLargeDropCapacityAlertParameters))
    {
      Description = "Battery full charge capacity dropped by a large amount."
    };
  }
}
