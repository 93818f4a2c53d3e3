using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranscription;
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranslation;
using Torritix.ModelManagement.Framework.CapabilityContracts.ImageSegmentation;
using Torritix.ModelManagement.Framework.CapabilityContracts.ImageSuperresolution;
using Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Services;

/// <summary>
/// Asks the model management SDK, capability by capability, for the names and aliases of the
/// models that offer it; a capability that no model offers is left out.
/// </summary>
public class ModelRouteCore : IModelRouteCore
{
    private readonly IModelManagementSdk _sdk;
    private readonly ILogger<ModelRouteCore> _log;

    public ModelRouteCore(IModelManagementSdk sdk, ILogger<ModelRouteCore> log)
    {
        _sdk = sdk ?? throw new ArgumentNullException(nameof(sdk));
        _log = log;
    }

    public async Task<IReadOnlyDictionary<string, IReadOnlyList<string>>> GetAvailableModelsAsync(CancellationToken ct)
    {
        var result = new Dictionary<string, IReadOnlyList<string>>();
        await AddAsync<ITextToTextWithTools>(ModelType.TextToTextWithTools, result, ct);
        await AddAsync<ITextToText>(ModelType.TextToText, result, ct);
        await AddAsync<IAudioTranscription>(ModelType.Transcription, result, ct);
        await AddAsync<IAudioTranslation>(ModelType.Translation, result, ct);
        await AddAsync<IImageSegmentation>(ModelType.ImageSegmentation, result, ct);
        await AddAsync<IImageUpscaling>(ModelType.ImageUpscaling, result, ct);
        await AddAsync<IMultimodalEmbedding>(ModelType.MultimodalEmbedding, result, ct);
        await AddAsync<ITextEmbedding>(ModelType.TextEmbedding, result, ct);
        return result;
    }

    private async Task AddAsync<T>(ModelType type, Dictionary<string, IReadOnlyList<string>> result, CancellationToken ct)
        where T : class, IModelInterface
    {
        try
        {
            var model = await _sdk.GetModelAsync<T>(ct);
            var names = await model.GetConstraintValuesAsync(ConstraintRegistry.ModelGroupNameConstraint.Id, ct);
            var list = names.Where(v => v is not NotSupportedValue)
                .Select(v => v.GetValue<string>())
                .Where(n => !string.IsNullOrEmpty(n))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            if (list.Count > 0)
                result[type.ToString()] = list;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _log?.LogInformation("No model offers {Capability}: {Message}", type, ex.Message);
        }
    }
}
