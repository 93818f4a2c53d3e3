namespace Torritix.ModelManagement.Framework.ModelManagerPlugin;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Torritix.Client.Framework.Common;
using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.Middleware;
using Torritix.ModelManagement.Framework.Middleware.PluginConditions;

/// <summary>
/// A model that the manager resolved: its descriptor and the model plugins that serve it. Each run,
/// stream or load goes as a job of the middleware to the plugin that meets the call's required
/// constraints and the most of its optional ones, as the model resolution plugin scores them.
/// </summary>
internal sealed class Model : IModel
{
    private readonly ModelDescriptor _descriptor;
    private readonly VersionResolutionBehavior _versionResolutionBehavior;
    private readonly List<(IModelPlugin Plugin, ModelPluginInfo Info)> _plugins;
    private readonly IModelResolution _modelResolution;
    private readonly ILog _log;

    public Model(ModelDescriptor descriptor, VersionResolutionBehavior versionResolutionBehavior,
        List<(IModelPlugin Plugin, ModelPluginInfo Info)> plugins, IModelResolution modelResolution, ILog log)
    {
        _descriptor = descriptor;
        _versionResolutionBehavior = versionResolutionBehavior;
        _plugins = plugins;
        _modelResolution = modelResolution;
        _log = log;
    }

    public ValueTask<ModelDescriptor> GetModelDescriptorAsync(CancellationToken ct) => new(_descriptor);

    public async Task<ModelOutput> RunAsync(ModelInput input, ConstraintSpec constraints, string traceId = null, CancellationToken ct = default)
    {
        var plugin = await ChoosePluginAsync(constraints, ct).ConfigureAwait(false);
        var job = RunJob.CreateJob(Details(JobTemperature.Hot, constraints, traceId), input, _log, ct);
        await plugin.RunJobAsync(job, ct).ConfigureAwait(false);
        return await job.WaitForCompletionAsync(ct).ConfigureAwait(false);
    }

    public async Task StreamAsync(ModelInput input, IAsyncObserver<ModelOutput> observer, ConstraintSpec constraints, string traceId = null, CancellationToken ct = default)
    {
        var plugin = await ChoosePluginAsync(constraints, ct).ConfigureAwait(false);
        var job = StreamJob.CreateJob(Details(JobTemperature.Hot, constraints, traceId), input, observer, _log, ct);
        await plugin.RunJobAsync(job, ct).ConfigureAwait(false);
        await job.WaitForStreamCompletionAsync(ct).ConfigureAwait(false);
    }

    public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
    {
        var supported = new List<ConstraintId>();
        foreach (var (plugin, _) in _plugins)
        {
            supported.AddRange(await plugin.GetConstraintsAsync(ct).ConfigureAwait(false));
        }

        return supported.Distinct().ToList();
    }

    public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct) =>
        PluginOf(pluginId).GetConstraintsAsync(ct);

    public async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId constraintId, CancellationToken ct)
    {
        var values = new List<IConstraintValue>();
        foreach (var (plugin, _) in _plugins)
        {
            if (await plugin.GetConstraintValueAsync(constraintId, ct).ConfigureAwait(false) is { } value)
            {
                values.Add(value);
            }
        }

        return values;
    }

    public async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct) =>
        await PluginOf(pluginId).GetConstraintValueAsync(id, ct).ConfigureAwait(false);

    public async ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
    {
        var plugin = await ChoosePluginAsync(constraints, ct).ConfigureAwait(false);
        var job = LoadJob.CreateJob(Details(JobTemperature.Cold, constraints, null), _log, ct);
        await plugin.RunJobAsync(job, ct).ConfigureAwait(false);
        await job.WaitForLoadAsync(ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The plugin that these constraints pick reports its model initialized.
    /// </summary>
    public async ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
    {
        var plugin = await ChoosePluginAsync(constraints, ct).ConfigureAwait(false);
        return await plugin.CurrentConditionAsync().ConfigureAwait(false) is ModelInitializedCondition;
    }

    public void Dispose()
    {
    }

    private JobDetails Details(JobTemperature temperature, ConstraintSpec constraints, string traceId) =>
        new(temperature, _descriptor.ModelId, _descriptor.Version, _versionResolutionBehavior, constraints, traceId);

    private IModelPlugin PluginOf(PluginId pluginId) =>
        _plugins.FirstOrDefault(p => p.Info.PluginId == pluginId).Plugin
        ?? throw new ModelNotFoundException($"No plugin {pluginId} serves model {_descriptor.Name}");

    /// <summary>
    /// The plugins that meet every required constraint; of them the one with the highest share of the
    /// optional constraints met, or the first where none meets any.
    /// </summary>
    private async Task<IModelPlugin> ChoosePluginAsync(ConstraintSpec constraints, CancellationToken ct)
    {
        var choices = _plugins.Select(p => p.Plugin).ToList();
        var comparer = ReferenceEqualityComparer.Instance as IEqualityComparer<IModelPlugin>;
        var required = await _modelResolution.ResolveRequiredConstraintsAsync(constraints?.Required ?? [], choices, comparer, ct).ConfigureAwait(false);
        if (required.Count == 0)
        {
            throw new UnsatisfiableConstraintsException($"No plugin of model {_descriptor.Name} meets the required constraints");
        }

        var met = required.Select(r => r.Value).ToList();
        var optional = await _modelResolution.ResolveOptionalConstraintsAsync(constraints?.Optional ?? [], met, comparer, ct).ConfigureAwait(false);
        return optional.OrderByDescending(r => r.Score).Select(r => r.Value).FirstOrDefault() ?? met[0];
    }
}
