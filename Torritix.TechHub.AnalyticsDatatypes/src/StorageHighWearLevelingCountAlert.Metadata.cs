using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class StorageHighWearLevelingCountAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it.
    /// The alerter reads the latest SMART reading of each disk and the static info that gives its model name and Eppid.
    /// No default threshold is in the tree, so none is set here.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{1e6eb3ad-9bce-47c5-a6ef-291424b3e3c1}"),
      name: "StorageHighWearLevelingCountAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Disk,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "StorageAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SmartDynamicInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SmartStaticInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1)
        },
      alertParametersType: typeof(HighWearLevelingCountAlertParameters))
    {
      Description = "The wear leveling count of a solid-state disk is high."
    };
  }
}
