using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class BatteryLowRemainingCapacityAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it.
    /// The alerter compares the lowest full charge capacity of the
    /// last two days with the design capacity in force at that time, so two days of both are asked for.
    /// No default percentage is in the tree, so none is set here.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{2f598d0c-435f-454c-a55e-e2de59b0dfa3}"),
      name: "BatteryLowRemainingCapacityAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Battery,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "BatteryLowRemainingCapacityAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BatteryStaticData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNDays, 2),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BatteryDynamicData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNDays, 2)
        },
      alertParametersType: typeof(BatteryLowRemainingCapacityAlertParameters))
    {
      Description = "Battery full charge capacity is low against its design capacity."
    };
  }
}
