using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.Constraints;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.Middleware;
using Torritix.ModelManagement.Framework.ModelManagerPlugin;
using Torritix.ModelManagement.Framework.Sdk;
using Torritix.Tests.Framework;

namespace Torritix.Tests.ModelManagement;

/// <summary>
/// 214 (the model manager that 095 publishes) with the SDK plugin (089), behind the check in an agent with 095's
/// wildcards and the SDK's assembly (095 loads every assembly beside it; 016's wildcards name the SDK): a model
/// interface asked of the SDK is resolved by the manager to the model plugins that the agent started, and each run
/// goes as a middleware job to the plugin that meets the required constraints, as the model resolution plugin finds.
/// </summary>
[Collection("ModelManagement")]
public class ModelManagerTests
{
    private static readonly string[] Wildcards =
    [
        "Torritix.Client.Framework.Plugin.*.dll", "Torritix.UnifiedAgent.*.dll", "Torritix.ModelManagement.Framework.*Plugin.dll",
        "Torritix.Policy.Adapter.Intune.dll", "Torritix.Policy.Manager.Client.dll", "Torritix.TechHub.Instrumentation.Sdk.dll",
        "Torritix.ModelManagement.Framework.Sdk.dll",
    ];

    private static readonly ConstraintId Memory = ConstraintId.New();

    public record EchoInput(string Text) : IInput
    {
        public Dictionary<string, object> ToDictionary() => new() { ["Text"] = Text };
    }

    public record EchoOutput(string Text) : IOutput
    {
        public Dictionary<string, object> ToDictionary() => new() { ["Text"] = Text };
    }

    [ModelInterface("{6f1f3a52-0d4e-4c2b-9a57-3b1de2f0c4a1}", "1.2")]
    public interface IEchoModel : IRunModel<EchoInput, EchoOutput>;

    /// <summary>The echo model behind an interface that lists another generic interface first.</summary>
    [ModelInterface("{6f1f3a52-0d4e-4c2b-9a57-3b1de2f0c4a1}", "1.2")]
    public interface IComparableEchoModel : IComparable<IComparableEchoModel>, IRunModel<EchoInput, EchoOutput>;

    /// <summary>A model plugin that serves the echo model, answering with its name and the input's text.</summary>
    private sealed class EchoPlugin(string name, int memoryGb, string version) : IModelPlugin, IFrameworkPlugin
    {
        private readonly PluginId _id = PluginId.From(Guid.NewGuid());

        public event EventHandler? PluginConditionChangeHandler;

        public AgentPluginInfo GetAgentPluginInfo() => new() { PluginGuid = _id.Value, PluginName = name, PluginVersion = "1.0.0.0" };

        public void OnStartPlugin() { }

        public void OnStopPlugin() { }

        public Task InitializeAsync(CancellationToken ct) => Task.CompletedTask;

        public Task UninitializeAsync(CancellationToken ct) => Task.CompletedTask;

        public Task<Version> GetCoreVersionAsync(CancellationToken ct) => Task.FromResult(new Version(1, 0));

        public Task<PluginCondition> CurrentConditionAsync() => Task.FromResult<PluginCondition>(new PluginRunningCondition());

        public ValueTask<ModelPluginInfo> GetModelPluginInfoAsync(CancellationToken ct)
        {
            var descriptor = new ModelDescriptor("echo", ModelIdentifier.FromInterface<IEchoModel>().ModelId, InterfaceVersion.Parse(version), []);
            return new(new ModelPluginInfo(_id, new Version(1, 0), name, OptimizationTarget.Resolve("cpu"),
                new ModelDescriptors(new Dictionary<ModelIdentifier, ModelDescriptor> { [new ModelIdentifier(descriptor)] = descriptor })));
        }

        public ValueTask<IReadOnlyList<ConstraintId>> GetConstraintsAsync(CancellationToken ct) => new([Memory]);

        public ValueTask<IConstraintValue?> GetConstraintValueAsync(ConstraintId constraintId, CancellationToken ct) =>
            new(ConstraintValue.Create(_id, memoryGb));

        public async Task RunJobAsync(IJob job, CancellationToken ct)
        {
            var input = (await job.GetModelInputAsync(ct)).ToInput<EchoInput>();
            await ((IRunJob)job).OnSuccessAsync(ModelOutput.FromOutput(new EchoOutput($"{name}: {input.Text}")));
            await job.OnCompletedAsync();
        }

        public ValueTask CancelRunningJobsAsync(CancellationToken ct) => ValueTask.CompletedTask;
    }

    [Fact]
    public async Task TheSdkRunsAModelOnThePluginThatMeetsTheRequiredConstraints()
    {
        var (agent, log) = AgentRunner.Run(Wildcards);
        try
        {
            foreach (var plugin in new[] { typeof(ModelManagerPlugin), typeof(ModelManagementSdkPlugin) })
            {
                Assert.Contains($"({plugin.FullName}) constructed", log);
                Assert.Contains($"Plugin {plugin.FullName} started", log);
            }

            agent.PluginManager.StartPlugins([new EchoPlugin("small", 4, "1.2"), new EchoPlugin("large", 32, "1.2"), new EchoPlugin("newer", 64, "1.3")]);
            var sdk = agent.PluginManager.FindPluginByType<IModelManagementSdk>();
            await sdk.WaitUntilReadyAsync(TimeSpan.FromSeconds(10), default);

            var model = await sdk.GetModelAsync<IEchoModel>(default);
            var large = await model.RunAsync(new EchoInput("hi"), ConstraintSpec.Builder.AddRequiredConstraint(GreaterThanConstraint.Create<int>(Memory, 8)).Build());
            var comparable = await sdk.GetModelAsync<IComparableEchoModel>(default);
            var any = await sdk.GetModelAsync<IEchoModel>(VersionResolutionBehavior.MinorVersionAny, default);

            Assert.Equal("large: hi", large.Text);
            Assert.Equal("large: hi", (await comparable.RunAsync(new EchoInput("hi"), ConstraintSpec.Builder.AddRequiredConstraint(GreaterThanConstraint.Create<int>(Memory, 8)).Build())).Text);
            Assert.Equal(InterfaceVersion.Create(1, 2), model.ModelDescriptor.Version);
            Assert.Equal([Memory], await model.GetSupportedConstraintsByPluginIdAsync((await model.GetConstraintValuesAsync(Memory, default))[0].PluginId, default));
            Assert.Equal("newer: hi", (await any.RunAsync(new EchoInput("hi"))).Text);
            await Assert.ThrowsAsync<UnsatisfiableConstraintsException>(() =>
                model.RunAsync(new EchoInput("hi"), ConstraintSpec.Builder.AddRequiredConstraint(GreaterThanConstraint.Create<int>(Memory, 40)).Build()));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task ALoadWhoseJobFailsThrowsToTheCaller()
    {
        var job = LoadJob.CreateJob(new JobDetails(JobTemperature.Cold, ModelIdentifier.FromInterface<IEchoModel>().ModelId,
            InterfaceVersion.Create(1, 2), VersionResolutionBehavior.MinorVersionAny, null));
        await job.OnErrorAsync(new InvalidOperationException("out of memory"));
        await job.OnCompletedAsync();

        await Assert.ThrowsAsync<InvalidOperationException>(() => job.WaitForLoadAsync(default));
    }
}
