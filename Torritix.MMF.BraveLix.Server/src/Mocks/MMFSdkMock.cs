using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Mocks;

/// <summary>
/// The model management SDK that MMFSdkFactory hands out when MMFSdk:MockEnabled is set: it gives
/// the mock model of each capability, so the API runs without the model management sub-agent.
/// </summary>
public class MMFSdkMock : IModelManagementSdk
{
    private readonly IConfiguration _config;

    public MMFSdkMock(IConfiguration config)
    {
        _config = config ?? throw new ArgumentNullException(nameof(config));
    }

    public PluginCondition PluginCondition => new PluginRunningCondition();

    public Task<T> GetModelAsync<T>(CancellationToken ct) where T : class, IModelInterface
    {
        IModelInterface? model = typeof(T) switch
        {
            var t when t.IsAssignableFrom(typeof(TextToTextWithTools)) => new TextToTextWithTools(),
            var t when t.IsAssignableFrom(typeof(TextToText)) => new TextToText(),
            var t when t.IsAssignableFrom(typeof(TextEmbedding)) => new TextEmbedding(_config),
            var t when t.IsAssignableFrom(typeof(MultimodalEmbedding)) => new MultimodalEmbedding(_config),
            var t when t.IsAssignableFrom(typeof(ImageUpscaling)) => new ImageUpscaling(),
            var t when t.IsAssignableFrom(typeof(ImageSegmentation)) => new ImageSegmentation(),
            var t when t.IsAssignableFrom(typeof(AudioTranscription)) => new AudioTranscription(),
            var t when t.IsAssignableFrom(typeof(AudioTranslation)) => new AudioTranslation(),
            _ => null
        };
        return model is T found
            ? Task.FromResult(found)
            : Task.FromException<T>(new ModelNotFoundException($"No mock model offers {typeof(T).Name}"));
    }

    public Task<T> GetModelAsync<T>(VersionResolutionBehavior versionResolutionBehavior, CancellationToken ct) where T : class, IModelInterface
        => GetModelAsync<T>(ct);

    public Task WaitUntilReadyAsync(CancellationToken ct) => Task.CompletedTask;

    public Task WaitUntilReadyAsync(TimeSpan timeout, CancellationToken ct) => Task.CompletedTask;

    public bool IsReady() => true;
}
