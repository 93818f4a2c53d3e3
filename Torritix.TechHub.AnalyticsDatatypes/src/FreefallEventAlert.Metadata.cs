using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class FreefallEventAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it.
    /// The alerter takes the sensor readings as they are collected.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{c1a1c10d-9ffb-40cd-b614-54ecab5d2193}"),
      name: "FreefallEventAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.FreefallSensor,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "FreefallEventAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.RealTime,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.FreefallSensorReading>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.Subscribe, 0)
        },
      alertParametersType: typeof(FreefallEventAlertParameters))
    {
      Description = "A freefall started."
    };
  }
}
