/*
 * Stands in for a multimodal embedding model with canned replies. Constraint queries return fixed
 * single-item lists, and both RunAsync overloads ignore their input and return the same
 * placeholder output. The constructor reads the configured SDK model list and keeps the first
 * entry declared for the text embedding interface. Load and load-state calls throw, so a caller
 * can use this type only through the query and run methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks.Options;
using Microsoft.Extensions.Configuration;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks
{
    /// <summary>
    /// A mock implementation of IMultimodalEmbedding that returns empty embeddings.
    /// </summary>
    public class MultimodalEmbedding : IMultimodalEmbedding
    {
        /// <summary>
        /// Holds the first configured model whose Interface string equals the full type name of
        /// ITextEmbedding, or null when the list has no such entry.
        /// </summary>
        public Model _modelMock;
        public MultimodalEmbedding(IConfiguration config)
        {
            _modelMock = MMFSdkOptions.GetSdkModelsArray(config).FirstOrDefault(x => x.Interface == typeof(global::Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding.ITextEmbedding).ToString());
        }

        public void Dispose()
        {
            
        }

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
        {
            // Reports exactly one supported constraint, the model group name id from
            // ConstraintRegistry.
            return new ValueTask<IReadOnlyList<ConstraintId>>(new[] { ConstraintRegistry.ModelGroupNameConstraint.Id });
        }

        public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
        {
            // Ignores id and returns one value built from a fresh GUID-based plugin id,
            // typeof(string) and the text IMultimodalEmbedding, so the plugin id differs on every
            // call.
            return new ValueTask<IReadOnlyList<IConstraintValue>>(new[] {
                ConstraintValue.Create(PluginId.FromNewGuid(),typeof(string), nameof(IMultimodalEmbedding))
                });
        }

        public Task<MultimodalEmbeddingOutput> RunAsync(MultimodalEmbeddingInput inputs, CancellationToken ct)
        {
            // new float[1][] is a jagged array with one slot whose inner array is null, so both
            // parts of the output have length 1 and hold no vectors; inputs are not read.
            return Task.FromResult(new MultimodalEmbeddingOutput(new float[1][], new float[1][]));
        }

        public Task<MultimodalEmbeddingOutput> RunAsync(MultimodalEmbeddingInput inputs, ConstraintSpec constraints, CancellationToken ct)
        {
            // Same placeholder as the overload without constraints; the constraints are not read.
            return Task.FromResult(new MultimodalEmbeddingOutput(new float[1][], new float[1][]));
        }

        public ValueTask LoadModelAsync(CancellationToken ct)
        {
            // Loading is not provided here; both LoadModelAsync overloads throw
            // NotImplementedException.
            throw new NotImplementedException();
        }

        public ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public ValueTask<bool> IsLoadedAsync(CancellationToken ct)
        {
            // Load-state queries throw NotImplementedException rather than returning a value.
            throw new NotImplementedException();
        }

        public ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct)
        {
            // Ignores pluginId and calls ConstraintId.New on each call, so the one-item list is
            // rebuilt every time.
            return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new[] { ConstraintId.New() });
        }

        public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            // Returns a value tagged with the ITextToText name regardless of pluginId or id.
            return new ValueTask<IConstraintValue>(
                ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), nameof(ITextToText))
                );
        }

        /// <summary>
        /// Any read of this property throws NotSupportedException.
        /// </summary>
        public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");
    }
}
