using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Plugins.UserProcessProxy;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.SystemNotification;

/// <summary>
/// 134: the user process proxy, which the TechHub service loads beside it: it hands a collection to the
/// user process as a command and gives back the items that the user process pushes for it. The user process
/// can't be launched here (Windows sessions), so the test stands where it would, on the proxy's host surface.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class UserProcessProxyTests
{
    [Fact]
    public void ACollectionIsSentToTheUserProcessAndReturnsTheItemsItPushesForTheRequest()
    {
        var (agent, log) = AgentRunner.Run(["Torritix.GalveVex.Plugins.UserProcessProxy.dll"], current: true);
        try
        {
            Assert.Contains("Plugin Torritix.TechHub.Plugins.UserProcessProxy.UserProcessProxy started", log);
            var proxy = agent.FindPluginByType<IUserProcessProxy>();
            var datatype = new DatatypeId(Guid.NewGuid());

            // Without a user process attached, nothing takes the command.
            Assert.Throws<InvalidOperationException>(() => proxy.CollectData(datatype, ItemId.All, UserSessionAttribute.UserIdentity.CurrentUser, CancellationToken.None));

            var items = new List<ICollectionDatatypeItem>();
            CollectDataCommand? sent = null;
            var host = (IUserProcessHost)proxy;
            host.HostCommandRequested += (_, cmd) =>
            {
                if (cmd is not CollectDataCommand collect)
                {
                    return;
                }

                sent = collect;
                // The user process answers later, over its own channel; an answer to another request is dropped.
                Task.Run(async () =>
                {
                    await Task.Delay(200);
                    await host.PushCollectionItemsAsync(Guid.NewGuid(), new List<ICollectionDatatypeItem>());
                    await host.PushCollectionItemsAsync(cmd.RequestId, items);
                });
            };

            var result = proxy.CollectData(datatype, ItemId.All, UserSessionAttribute.UserIdentity.Admin, CancellationToken.None);
            Assert.Same(items, result);
            Assert.Equal(datatype, sent!.DatatypeId);
            Assert.Equal(UserSessionAttribute.UserIdentity.Admin, sent.ExecutionIdentity);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void AReplyPushedWhileTheCommandIsStillBeingSentIsNotDropped()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.GalveVex.Plugins.UserProcessProxy.dll"], current: true);
        try
        {
            var proxy = agent.FindPluginByType<IUserProcessProxy>();
            var host = (IUserProcessHost)proxy;
            var items = new List<ICollectionDatatypeItem>();
            // The user process answers at once, before the command's send has returned.
            host.HostCommandRequested += (_, cmd) => host.PushCollectionItemsAsync(cmd.RequestId, items).GetAwaiter().GetResult();

            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
            Assert.Same(items, proxy.CollectData(new DatatypeId(Guid.NewGuid()), ItemId.All, UserSessionAttribute.UserIdentity.CurrentUser, cts.Token));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
