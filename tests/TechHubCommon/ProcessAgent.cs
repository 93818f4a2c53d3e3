using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.TechHubCommon;

/// <summary>
/// The TechHub base classes log through the agent of the process (<see cref="AgentInstance.Current"/>), as in the
/// service; the tests that make them set it to an agent of their own, so they run apart from the others.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class ProcessAgentCollection
{
    public const string Name = "TechHubCommon process agent";
}

/// <summary>
/// An agent without plugins, set as the agent of the process until disposed; its log holds what the classes log.
/// </summary>
internal sealed class ProcessAgent : IDisposable
{
    private readonly IAgent _previous = AgentInstance.Current;

    public ProcessAgent()
    {
        (Agent, _) = AgentRunner.Run(["none.dll"]);
        AgentInstance.Current = Agent;
    }

    public Agent Agent { get; }

    public string Log => AgentRunner.ReadLog(Agent);

    public void Dispose()
    {
        AgentInstance.Current = _previous;
        Agent.StopThread();
    }
}
