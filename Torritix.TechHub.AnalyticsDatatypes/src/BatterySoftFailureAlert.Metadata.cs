using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class BatterySoftFailureAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it.
    /// The alerter looks at the manufacturer access code of each
    /// dynamic sample of the run, and at one static sample for the EPPID.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{e7f91be1-2f73-4ff9-9379-a1c63979c58e}"),
      name: "BatterySoftFailureAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Battery,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "BatterySoftFailureAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BatteryDynamicData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.Dynamic, 1),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BatteryStaticData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1)
        },
      alertParametersType: typeof(BatterySoftFailureAlertParameters))
    {
      DefaultAlertParameters = new BatterySoftFailureAlertParameters(),
      Description = "Battery soft failure detected."
    };
  }
}
