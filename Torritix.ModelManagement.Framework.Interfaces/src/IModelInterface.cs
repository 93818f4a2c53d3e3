namespace Torritix.ModelManagement.Framework.Interfaces;

using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

/// <summary>
/// Represents the interface for a model that provides supported constraints,
/// retrieves raw constraint values by plugin ID or other criteria, and manages
/// the model loading and unloading process.
/// </summary>
public interface IModelInterface : IDisposable
{
    /// <summary>
    /// Asynchronously returns the list of supported constraint IDs.
    /// </summary>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A read-only list of supported <see cref="ConstraintId" />.</returns>
    ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct);

    /// <summary>
    /// Asynchronously returns the list of supported constraint IDs associated with the specified plugin ID.
    /// </summary>
    /// <param name="pluginId">The plugin identifier for which to retrieve supported constraints.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A read-only list of supported <see cref="ConstraintId" />.</returns>
    ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct);

    /// <summary>
    /// Asynchronously retrieves all constraint values for a given constraint ID across all supported plugins.
    /// </summary>
    /// <param name="id">The constraint identifier.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    /// A read-only list of <see cref="IConstraintValue" /> instances.
    /// </returns>
    ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct);

    /// <summary>
    /// Asynchronously retrieves a specific constraint value for a given plugin.
    /// </summary>
    /// <param name="pluginId">The plugin identifier.</param>
    /// <param name="id">The constraint identifier.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The corresponding <see cref="IConstraintValue" />.</returns>
    ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct);

    /// <summary>
    /// Asynchronously loads the model, making required resources runtime ready.
    /// </summary>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    ValueTask LoadModelAsync(CancellationToken ct);

    /// <summary>
    /// Asynchronously loads the model with the specified constraints,
    /// making required resources runtime ready.
    /// </summary>
    /// <param name="constraints">The required and optional constraints to use during model loading.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct);

    /// <summary>
    /// Asynchronously checks whether the model is fully loaded (i.e., not only initialized).
    /// </summary>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that resolves to <c>true</c> if the model is loaded; otherwise, <c>false</c>.</returns>
    ValueTask<bool> IsLoadedAsync(CancellationToken ct);

    /// <summary>
    /// Asynchronously checks whether the model is loaded with the specified constraints.
    /// </summary>
    /// <param name="constraints">The required and optional constraints to check.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that resolves to <c>true</c> if the model is loaded with the given constraints; otherwise, <c>false</c>.</returns>
    ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct);
}
