using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

/// <summary>
/// An Interface that Plugins that implement to publish datatypes
/// Plugin developers that are implementing ICollectors via PluginLoader must force load the interface into the DLL hosting the interface
/// using: var instance = Activator.CreateInstance<ICollector>() as ICollector;
/// </summary>
public interface ICollector : IMetadataProducer<ICollectionDatatypeMetadata>
{
    /// <summary>
    /// Request for Plugin to collect requested datatype and fill datatype output structure
    /// Do not set the timestamp or sequence id
    /// If you do not have the datatypeId and itemId you should initialize the property datatypeId and itemId of the output structure and add it to data list.
    /// </summary>
    /// <param name="datatypeId">Required DatatypeId</param>
    /// <param name="itemId">Required Item id</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>The list of the requested datatype with updated data fields</returns>
    List<ICollectionDatatypeItem> CollectData(DatatypeId datatypeId, ItemId itemId, CancellationToken ct);

    /// <summary>
    /// Event to let the plugins know a datatype value has changed and the handler has been called.
    /// </summary>
    event EventHandler<DatatypeValueChangedArg> DatatypeValueChanged;

    // Plugins wanting to run in the Normal (Admin) User session must have Plugin Type USERBASED in the plugin metadata
    //   can add USERSESSIONAWARE plugin type to get the OnActivateAsync()/OnDeactivateAsync() to be called on session changes

    /// <summary>
    /// Event Driven Plugins must implement this function which is called when the collector datatype is activated by "Local Monitoring Application(LMA)" and "Server"
    /// </summary>
    /// <param name="datatypeId">Datatype being activated</param>
    /// <param name="ct">Cancellation token</param>
    Task OnActivateAsync(DatatypeId datatypeId, CancellationToken ct);

    /// <summary>
    /// Event Driven Plugins must implement this function which is called when the collector datatype is deactivated by "Local Monitoring Application(LMA)" and "Server"
    /// </summary>
    /// <param name="datatypeId">Datatype being deactivated</param>
    /// <param name="ct">Cancellation token</param>
    Task OnDeactivateAsync(DatatypeId datatypeId, CancellationToken ct);

    /// <summary>
    /// The datatypes whose metadata the collector produces.
    /// </summary>
    IEnumerable<DatatypeId> SupportedDatatypes => GetDatatypeMetadata().Select(metadata => metadata.DatatypeId);
}
