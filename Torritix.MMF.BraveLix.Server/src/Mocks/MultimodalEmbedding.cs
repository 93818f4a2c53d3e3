/*
 * Stands in for a multimodal embedding model whose only real setup is configuration. The
 * constructor picks a model entry from the SDK options, and every other member returns fixed
 * values. The RunAsync overloads return placeholder embeddings regardless of input, the constraint
 * queries report one supported constraint and string values, and disposal only sets a flag.
 */
using Torritix.MMF.BraveLix.Server.Infrastructure.Options;
using Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Torritix.MMF.BraveLix.Server.Mocks;

[ExcludeFromCodeCoverage]
public partial class MultimodalEmbedding : IMultimodalEmbedding
{
    /// <summary>
    /// Holds the first configured model whose Interface names the text embedding contract. It is
    /// null when no entry matches, because FirstOrDefault then yields null and the ! operator only
    /// silences the compiler warning.
    /// </summary>
    public Model _modelMock;
    private bool disposedValue;
    public MultimodalEmbedding (IConfiguration config)
    {
        // Type.ToString gives the full name, so Interface must equal
        // "Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding.ITextEmbedding"
        // exactly. A short name such as "ITextEmbedding" does not match.
        _modelMock = MMFSdkOptions.GetSdkModelsArray(config).FirstOrDefault(x =>
        {
            return x.Interface == typeof(ITextEmbedding).ToString();
        })!; ;
    }
    public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync (CancellationToken ct)
    {
        return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new List<ConstraintId>() { ConstraintRegistry.ModelGroupNameConstraint.Id });
    }

    public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync (ConstraintId id, CancellationToken ct)
    {
        // The listed value differs from the one GetConstraintValueByPluginIdAsync returns, and
        // each call tags it with a new GUID-based plugin id.
        return ValueTask.FromResult<IReadOnlyList<IConstraintValue>>(
           new List<IConstraintValue>
           {
                    ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string),"openai-clip")
           });
    }

    /// <summary>
    /// Each of the two arrays has one slot whose inner float array is null, so a consumer reading
    /// element 0 gets null rather than numbers.
    /// </summary>
    public Task<MultimodalEmbeddingOutput> RunAsync (MultimodalEmbeddingInput inputs, string traceId, CancellationToken ct)
    {
        return Task.FromResult<MultimodalEmbeddingOutput>(new MultimodalEmbeddingOutput(new float[1][], new float[1][]));
    }

    /// <summary>
    /// Constraints are ignored, and the result matches the overload above.
    /// </summary>
    public Task<MultimodalEmbeddingOutput> RunAsync (MultimodalEmbeddingInput inputs, ConstraintSpec constraints, string traceId, CancellationToken ct)
    {
        return Task.FromResult<MultimodalEmbeddingOutput>(new MultimodalEmbeddingOutput(new float[1][], new float[1][]));
    }

    public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync (PluginId pluginId, CancellationToken ct)
    {
        // A new constraint id per call, independent of pluginId.
        return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new List<ConstraintId>() { ConstraintId.New() });
    }

    public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync (PluginId pluginId, ConstraintId id, CancellationToken ct)
    {
        // Returns the string "ITextToText" produced by nameof, not the "openai-clip" value that
        // GetConstraintValuesAsync lists.
        return ValueTask.FromResult<IConstraintValue>(ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), nameof(ITextToText)));
    }

    /// <summary>
    /// Throws NotSupportedException on read, so tests must not depend on it.
    /// </summary>
    public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");

    /// <summary>
    /// Nothing is released; the flag only makes later calls do nothing.
    /// </summary>
    protected virtual void Dispose (bool disposing)
    {
        if (!disposedValue)
        {
            disposedValue = true;
        }
    }

    public void Dispose ()
    {
        
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
