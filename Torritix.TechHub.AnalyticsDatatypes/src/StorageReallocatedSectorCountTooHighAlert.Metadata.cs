using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class StorageReallocatedSectorCountTooHighAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// Built once, when the type is first initialized. StorageReallocatedSectorCountIncreasedAlert
    /// reads its ceiling from these defaults, so this metadata needs nothing from that type.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{4305d4e0-6523-4b39-92eb-56cc1a6c59c0}"),
      name: "StorageReallocatedSectorCountTooHighAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Disk,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "StorageAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SmartDynamicInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 2),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.SmartStaticInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1)
        },
      alertParametersType: typeof(ReallocatedSectorCountTooHighAlertParameters))
    {
      // The default ceiling is 5000, the value StorageReallocatedSectorCountIncreasedAlert also uses.
      DefaultAlertParameters = new ReallocatedSectorCountTooHighAlertParameters()
      {
        ReallocatedSectorCountCeiling = 5000
      },
      Description = "Reallocated sector count is too high."
    };
  }
}
