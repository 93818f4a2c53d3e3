namespace Torritix.TechHub.Common.PluginInterfaces.Commodity;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;

/// <summary>
/// Commodity support interface. Implement this interface to facilitate communication between clients and devices of a certain commodity type.
/// </summary>
/// <remarks>
/// Each datatype has its own commodity interface.
/// The getproperty, setproperty, subscribe, and unsubscribe methods use serialized strings to allow for a more dynamic interface.
/// The serialized values are transported in CommodityInterfaceGetPropertyRequestMessage, CommodityInterfaceSetPropertyRequestMessage, CommodityInterfaceSubscribeRequestMessage, and CommodityInterfaceUnsubscribeRequestMessage.
/// TechHub will assume that async and non-event/subscription methods are expected to return quickly from commodity datatypes. It's okay if the implementation is actually not completed (connection to device not yet established),
/// in that case it should just return an empty list and try again later, i.e., use Task.Delay and retry on a limited and sensible basis.
/// </remarks>
public interface ICommoditySupport
{
    /// <summary>
    /// Returns a list of datatypes representing supported commodity interfaces.
    /// </summary>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>List of commodity interface datatype IDs.</returns>
    ValueTask<IEnumerable<CommodityInterfaceId>> GetCommodityInterfacesAsync(CancellationToken ct);

    /// <summary>
    /// Returns a list of item IDs supported by the commodity interface.
    /// </summary>
    /// <param name="interfaceId">Commodity interface ID.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>List of item IDs.</returns>
    /// <exception cref="KeyNotFoundException">If the interface ID is not supported.</exception>
    Task<IEnumerable<ItemId>> GetItemsAsync(CommodityInterfaceId interfaceId, CancellationToken ct);

    /// <summary>
    /// Returns whether the commodity interface supports the requested operation.
    /// </summary>
    /// <param name="interfaceId">Commodity interface ID.</param>
    /// <param name="item">Item ID of the commodity interface.</param>
    /// <param name="member">Member that the client wpuld like to perform this operation on. Can be a property or event.</param>
    /// <param name="operation">Operation to perform on the member.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Boolean indicating whether the commodity interface supports the requested operation.</returns>
    /// <exception cref="KeyNotFoundException">If the interface ID or item ID is not supported.</exception>
    ValueTask<bool> IsOperationSupportedAsync(CommodityInterfaceId interfaceId, ItemId item, string member, CommodityOperation operation, CancellationToken ct);

    /// <summary>
    /// Returns the value of the requested datatype and item ID's property.
    /// </summary>
    /// <param name="interfaceId">Commodity interface ID.</param>
    /// <param name="item">Item ID of the commodity interface.</param>
    /// <param name="property">The DataMember which to provide value for, most of the time a "friendly" string.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>The value of the requested datatype and item ID's property.</returns>
    /// <exception cref="KeyNotFoundException">If the interface ID, item ID, or member name are not supported.</exception>
    /// <exception cref="InvalidOperationException">If the property is not supported.</exception>
    Task<object> GetPropertyAsync(CommodityInterfaceId interfaceId, ItemId item, string property, CancellationToken ct);

    /// <summary>
    /// Sets the datatype and item ID's property.
    /// </summary>
    /// <param name="interfaceId">Commodity interface ID.</param>
    /// <param name="item">Item ID of the commodity interface.</param>
    /// <param name="property">The DataMember which to set value for, most of the time a "friendly" string.</param>
    /// <param name="value">The new value.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    /// <exception cref="KeyNotFoundException">If the interface ID, item ID, or member name are not supported.</exception>
    /// <exception cref="InvalidOperationException">If the property is not supported.</exception>
    Task SetPropertyAsync(CommodityInterfaceId interfaceId, ItemId item, string property, object value, CancellationToken ct);

    /// <summary>
    /// Subscribes on the event for the item ID and datatype.
    /// </summary>
    /// <param name="interfaceId">Commodity interface ID.</param>
    /// <param name="item">Item ID of the commodity interface.</param>
    /// <param name="event">Eventname-identifying the DataMember the event subscribe to.</param>
    /// <param name="observer">The observer instance for the event.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>CommodityEventSubscriptionId.</returns>
    /// <exception cref="KeyNotFoundException">If the interface ID, item ID, or member name are not supported.</exception>
    Task<CommodityEventSubscriptionId> SubscribeAsync(CommodityInterfaceId interfaceId, ItemId item, string @event, IObserver<SerializedEventArgs> observer, CancellationToken ct);

    /// <summary>
    /// Unsubscribes from the event for the item ID and datatype.
    /// </summary>
    /// <param name="interfaceId">Commodity interface ID.</param>
    /// <param name="item">DeviceID of the commodity interface.</param>
    /// <param name="subscription">The subscription.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    /// <exception cref="KeyNotFoundException">If the interface ID, item ID, or member name are not supported.</exception>
    Task UnsubscribeAsync(CommodityInterfaceId interfaceId, ItemId item, CommodityEventSubscriptionId subscription, CancellationToken ct);
}
