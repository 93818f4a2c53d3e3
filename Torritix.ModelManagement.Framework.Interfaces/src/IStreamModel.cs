namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents a model with streaming execution behavior.
/// </summary>
/// <typeparam name="TInput">The type of the input to the model.</typeparam>
/// <typeparam name="TOutput">The type of the output from the model.</typeparam>
public interface IStreamModel<TInput, TOutput> : IModelInterface
    where TInput : class, IInput
    where TOutput : class, IOutput
{
    /// <summary>
    /// Streams inference results to a callback action with the specified inputs.
    /// </summary>
    /// <param name="inputs">The required inputs for the model.</param>
    /// <param name="callback">The required callback action to receive partial results from the model execution.</param>
    /// <param name="traceId">The required unique ID for tracing plugin activity.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    Task StreamAsync(TInput inputs, Action<StreamResult<TOutput>> callback, string? traceId = null, CancellationToken ct = default);

    /// <summary>
    /// Streams inference results to a callback action with the specified inputs and constraints.
    /// </summary>
    /// <param name="inputs">The required inputs for the model.</param>
    /// <param name="callback">The required callback action to receive partial results from the model execution.</param>
    /// <param name="constraints">The required constraints for filtering or matching the execution.</param>
    /// <param name="traceId">The required unique ID for tracing plugin activity.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    Task StreamAsync(TInput inputs, Action<StreamResult<TOutput>> callback, ConstraintSpec constraints, string? traceId = null, CancellationToken ct = default);

    /// <summary>
    /// Streams inference results asynchronously with the specified inputs.
    /// </summary>
    /// <param name="inputs">The required inputs for the model.</param>
    /// <param name="callback">The required asynchronous callback to receive partial results from the model execution.</param>
    /// <param name="traceId">The required unique ID for tracing plugin activity.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that completes when streaming has finished.</returns>
    Task StreamAsync(TInput inputs, Func<StreamResult<TOutput>, Task> callback, string? traceId = null, CancellationToken ct = default);

    /// <summary>
    /// Streams inference results asynchronously with the specified inputs and constraints.
    /// </summary>
    /// <param name="inputs">The required inputs for the model.</param>
    /// <param name="callback">The required asynchronous callback to receive partial results from the model execution.</param>
    /// <param name="constraints">The required constraints for filtering or matching the execution.</param>
    /// <param name="traceId">The required unique ID for tracing plugin activity.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that completes when streaming has finished.</returns>
    Task StreamAsync(TInput inputs, Func<StreamResult<TOutput>, Task> callback, ConstraintSpec constraints, string? traceId = null, CancellationToken ct = default);

    /// <summary>
    /// Gets the descriptor of the model.
    /// </summary>
    ModelDescriptor ModelDescriptor { get; }
}
