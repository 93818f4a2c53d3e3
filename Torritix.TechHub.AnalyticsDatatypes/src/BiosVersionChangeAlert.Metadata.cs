using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class BiosVersionChangeAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it.
    /// The alerter compares each BiosInfo sample with the one before it, so the last two are asked for.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{8c4e2a71-3d95-4b08-a6f1-e27b5c9d0f34}"),
      name: "BiosVersionChangeAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.BIOS,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "BiosVersionChangeAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.BiosInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 2)
        },
      alertParametersType: typeof(BiosVersionChangeAlertParameters))
    {
      DefaultAlertParameters = new BiosVersionChangeAlertParameters(),
      Description = "BIOS version changed."
    };
  }
}
