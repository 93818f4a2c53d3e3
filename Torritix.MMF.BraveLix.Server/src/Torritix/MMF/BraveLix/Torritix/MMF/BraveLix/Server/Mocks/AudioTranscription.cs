using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranscription;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks
{

    // Mock to avoid model loading for test requests
    public class AudioTranscription : IAudioTranscription
    {
        #region IDisposable Support
        private bool disposedValue;


        /// <summary>Mock model provider constructor. </summary>
        public AudioTranscription()
        {
        }

        /// <summary>Get supported constraints.</summary>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Supported constraints.</returns>
        public new ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
        {
            // Only the model group name constraint is advertised, whatever the caller needs.
            return new ValueTask<IReadOnlyList<ConstraintId>>([ConstraintRegistry.ModelGroupNameConstraint.Id]);
        }

        /// <summary>Returns the constraint values specified by the capability.</summary>
        /// <param name="id">Constraint ID.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Constraint values.</returns>
        public new ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
        {
            // Each call builds a fresh plugin id, so values from two calls never share one, and
            // the requested id is ignored.
            return new ValueTask<IReadOnlyList<IConstraintValue>>([ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), nameof(IAudioTranscription))]);
        }

        /// <summary>
        /// Runs a speech reconigiton operation.
        /// </summary>
        /// <param name="inputs">Inputs.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Transcription result.</returns>
        public Task<AudioTranscriptionOutput> RunAsync(AudioTranscriptionInput inputs, CancellationToken ct)
        {
            // Returns an already completed task with an empty transcription. The input and the
            // cancellation token are never read, so cancelling has no effect.
            return Task.FromResult<AudioTranscriptionOutput>(new AudioTranscriptionOutput(string.Empty));
        }

        /// <summary>
        /// Runs a speech reconigiton operation.
        /// </summary>
        /// <param name="inputs">Inputs.</param>
        /// <param name="constraints">Constraints.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Transcription result.</returns>
        public Task<AudioTranscriptionOutput> RunAsync(AudioTranscriptionInput inputs, ConstraintSpec constraints, CancellationToken ct)
        {
            // The constraints are ignored, so this gives the same empty result as the overload
            // without them.
            return Task.FromResult<AudioTranscriptionOutput>(new AudioTranscriptionOutput(string.Empty));
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops. Nothing is held, so setting it is the
            // only effect.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }


        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // Stops the finalizer of any subclass from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>Model descriptor. </summary>
        public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");
        #endregion

        public ValueTask LoadModelAsync(CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            throw new NotImplementedException();
        }
        public new ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct)
        {
            // Each call creates a new constraint id, so two calls never return ids that compare
            // equal, and the plugin id is not read.
            return ValueTask.FromResult<IReadOnlyList<ConstraintId>>([ConstraintId.New()]);
        }

        public new ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            return new ValueTask<IConstraintValue>(ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), nameof(ITextToText)));
        }

        public ValueTask<bool> IsLoadedAsync(CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            throw new NotImplementedException();
        }
    }

}
