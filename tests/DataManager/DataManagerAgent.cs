using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.DataManager;

/// <summary>
/// An agent on the plugin assemblies beside the tests that the wildcards name, set as the agent of the process (as
/// a program's agent service sets its own) until disposed, with no validation schema: the data manager sub-agent's
/// config asks for <c>AllowTorritixTrusted</c>, which refuses these unsigned builds.
/// </summary>
internal sealed class DataManagerAgent : IDisposable
{
    /// <summary>
    /// The plugin wildcards of the data manager sub-agent (085).
    /// </summary>
    public static readonly string[] SubAgentWildcards =
    [
        "Torritix.Client.Framework.Plugin.*.dll",
        "Torritix.UnifiedAgent.*.dll",
        "Torritix.TechHub.DataStorePlugin.dll",
        "Torritix.TechHub.SecureFileStorePlugin.dll",
        "Torritix.TechHub.Instrumentation.DataManager.dll",
        "Torritix.TechHub.Commodity.DataManager.dll",
        "Torritix.DTM.Messaging.Plugin.dll"
    ];

    private readonly IAgent _previous = AgentInstance.Current;

    public DataManagerAgent(string[] wildcards)
    {
        (Agent, _) = AgentRunner.Run(wildcards, current: true);
    }

    public Agent Agent { get; }

    public string Log => AgentRunner.ReadLog(Agent);

    public T Plugin<T>() => Agent.PluginManager.FindPluginByType<T>();

    public void Dispose()
    {
        Agent.StopThread();
        AgentInstance.Current = _previous;
    }
}
