/*
 * Stands in for a text embedding model whose failures can be switched on from configuration. The
 * constructor picks the first configured SDK model declared for ITextEmbedding. When that entry's
 * MethodName names a method and its Returns is "Exception", that method throws under the extra
 * conditions it checks; otherwise it returns the same canned result as with no entry. Constraint
 * queries return fixed single-item lists, RunAsync returns a placeholder with one null embedding,
 * and load calls throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks.Options;
using Microsoft.Extensions.Configuration;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks
{
    /// <summary>
    /// A mock implementation of ITextEmbedding that returns empty embeddings and can be
    /// configured to throw from a given method.
    /// </summary>
    public class TextEmbedding : ITextEmbedding
    {
        /// <summary>
        /// Fault-injection settings; null when configuration has no ITextEmbedding entry, in which
        /// case every guarded method takes its normal path.
        /// </summary>
        public Model _modelMock;
        public TextEmbedding(IConfiguration config)
        {
          _modelMock=  MMFSdkOptions.GetSdkModelsArray(config).FirstOrDefault(x => x.Interface == typeof(global::Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding.ITextEmbedding).ToString());
        }

        public void Dispose()
        {
        }

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
        {
            // With _modelMock null the ?. yields null, which does not equal the method name, so
            // the check is false and no exception is thrown.
            if (_modelMock?.MethodName == nameof(GetSupportedConstraintsAsync) && _modelMock.Returns == "Exception")
            {
                throw new Exception("An Exception was thrown in GetSupportedConstraintsAsync");
            }
            return new ValueTask<IReadOnlyList<ConstraintId>>(new[] { ConstraintRegistry.ModelGroupNameConstraint.Id });
           
        }

        public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
        {
            // Throws only when all settings line up and id is not the model group name id; asking
            // for the model group name id returns the normal value even with faults switched on.
            if (_modelMock != null && _modelMock.MethodName == nameof(GetConstraintValuesAsync) && id != ConstraintRegistry.ModelGroupNameConstraint.Id && _modelMock.Returns == "Exception")
            {
                throw new System.Collections.Generic.KeyNotFoundException($"ConstraintId '{id}' is not supported.");
            }

            // Normal path: one value built from a fresh GUID-based plugin id, typeof(string) and
            // the text ITextEmbedding, whatever id was asked for.
            return new ValueTask<IReadOnlyList<IConstraintValue>>(new[] {
                ConstraintValue.Create(PluginId.FromNewGuid(),typeof(string), nameof(ITextEmbedding))
                });
        }

        public Task<TextEmbeddingOutput> RunAsync(TextEmbeddingInput inputs, CancellationToken ct)
        {
            // MethodName "RunAsync" matches both overloads, so one setting arms both; even then
            // the exception fires only for null inputs, and non-null input still gets the
            // placeholder.
            if (_modelMock?.MethodName == nameof(RunAsync) && _modelMock.Returns == "Exception" && inputs == null)
            {
                throw new InvalidOperationException("Input cannot be null");
            }
            // One-slot jagged array whose only entry is null: the output holds one embedding
            // position and no numbers.
            return Task.FromResult(new TextEmbeddingOutput(new float[1][]));
        }

        public Task<TextEmbeddingOutput> RunAsync(TextEmbeddingInput inputs, ConstraintSpec constraints, CancellationToken ct)
        {
            // Same check and placeholder as the overload without constraints; constraints are not
            // read.
            if (_modelMock?.MethodName == nameof(RunAsync) && _modelMock.Returns == "Exception" && inputs == null)
            {
                throw new InvalidOperationException("Input cannot be null");
            }
            return Task.FromResult(new TextEmbeddingOutput(new float[1][]));
        }

        public ValueTask LoadModelAsync(CancellationToken ct)
        {
            // Load and load-state methods are not driven by the fault settings and throw
            // NotImplementedException in every case.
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

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct)
        {
            // Ignores pluginId and builds a new ConstraintId on each call.
            return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new[] { ConstraintId.New() });
        }

        public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            // Returns a value tagged ITextToText regardless of the plugin or constraint asked for.
            return new ValueTask<IConstraintValue>(
                ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), nameof(ITextToText))
                );
        }

        /// <summary>
        /// Reading this property throws NotSupportedException.
        /// </summary>
        public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");

    }
}
