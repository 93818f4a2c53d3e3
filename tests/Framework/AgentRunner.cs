using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Tests.Framework;

/// <summary>
/// Runs an agent, as the programs do, on the plugin assemblies beside the tests that the wildcards name,
/// until its plugins have started; its log goes to a folder of its own. With <c>current</c> it is set as the agent of the
/// process (<see cref="AgentInstance.Current"/>) before it loads them, as a program's agent service does.
/// </summary>
internal static class AgentRunner
{
    public static (Agent Agent, string Log) Run(string[] wildcards, PluginValidationSchema schema = PluginValidationSchema.None, bool adhoc = false, bool current = false)
    {
        var config = new UnifiedAgentConfigWindows(Guid.NewGuid(), Guid.NewGuid(),
            adhoc ? UnifiedAgentPluginLoadBehavior.AdhocLoadingIgnorePluginOrder : UnifiedAgentPluginLoadBehavior.Ordered)
        {
            ProductName = "Tests",
            LogDirectory = Path.Combine(Path.GetTempPath(), "agent-tests-" + Guid.NewGuid()),
            AgentDataDirectory = Path.Combine(Path.GetTempPath(), "agent-data-" + Guid.NewGuid()),
            PluginWildcards = wildcards,
            AllowUnelevatedExecution = true,
            PluginValidationSchema = schema,
            CertificateStores = ["Torritix Trust"],
        };
        var agent = new Agent(config);
        if (current)
        {
            AgentInstance.Current = agent;
        }

        agent.StartThread();
        var until = DateTime.UtcNow.AddSeconds(20);
        while (!ReadLog(agent).Contains("Agent started") && DateTime.UtcNow < until)
        {
            Thread.Sleep(50);
        }

        return (agent, ReadLog(agent));
    }

    public static string ReadLog(Agent agent)
    {
        var file = Directory.GetFiles(Agent.LogDirectoryOf(agent.AgentConfig)).SingleOrDefault();
        if (file == null)
        {
            return "";
        }

        using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        return new StreamReader(stream).ReadToEnd();
    }
}
