using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Commodity;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

namespace Torritix.TechHub.Commodity
{
    /// <summary>
    /// The commodity requests that a registered client application makes of the TechHub service.
    /// </summary>
    public interface IClientRequestHandler : IAgentPlugin, IAppRegistration, IStreamingSupport, IDataStreaming,
        IInitializationNotificationSupport, ISecureFileStoreClient
    {
        /// <summary>
        /// Returns the commodity interfaces that the TechHub service supports.
        /// </summary>
        ValueTask<IEnumerable<CommodityInterfaceId>> GetCommodityInterfacesAsync(ClientAppId clientApp, CancellationToken ct);

        /// <summary>
        /// Returns the item IDs of a commodity interface.
        /// </summary>
        Task<IEnumerable<ItemId>> GetItemsAsync(ClientAppId clientApp, CommodityInterfaceId @interface, CancellationToken ct);

        /// <summary>
        /// Returns whether the operation on the member of an item of a commodity interface is supported.
        /// </summary>
        ValueTask<bool> IsOperationSupportedAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, CommodityOperation operation, string member, CancellationToken ct);

        /// <summary>
        /// Returns the value of a property of an item of a commodity interface.
        /// </summary>
        Task<object?> GetPropertyAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, string property, CancellationToken ct);

        /// <summary>
        /// Sets the value of a property of an item of a commodity interface.
        /// </summary>
        Task SetPropertyAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, string property, object? value, CancellationToken ct);

        /// <summary>
        /// Subscribes the observer to an event of an item of a commodity interface.
        /// </summary>
        Task<CommodityEventSubscriptionId> SubscribeAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, string eventName, IObserver<SerializedEventArgs> observer, CancellationToken ct);

        /// <summary>
        /// Ends a subscription made by <see cref="SubscribeAsync"/>.
        /// </summary>
        Task UnsubscribeAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, CommodityEventSubscriptionId subscription, CancellationToken ct);
    }
}
