namespace Torritix.ModelManagement.Framework.Interfaces;

using Torritix.Client.Framework.Common;

/// <summary>
/// Provides telemetry services to monitor runtime engine status and report metrics for inference
/// performance analysis.
/// </summary>
public interface ITelemetryPlugin : IFrameworkPlugin
{
    /// <summary>
    /// Asynchronously determines whether the runtime engine is ready.
    /// </summary>
    /// <param name="cancellationToken">
    /// A token that can be used to cancel the polling operation early.
    /// </param>
    ValueTask<bool> IsReadyAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Asynchronously reports inference metrics for the provided model.
    /// </summary>
    /// <param name="modelName">The model name</param>
    /// <param name="modelVersion">The model version</param>
    /// <param name="cancellationToken"> A token that can be used to cancel the underlying operation.</param>
    Task OnModelInferenceAsync(string modelName, Version modelVersion, CancellationToken cancellationToken);
}
