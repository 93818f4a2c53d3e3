/*
 * Stands in for commodity support that does nothing: discovery calls return empty sequences, and
 * property access, operation checks and event subscriptions fail with NotSupportedException. The
 * plugin info it reports marks it as not enabled, and its start and stop hooks do nothing.
 */
namespace Torritix.TechHub.Commodity;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Commodity;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Null implementation of ICommoditySupport for minimum functionality when opt-in basic is not desired.
/// Used to avoid null checks and provide a safe default when no basic support is available.
/// </summary>
internal class NullBasicCommoditySupport : ICommoditySupport, IAgentPlugin
{
    /// <summary>
    /// Built once per instance and returned by GetAgentPluginInfo on every call.
    /// </summary>
    private AgentPluginInfo _api = new()
    {
        PluginName = "Null Basic Commodity Support",
        PluginGuid = Guid.Empty,
        PluginVersion = "3.5.13.8973",
        PluginDescription = "Null Basic Commodity Support plugin",
        PluginEnabled = false,
        PluginApiVersion = "3.5.13.8973"
    };

    /// <summary>
    /// Both discovery methods ignore their arguments and token and return empty sequences, so a
    /// caller enumerating interfaces or items finds nothing.
    /// </summary>
    async ValueTask<IEnumerable<CommodityInterfaceId>> ICommoditySupport.GetCommodityInterfacesAsync(CancellationToken ct) => await ValueTask.FromResult(Enumerable.Empty<CommodityInterfaceId>());
    async Task<IEnumerable<ItemId>> ICommoditySupport.GetItemsAsync(CommodityInterfaceId interfaceId, CancellationToken ct) => await Task.FromResult(Enumerable.Empty<ItemId>());
    /// <summary>
    /// Awaiting a faulted task inside an async method puts the NotSupportedException on the
    /// returned task, so it appears when the caller awaits, not when the method is called.
    /// </summary>
    async Task<object?> ICommoditySupport.GetPropertyAsync(CommodityInterfaceId interfaceId, ItemId item, string property, CancellationToken ct) => await Task.FromException<object?>(new NotSupportedException());
    async ValueTask<bool> ICommoditySupport.IsOperationSupportedAsync(CommodityInterfaceId interfaceId, ItemId item, string member, CommodityOperation operation, CancellationToken ct) => await Task.FromException<bool>(new NotSupportedException());
    async Task ICommoditySupport.SetPropertyAsync(CommodityInterfaceId interfaceId, ItemId item, string property, object? value, CancellationToken ct) => await Task.FromException(new NotSupportedException());

    /// <summary>
    /// The observer is never stored or called, since the subscription fails before any id is
    /// produced.
    /// </summary>
    async Task<CommodityEventSubscriptionId> ICommoditySupport.SubscribeAsync(CommodityInterfaceId interfaceId, ItemId item, string @event, IObserver<SerializedEventArgs> observer, CancellationToken ct) => await Task.FromException<CommodityEventSubscriptionId>(new System.NotSupportedException());
    async Task ICommoditySupport.UnsubscribeAsync(CommodityInterfaceId interfaceId, ItemId item, CommodityEventSubscriptionId subscription, CancellationToken ct) => await Task.FromException(new NotSupportedException());
    AgentPluginInfo IAgentPlugin.GetAgentPluginInfo() => _api;
    /// <summary>
    /// Start and stop have nothing to set up or release.
    /// </summary>
    void IAgentPlugin.OnStartPlugin() { }
    void IAgentPlugin.OnStopPlugin() { }
}
