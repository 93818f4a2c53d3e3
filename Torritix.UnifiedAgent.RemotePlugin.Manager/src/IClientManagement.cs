namespace Torritix.UnifiedAgent.RemotePlugin.Manager;

using System.Collections.Immutable;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;

/// <summary>
/// Main Plugin management service using StreamJsonRpc.
/// </summary>
internal interface IClientManagement
{
    /// <summary>
    /// Gets the list of current clients.
    /// </summary>
    public ImmutableList<ClientInstance> Clients { get; }

    /// <summary>
    /// Is a plugin with specified Id available?
    /// </summary>
    /// <param name="pluginId">an Id of a plugin.</param>
    /// <param name="askingClient"> Identity of client writing the request. </param>
    /// <returns>true if yes.</returns>
    public bool IsPluginAvailable(Guid pluginId, ClientInstance askingClient);

    /// <summary>
    /// Is a plugin with specified interface type available?
    /// </summary>
    /// <param name="interfaceType">an interface type of a plugin.</param>
    /// <param name="askingClient"> Identity of client writing the request. </param>
    /// <returns>true if yes.</returns>
    public bool IsPluginAvailable(string interfaceType, ClientInstance askingClient);

    /// <summary>
    /// Get information about the first matching plugin with matching Id.
    /// </summary>
    /// <param name="pluginId">an plugin Id.</param>
    /// <param name="askingClient"> Identity of client writing the request. </param>
    /// <returns>indormation about the plugin.</returns>
    public PublishedPluginInfo GetPluginInfo(Guid pluginId, ClientInstance askingClient);

    /// <summary>
    /// Get information about all plugins matching the specified interface type.
    /// </summary>
    /// <param name="interfaceType">an interface type of a plugin.</param>
    /// <param name="askingClient"> Identity of client writing the request. </param>
    /// <returns>indormation about the plugins.</returns>
    public List<PublishedPluginInfo> GetPluginInfo(string interfaceType, ClientInstance askingClient);

    /// <summary>
    /// Records that a new client has been registered and maybe reports it to any
    /// registered observers.
    /// </summary>
    /// <param name="clientInstance">newly registered ClientInstance details.</param>
    public void ClientRegistered(ClientInstance clientInstance);

    /// <summary>
    /// Report all events. All clients that has the specified client registered.
    /// </summary>
    /// <param name="askingClient"> Identity of client writing the request. </param>
    public void RaiseEvents(ClientInstance askingClient);

    /// <summary>
    /// Record that the specified client registered the specified plugin.
    /// </summary>
    /// <param name="clientInstance"> client that registered the plugin. </param>
    /// <param name="pluginInfo"> deets of the plugin that was registered. </param>
    public void PluginRegistered(ClientInstance clientInstance, PublishedPluginInfo pluginInfo);

    /// <summary>
    /// Record client disconnect. Report to any registered observers.
    /// </summary>
    /// <param name="disconnectedClient"> ClientInstance that is being disconnected.</param>
    public void ClientDisconnected(ClientInstance disconnectedClient);
}
