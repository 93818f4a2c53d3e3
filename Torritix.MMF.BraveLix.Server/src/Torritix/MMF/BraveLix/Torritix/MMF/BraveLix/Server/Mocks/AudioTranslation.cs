/*
 * Answers the audio translation contract with fixed results and no model behind it, so server code
 * that consumes IAudioTranslation can run without one. Both RunAsync overloads ignore their input,
 * constraints and token, and complete at once with an empty translation string. The constraint
 * queries build small one-element lists on each call: the supported list holds only the model
 * group name constraint, and its value is the interface name as a string. No state is kept between
 * calls, so these methods can be called in any order.
 */
using Torritix.ModelManagement.Framework.CapabilityContracts.AudioTranslation;
using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks
{
    public class AudioTranslation : IAudioTranslation, IDisposable
    {
        #region IModelInterface members
        /// <summary>
        /// Holds no resources, so Dispose does nothing and calling it more than once has no effect.
        /// </summary>
        public void Dispose()
        {
        }

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
        {
            return new ValueTask<IReadOnlyList<ConstraintId>>(new[] { ConstraintRegistry.ModelGroupNameConstraint.Id });
        }

        /// <summary>
        /// The requested id is not checked, so any id gets the same single value: the text
        /// "IAudioTranslation" produced by nameof, paired with a plugin id made from a new GUID on
        /// every call.
        /// </summary>
        public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
        {
            return new ValueTask<IReadOnlyList<IConstraintValue>>(new[] { ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), nameof(IAudioTranslation)) });
        }

        public Task<AudioTranslationOutput> RunAsync(AudioTranslationInput inputs, CancellationToken ct)
        {
            return Task.FromResult(new AudioTranslationOutput(string.Empty));
        }

        public Task<AudioTranslationOutput> RunAsync(AudioTranslationInput inputs, ConstraintSpec constraints, CancellationToken ct)
        {
            return Task.FromResult(new AudioTranslationOutput(string.Empty));
        }
        #endregion

        #region IModelLifeCycle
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
        #endregion

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct)
        {
            // A new ConstraintId is created on each call, so two calls for the same plugin return
            // different ids.
            return ValueTask.FromResult<IReadOnlyList<ConstraintId>>([ConstraintId.New()]);
        }

        public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            return new ValueTask<IConstraintValue>(ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "ITextToText"));
        }

        public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");
    }
}
