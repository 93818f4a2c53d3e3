using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  public sealed partial class ApplicationCrashAlert
      : Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.AlertDatatypeMetadata> {

    /// <summary>Gets default and available alert parameters for this alert datatype.</summary>
    public Torritix.TechHub.Metadata.AlertDatatypeMetadata Metadata => _metadata;

    /// <summary>
    /// No id for this datatype is in the tree: this one was made new for it. The event log alerter
    /// alerts on each ApplicationCrashEvent that it reads from the cache, so those of the run are asked for.
    /// </summary>
    private static Torritix.TechHub.Metadata.AlertDatatypeMetadata _metadata = new Torritix.TechHub.Metadata.AlertDatatypeMetadata(
      datatypeId: new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{7f3c5b08-d1e9-42a6-8c47-19b0e6a2d5f3}"),
      name: "ApplicationCrashAlert",
      version: new System.Version("1.0.0.0"),
      commodityType: Torritix.TechHub.Sdk.Metadata.CommodityType.Event,
      defaultState: Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      definitionFileName: "ApplicationCrashAlert.proto",
      alertType: Torritix.TechHub.Metadata.Interfaces.AlertType.Computed,
      datatypeDependencies: new scg::List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.ApplicationCrashEvent>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.FromCache, 0)
        },
      alertParametersType: typeof(ApplicationCrashAlertParameters))
    {
      DefaultAlertParameters = new ApplicationCrashAlertParameters(),
      Description = "An application crashed."
    };
  }
}
