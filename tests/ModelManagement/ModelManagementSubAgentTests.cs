using System.Reflection;
using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.Constraints;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.Middleware;
using Torritix.ModelManagement.Framework.Utilities.Repository;
using Torritix.ModelManagement.Framework.Utilities.Telemetry;
using Torritix.Tests.Framework;
using Torritix.Tests.Programs;

namespace Torritix.Tests.ModelManagement;

/// <summary>
/// 095 (Torritix.ModelManagement.Framework): the model management sub-agent, started as its README does. Its config
/// asks for the Windows plugin validation, which no assembly of the build passes here, so it refuses each and starts;
/// its plugins (policy 087, model resolution 017, telemetry 128) are tried behind the check, in an agent with its
/// wildcards and no schema.
/// </summary>
[Collection("ModelManagement")]
public class ModelManagementSubAgentTests
{
    private static readonly string[] SubAgentWildcards =
    [
        "Torritix.Client.Framework.Plugin.*.dll", "Torritix.UnifiedAgent.*.dll", "Torritix.ModelManagement.Framework.*Plugin.dll",
        "Torritix.Policy.Adapter.Intune.dll", "Torritix.Policy.Manager.Client.dll", "Torritix.TechHub.Instrumentation.Sdk.dll",
    ];

    private static readonly string Log = Path.Combine("/usr/share/Torritix", "Torritix.ModelManagement.Framework.Subagent", "Logs",
        $"Torritix.ModelManagement.Framework.Subagent_{DateTime.Now:yyyyMMdd}.log");

    private static readonly ConstraintId Memory = ConstraintId.New();

    private sealed record Choice(string Name, int MemoryGb) : IProvideConstraintValues
    {
        public ValueTask<IReadOnlyList<ConstraintId>> GetConstraintsAsync(CancellationToken ct) => new([Memory]);

        public ValueTask<IConstraintValue> GetConstraintValueAsync(ConstraintId constraintId, CancellationToken ct) =>
            new(ConstraintValue.Create(PluginId.From(Guid.Empty), MemoryGb));
    }

    [Fact]
    public void SubAgentRefusesTheUnsignedPluginsOfItsWildcardsAndStarts()
    {
        var offset = File.Exists(Log) ? new FileInfo(Log).Length : 0;
        using var subAgent = new ProgramRunner("Torritix.ModelManagement.Framework", "Torritix.ModelManagement.Framework");

        var log = "";
        for (var until = DateTime.UtcNow.AddSeconds(30); !log.Contains("Agent started") && DateTime.UtcNow < until; Thread.Sleep(200))
        {
            log = ReadFrom(offset);
        }

        subAgent.Terminate();
        Assert.Contains("Agent started", log);
        foreach (var plugin in new[] { "PolicyPlugin", "ModelResolutionPlugin", "TelemetryPlugin" })
        {
            Assert.Contains($"Plugin assembly Torritix.ModelManagement.Framework.{plugin}.dll refused: no valid signature", log);
        }
    }

    [Fact]
    public void BehindTheCheckTheAgentConstructsAndStartsThePluginsOfItsWildcards()
    {
        var (agent, log) = AgentRunner.Run(SubAgentWildcards);
        try
        {
            foreach (var plugin in new[]
                     {
                         typeof(Torritix.ModelManagement.Framework.PolicyPlugin.PolicyPlugin),
                         typeof(Torritix.ModelManagement.Framework.ModelResolutionPlugin.ModelResolutionPlugin),
                         typeof(Torritix.ModelManagement.Framework.TelemetryPlugin.TelemetryPlugin),
                     })
            {
                Assert.Contains($"({plugin.FullName}) constructed", log);
                Assert.Contains($"Plugin {plugin.FullName} started", log);
            }
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task ModelResolutionKeepsTheChoicesThatMeetEveryRequiredConstraintAndScoresOptionalOnesByTheShareMet()
    {
        var (agent, _) = AgentRunner.Run(SubAgentWildcards);
        try
        {
            var resolution = agent.PluginManager.FindPluginByType<IModelResolution>();
            Choice small = new("small", 4), medium = new("medium", 16), large = new("large", 64);
            List<Choice> choices = [small, medium, large];
            IConstraint[] constraints = [GreaterThanConstraint.Create<int>(Memory, 8), LessThanConstraint.Create(Memory, 32)];

            var required = await resolution.ResolveRequiredConstraintsAsync(constraints, choices, EqualityComparer<Choice>.Default, default);
            var optional = await resolution.ResolveOptionalConstraintsAsync(constraints, choices, EqualityComparer<Choice>.Default, default);
            var none = await resolution.ResolveRequiredConstraintsAsync([], choices, EqualityComparer<Choice>.Default, default);

            Assert.Equal([new Resolved<Choice>(medium, 1f)], required);
            Assert.Equal([new Resolved<Choice>(small, 0.5f), new Resolved<Choice>(medium, 1f), new Resolved<Choice>(large, 0.5f)],
                optional.OrderBy(r => r.Value.MemoryGb));
            Assert.Equal(3, none.Count);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task AHeartbeatThatCannotBeSentLeavesTheQueuedErrorsForTheNextOne()
    {
        var (agent, _) = AgentRunner.Run(SubAgentWildcards);
        try
        {
            var telemetry = agent.PluginManager.FindPluginByType<Torritix.ModelManagement.Framework.TelemetryPlugin.TelemetryPlugin>();
            var directory = Path.Combine(Path.GetTempPath(), "mmf-errors-" + Guid.NewGuid());
            var errors = new ErrorDataJsonRepository(new Log(new LogFile(directory, "tests", LogFile.RolloverScheme.UniqueFile), "Errors"));
            errors.GetErrorDataAndFlushAll(null);
            errors.PushErrorData("a", new ErrorData { Code = "E1", LastTime = DateTime.UtcNow });

            // No service has reported itself available, so the heartbeat is not sent.
            await (Task)telemetry.GetType().GetMethod("SendScheduledHeartbeatAsync", BindingFlags.Instance | BindingFlags.NonPublic)!
                .Invoke(telemetry, [CancellationToken.None, false])!;

            Assert.Equal(["E1"], errors.GetErrorDataAndFlushAll(null).Select(e => e.Code));
        }
        finally
        {
            agent.StopThread();
        }
    }

    private static string ReadFrom(long offset)
    {
        if (!File.Exists(Log))
        {
            return "";
        }

        using var stream = new FileStream(Log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        stream.Seek(offset, SeekOrigin.Begin);
        return new StreamReader(stream).ReadToEnd();
    }
}
