namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents a model with synchronous execution behavior.
/// </summary>
/// <typeparam name="TInput">The type of the input to the model.</typeparam>
/// <typeparam name="TOutput">The type of the output from the model.</typeparam>
public interface IRunModel<in TInput, TOutput> : IModelInterface
    where TInput : IInput
    where TOutput : IOutput
{
    /// <summary>
    /// Runs the model asynchronously with the specified inputs.
    /// </summary>
    /// <param name="inputs">The required inputs for the model.</param>
    /// <param name="traceId">The required unique ID for tracing plugin activity.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that resolves to the <typeparamref name="TOutput" /> of the model execution.</returns>
    Task<TOutput> RunAsync(TInput inputs, string? traceId = null, CancellationToken ct = default);

    /// <summary>
    /// Runs the execution process asynchronously with the specified inputs and constraints.
    /// </summary>
    /// <param name="inputs">The required inputs for the model.</param>
    /// <param name="constraints">The required constraints for filtering or matching the execution.</param>
    /// <param name="traceId">The required unique ID for tracing plugin activity.</param>
    /// <param name="ct">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>A task that resolves to the <typeparamref name="TOutput" /> of the model execution.</returns>
    Task<TOutput> RunAsync(TInput inputs, ConstraintSpec constraints, string? traceId = null, CancellationToken ct = default);

    /// <summary>
    /// Gets the descriptor of the model.
    /// </summary>
    ModelDescriptor ModelDescriptor { get; }
}
