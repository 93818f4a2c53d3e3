namespace Torritix.TechHub.Common.PluginInterfaces.Commodity;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// Commodity manager interface: routes a client application's commodity requests to the
/// <see cref="ICommoditySupport"/> plugins that serve each commodity interface.
/// </summary>
public interface ICommodityManager
{
    /// <summary>
    /// Returns the commodity interfaces that the loaded commodity support plugins report.
    /// </summary>
    ValueTask<IEnumerable<CommodityInterfaceId>> GetCommodityInterfacesAsync(ClientAppId clientApp, CancellationToken ct);

    /// <summary>
    /// Returns the item IDs of a commodity interface.
    /// </summary>
    Task<IEnumerable<ItemId>> GetItemsAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, CancellationToken ct);

    /// <summary>
    /// Returns whether a plugin supports the operation on the member of an item of a commodity interface.
    /// </summary>
    ValueTask<bool> IsOperationSupportedAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, string member, CommodityOperation operation, CancellationToken ct);

    /// <summary>
    /// Returns the value of a property of an item of a commodity interface.
    /// </summary>
    Task<object?> GetPropertyAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, string property, CancellationToken ct);

    /// <summary>
    /// Sets the value of a property of an item of a commodity interface.
    /// </summary>
    Task SetPropertyAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, string property, object value, CancellationToken ct);

    /// <summary>
    /// Subscribes the observer to an event of an item of a commodity interface.
    /// </summary>
    Task<CommodityEventSubscriptionId> SubscribeAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, string @event, IObserver<SerializedEventArgs> observer, CancellationToken ct);

    /// <summary>
    /// Ends a subscription made by <see cref="SubscribeAsync"/>.
    /// </summary>
    Task UnsubscribeAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, CommodityEventSubscriptionId subscription, CancellationToken ct);
}
