namespace Torritix.ModelManagement.Framework.Interfaces;

using Torritix.Client.Framework.Common.PluginConditions;

/// <summary>
/// Defines the primary public interface for the Model Management SDK.
/// </summary>
public interface IModelManagementSdk
{
    /// <summary>
    /// Gets the <see cref="PluginCondition"/> that controls when this SDK is enabled or disabled.
    /// </summary>
    PluginCondition PluginCondition { get; }

    /// <summary>
    /// Asynchronously retrieves a model client of the specified model interface type.
    /// </summary>
    /// <typeparam name="T">The model interface type, constrained to <see cref="IModelInterface"/>.</typeparam>
    /// <param name="ct">A cancellation token that can propagate notifications of cancellation.</param>
    /// <returns>The retrieved model instance.</returns>
    Task<T> GetModelAsync<T>(CancellationToken ct) where T : class, IModelInterface;

    /// <summary>
    /// Asynchronously retrieves a model client of the specified model interface type
    /// with the given version resolution behavior.
    /// </summary>
    /// <typeparam name="T">The model interface type, constrained to <see cref="IModelInterface"/>.</typeparam>
    /// <param name="versionResolutionBehavior">The strategy for resolving model versions.</param>
    /// <param name="ct">A cancellation token that can propagate notifications of cancellation.</param>
    /// <returns>The retrieved model instance.</returns>
    Task<T> GetModelAsync<T>(VersionResolutionBehavior versionResolutionBehavior, CancellationToken ct) where T : class, IModelInterface;

    /// <summary>
    /// Asynchronously waits until the SDK reports that it is ready for use.
    /// This method blocks until the SDK has completed its initialization.
    /// </summary>
    /// <param name="ct">A cancellation token that can propagate notifications of cancellation.</param>
    /// <returns>A task that completes when the SDK is ready.</returns>
    Task WaitUntilReadyAsync(CancellationToken ct);

    /// <summary>
    /// Asynchronously waits until the SDK reports that it is ready for use,
    /// with a specified timeout.
    /// This method blocks until the SDK has completed its initialization
    /// or the timeout elapses.
    /// </summary>
    /// <param name="timeout">The maximum <see cref="TimeSpan"/> to wait for the SDK to become ready.</param>
    /// <param name="ct">A cancellation token that can propagate notifications of cancellation.</param>
    /// <returns>A task that completes when the SDK is ready or the timeout elapses.</returns>
    Task WaitUntilReadyAsync(TimeSpan timeout, CancellationToken ct);

    /// <summary>
    /// Determines whether the SDK is ready for use without waiting.
    /// </summary>
    /// <returns><c>true</c> if the SDK is initialized and ready; otherwise, <c>false</c>.</returns>
    bool IsReady();
}
