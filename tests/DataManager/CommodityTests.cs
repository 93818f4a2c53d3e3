using System.Reflection;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Commodity;
using Torritix.TechHub.Common.PluginInterfaces.Commodity;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.DataManager;

/// <summary>
/// 133 and 024 in the TechHub service: the commodity manager hands a client's commodity request to the support plugin
/// that claims it; the client request handler in front of it starts beside it.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CommodityTests
{
    private static readonly CancellationToken Ct = CancellationToken.None;
    private static readonly ClientAppId ClientApp = new("{843239f6-a4a7-467b-a1c4-76ec6076cc0f}");

    [Fact]
    public async Task ManagerHandsARequestToTheSupportPluginThatClaimsItAndTheRestToNone()
    {
        using var service = new DataManagerAgent([
            "Torritix.TechHub.Commodity.CommodityManager.dll", "Torritix.TechHub.Commodity.ClientRequestHandler.dll", "Torritix.Tests.dll"]);
        Assert.Contains("Plugin Torritix.TechHub.Commodity.CommodityManager started", service.Log);
        Assert.Contains("Plugin Torritix.TechHub.Commodity.ClientRequestHandler started", service.Log);
        var manager = service.Plugin<ICommodityManager>();
        var until = DateTime.UtcNow.AddSeconds(10);
        while (!(await manager.GetCommodityInterfacesAsync(ClientApp, Ct)).Any() && DateTime.UtcNow < until)
        {
            await Task.Delay(50);
        }

        Assert.Equal([FanSupportPlugin.Fan], await manager.GetCommodityInterfacesAsync(ClientApp, Ct));
        Assert.Equal([FanSupportPlugin.Item], await manager.GetItemsAsync(ClientApp, FanSupportPlugin.Fan, Ct));
        Assert.Equal(2400, await manager.GetPropertyAsync(ClientApp, FanSupportPlugin.Fan, FanSupportPlugin.Item, "Speed", Ct));

        // A member that the plugin does not claim falls to the empty basic support, which supports nothing.
        await Assert.ThrowsAsync<NotSupportedException>(() => manager.GetPropertyAsync(ClientApp, FanSupportPlugin.Fan, FanSupportPlugin.Item, "Mode", Ct));
        // An interface that no plugin reports is refused.
        var other = new CommodityInterfaceId(Guid.NewGuid().ToString("B"));
        await Assert.ThrowsAsync<DtpException>(() => manager.GetItemsAsync(ClientApp, other, Ct));
    }

    [Fact]
    public async Task ARequestMadeWhileTheRegistrationStillAddsPluginsIsNotDisturbedByIt()
    {
        using var process = new ProcessAgent();
        ICommodityManager manager = new CommodityManager(process.Agent);
        var listed = new TaskCompletionSource();
        var answered = new TaskCompletionSource();
        var other = new CommodityInterfaceId(Guid.NewGuid().ToString("B"));
        var registration = (Task)typeof(CommodityManager).GetMethod("RegisterOperationsHandledByExtensionPluginsAsync", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(manager, [new ICommoditySupport[] { new GatedFanSupport([FanSupportPlugin.Fan], Task.CompletedTask, answered.Task), new GatedFanSupport([FanSupportPlugin.Fan, other], listed.Task, Task.CompletedTask) }, Ct])!;

        // The first plugin is registered; the client goes through the interfaces and that plugin while the second is added.
        var interfaces = (await manager.GetCommodityInterfacesAsync(ClientApp, Ct)).GetEnumerator();
        Assert.True(interfaces.MoveNext());
        var speed = manager.GetPropertyAsync(ClientApp, FanSupportPlugin.Fan, FanSupportPlugin.Item, "Speed", Ct);
        listed.SetResult();
        await registration;
        answered.SetResult();

        Assert.False(interfaces.MoveNext());
        Assert.Equal(2400, await speed);
    }

    [Fact]
    public async Task AnOperationThatNoSupportPluginClaimsOnAKnownInterfaceIsNotSupported()
    {
        using var process = new ProcessAgent();
        ICommodityManager manager = new CommodityManager(process.Agent);
        await (Task)typeof(CommodityManager).GetMethod("RegisterOperationsHandledByExtensionPluginsAsync", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(manager, [new ICommoditySupport[] { new FanSupportPlugin() }, Ct])!;

        Assert.True(await manager.IsOperationSupportedAsync(ClientApp, FanSupportPlugin.Fan, FanSupportPlugin.Item, "Speed", CommodityOperation.GetProperty, Ct));
        Assert.False(await manager.IsOperationSupportedAsync(ClientApp, FanSupportPlugin.Fan, FanSupportPlugin.Item, "Mode", CommodityOperation.GetProperty, Ct));
    }

    /// <summary>
    /// The fan support, not itself a plugin of the tests, that lists its interfaces and claims an operation only once the given tasks complete.
    /// </summary>
    private sealed class GatedFanSupport(CommodityInterfaceId[] interfaces, Task listed, Task answered) : FanSupportPlugin, ICommoditySupport
    {
        public new async ValueTask<IEnumerable<CommodityInterfaceId>> GetCommodityInterfacesAsync(CancellationToken ct)
        {
            await listed;
            return interfaces;
        }

        public new async ValueTask<bool> IsOperationSupportedAsync(CommodityInterfaceId interfaceId, ItemId item, string member, CommodityOperation operation, CancellationToken ct)
        {
            await answered;
            return true;
        }
    }
}

/// <summary>
/// A commodity support plugin of one fan, created before the other plugins so that the commodity manager finds it.
/// </summary>
[Plugin("{7B0C1A61-0000-4000-8000-000000000010}", "Fan commodity support", PluginOrderGroupType.Internal)]
public class FanSupportPlugin : TestPlugin, ICommoditySupport
{
    public static readonly CommodityInterfaceId Fan = new("{7B0C1A61-0000-4000-8000-0000000000F0}");
    public static readonly ItemId Item = new("fan1");

    public ValueTask<IEnumerable<CommodityInterfaceId>> GetCommodityInterfacesAsync(CancellationToken ct) => ValueTask.FromResult<IEnumerable<CommodityInterfaceId>>([Fan]);

    public Task<IEnumerable<ItemId>> GetItemsAsync(CommodityInterfaceId interfaceId, CancellationToken ct) => Task.FromResult<IEnumerable<ItemId>>([Item]);

    public ValueTask<bool> IsOperationSupportedAsync(CommodityInterfaceId interfaceId, ItemId item, string member, CommodityOperation operation, CancellationToken ct) =>
        ValueTask.FromResult(member == "Speed" && operation == CommodityOperation.GetProperty);

    public Task<object> GetPropertyAsync(CommodityInterfaceId interfaceId, ItemId item, string property, CancellationToken ct) => Task.FromResult<object>(2400);

    public Task SetPropertyAsync(CommodityInterfaceId interfaceId, ItemId item, string property, object value, CancellationToken ct) => throw new NotSupportedException();

    public Task<CommodityEventSubscriptionId> SubscribeAsync(CommodityInterfaceId interfaceId, ItemId item, string @event, IObserver<SerializedEventArgs> observer, CancellationToken ct) => throw new NotSupportedException();

    public Task UnsubscribeAsync(CommodityInterfaceId interfaceId, ItemId item, CommodityEventSubscriptionId subscription, CancellationToken ct) => throw new NotSupportedException();
}
