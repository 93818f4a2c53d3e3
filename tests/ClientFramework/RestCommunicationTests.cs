using Torritix.Client.Framework.Plugin.Communication;
using Torritix.Client.Framework.Plugin.Communication.Rest;
using Torritix.Tests.Framework;

namespace Torritix.Tests.ClientFramework;

public class RestCommunicationTests
{
    [Fact]
    public void RunningManagerHandsOutANewProviderOfARegisteredType()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Client.Framework.Plugin.Communication.dll"]);
        var manager = agent.FindPluginByType<RESTCommManager>();

        Assert.False(manager.AddServiceProvider(typeof(string)));
        Assert.Null(RESTCommManager.FindRestCommManagerWithServiceProvider(agent, typeof(RestServiceProvider)));
        Assert.True(manager.AddServiceProvider(typeof(RestServiceProvider)));
        Assert.Same(manager, RESTCommManager.FindRestCommManagerWithServiceProvider(agent, typeof(RestServiceProvider)));
        var first = manager.GetServiceProvider(typeof(RestServiceProvider));
        Assert.IsType<RestServiceProvider>(first);
        Assert.NotSame(first, manager.GetServiceProvider(typeof(RestServiceProvider)));

        agent.StopThread();
        Assert.Null(manager.GetServiceProvider(typeof(RestServiceProvider)));
    }
}
