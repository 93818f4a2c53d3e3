/*
 * Gives the audio translation capability a fixed behaviour: both RunAsync overloads return an
 * output holding an empty string, whatever input, trace id or constraints are given. Constraint
 * queries report the model-group-name constraint and one fixed string value per query. Each value
 * carries a plugin id made from a new GUID on every call. Loading and load checks throw, and
 * disposal only records that it happened.
 */
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranslation;
using Torritix.ModelManagement.Framework.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.MMF.BraveLix.Server.Mocks;

/// <summary>
/// Keeps this class out of code-coverage reports.
/// </summary>
[ExcludeFromCodeCoverage]
public class AudioTranslation : IAudioTranslation
{
    /// <summary>
    /// Guards Dispose(bool) so the flag is set once; nothing else reads it.
    /// </summary>
    private bool disposedValue;

    public ValueTask<IReadOnlyList<Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
    {
        return new ValueTask<IReadOnlyList<Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId>>([ConstraintRegistry.ModelGroupNameConstraint.Id]);
    }

    public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId id, CancellationToken ct)
    {
        // The id argument is not consulted; the single value is the string "IAudioTranslation",
        // with a plugin id that is new on each call.
        return new ValueTask<IReadOnlyList<IConstraintValue>>([ConstraintValue.Create(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.PluginId.FromNewGuid(), typeof(string), "IAudioTranslation")]);
    }

    public Task<AudioTranslationOutput> RunAsync(AudioTranslationInput inputs, string traceId, CancellationToken ct)
    {
        // The input is never read, so translation text is always empty.
        return Task.FromResult(new AudioTranslationOutput(string.Empty));
    }

    public Task<AudioTranslationOutput> RunAsync(AudioTranslationInput inputs, ConstraintSpec constraints, string traceId, CancellationToken ct)
    {
        return Task.FromResult(new AudioTranslationOutput(string.Empty));
    }

    public ValueTask LoadModelAsync(CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    public ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    public ValueTask<bool> IsLoadedAsync(CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    public ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    public ValueTask<IReadOnlyList<Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId>> GetSupportedConstraintsByPluginIdAsync(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.PluginId pluginId, CancellationToken ct)
    {
        // Returns one freshly created constraint id, unrelated to pluginId and unequal to the id
        // from GetSupportedConstraintsAsync.
        return ValueTask.FromResult<IReadOnlyList<Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId>>([Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId.New()]);
    }

    public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.PluginId pluginId, Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId id, CancellationToken ct)
    {
        // Both arguments are ignored; the result is a fixed string value whose plugin id is
        // generated anew per call.
        return new ValueTask<IConstraintValue>(ConstraintValue.Create(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.PluginId.FromNewGuid(), typeof(string), "ITextToText"));
    }

    /// <summary>
    /// Reading this property always throws, so no descriptor is ever available from this class.
    /// </summary>
    public ModelDescriptor ModelDescriptor =>
        throw new NotSupportedException("ModelDescriptor is not available in this mock.");

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            // Later calls find the flag set and do nothing.
            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        // Follows the standard dispose pattern so the GC skips finalization for this object.
        GC.SuppressFinalize(this);
    }
}
