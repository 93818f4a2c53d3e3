/*
 * Gives the audio transcription capability a fixed behaviour: both RunAsync overloads return the
 * same canned sentence whatever the input, trace id or constraints. Constraint queries report the
 * model-group-name constraint and a single string value "whisper". That value is tagged with a
 * plugin id generated on each call, so ids never repeat between calls. Model loading and load
 * checks throw. Disposal only sets a flag, since no resources are held.
 */
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranscription;
using Torritix.ModelManagement.Framework.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.MMF.BraveLix.Server.Mocks;

/// <summary>
/// Keeps this class out of code-coverage reports.
/// </summary>
[ExcludeFromCodeCoverage]
public class AudioTranscription : IAudioTranscription
{
    /// <summary>
    /// Set by Dispose(bool) so its body runs at most once; nothing else reads it.
    /// </summary>
    private bool disposedValue;
    public AudioTranscription() { }

    public ValueTask<IReadOnlyList<Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
    {
        // The collection expression builds a one-element list holding the model-group-name
        // constraint id.
        return new ValueTask<IReadOnlyList<Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId>>([ConstraintRegistry.ModelGroupNameConstraint.Id]);
    }

    public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId id, CancellationToken ct)
    {
        // The id argument is ignored, and the plugin id comes from a new GUID on every call, so it
        // never matches an id the caller already holds.
        return new ValueTask<IReadOnlyList<IConstraintValue>>([ConstraintValue.Create(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.PluginId.FromNewGuid(), typeof(string), "whisper")]);
    }

    public Task<AudioTranscriptionOutput> RunAsync(AudioTranscriptionInput inputs, string traceId, CancellationToken ct)
    {
        // The audio in inputs is never read; callers always get this exact text.
        return Task.FromResult(new AudioTranscriptionOutput("hello. this is torritix."));
    }

    public Task<AudioTranscriptionOutput> RunAsync(AudioTranscriptionInput inputs, ConstraintSpec constraints, string traceId, CancellationToken ct)
    {
        return Task.FromResult(new AudioTranscriptionOutput("hello. this is torritix."));
    }

    /// <summary>
    /// Any read of this property throws, so callers must not rely on a model descriptor from this
    /// class.
    /// </summary>
    public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");

    public ValueTask LoadModelAsync(CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    public ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    public ValueTask<IReadOnlyList<Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId>> GetSupportedConstraintsByPluginIdAsync(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.PluginId pluginId, CancellationToken ct)
    {
        // Ignores pluginId and returns one newly created constraint id, so it differs from
        // ModelGroupNameConstraint.Id and from earlier calls.
        return ValueTask.FromResult<IReadOnlyList<Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId>>([Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId.New()]);
    }

    public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.PluginId pluginId, Torritix.ModelManagement.Framework.Interfaces.StrongTypes.ConstraintId id, CancellationToken ct)
    {
        // Ignores both arguments; the value is the same "whisper" string, again under a fresh
        // plugin id.
        return new ValueTask<IConstraintValue>(ConstraintValue.Create(Torritix.ModelManagement.Framework.Interfaces.StrongTypes.PluginId.FromNewGuid(), typeof(string), "whisper"));
    }

    public ValueTask<bool> IsLoadedAsync(CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    public ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
    {
        throw new NotImplementedException();
    }

    protected virtual void Dispose(bool disposing)
    {
        // Makes repeat calls harmless: only the first flips the flag.
        if (!disposedValue)
        {
            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        // Follows the standard dispose pattern by telling the GC that no finalizer work remains
        // for this object.
        GC.SuppressFinalize(this);
    }
}
