using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.Tests.Framework;

public interface IProvider
{
}

/// <summary>
/// Plugins of the test assembly, loaded by the agents of the framework tests.
/// </summary>
public abstract class TestPlugin : IAgentPlugin
{
    public static readonly List<string> StartOrder = new();

    public bool Started { get; private set; }

    public virtual AgentPluginInfo GetAgentPluginInfo() => new() { PluginName = GetType().Name, PluginEnabled = true };

    public void OnStartPlugin()
    {
        Started = true;
        lock (StartOrder)
        {
            StartOrder.Add(GetType().Name);
        }
    }

    public void OnStopPlugin() => Started = false;
}

// Declared before the plugin it requires, so that only the agent's ordering starts it after that one.
[Plugin("{7B0C1A61-0000-4000-8000-000000000002}", "A consumer")]
[PluginRequires(Id = "{7B0C1A61-0000-4000-8000-000000000001}")]
public class AConsumerPlugin : TestPlugin
{
    public AConsumerPlugin(IAgent agent)
    {
    }

    public AConsumerPlugin(IAgent agent, IProvider provider)
    {
        Provider = provider;
    }

    public IProvider Provider { get; }
}

[Plugin("{7B0C1A61-0000-4000-8000-000000000001}", "Z provider")]
public class ZProviderPlugin : TestPlugin, IProvider
{
}

[Plugin("{7B0C1A61-0000-4000-8000-000000000003}", "Orphan")]
[PluginRequires(Id = "{7B0C1A61-0000-4000-8000-0000000000FF}")]
public class OrphanPlugin : TestPlugin
{
}

[Plugin("{7B0C1A61-0000-4000-8000-000000000004}", "Dynamic orphan")]
[PluginRequires(Id = "{7B0C1A61-0000-4000-8000-0000000000FF}", AllowDynamicResolving = true)]
public class DynamicOrphanPlugin : TestPlugin
{
}

[Plugin("{7B0C1A61-0000-4000-8000-000000000005}", "Disabled")]
public class DisabledPlugin : TestPlugin
{
    public override AgentPluginInfo GetAgentPluginInfo() => new() { PluginName = nameof(DisabledPlugin), PluginEnabled = false };
}
