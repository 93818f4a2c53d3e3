/*
 * Stands in for an image upscaling model. Both RunAsync overloads skip the input and return an
 * output wrapping an image loaded from an empty byte array. The constraint methods report one
 * supported constraint with a single string value, and disposal only sets a flag and releases
 * nothing.
 */
using Torritix.ModelManagement.Framework.CapabilityContracts.ImageSuperresolution;
using Torritix.ModelManagement.Framework.Imaging;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Torritix.MMF.BraveLix.Server.Mocks;

[ExcludeFromCodeCoverage]
public partial class ImageUpscaling : IImageUpscaling
{
    private bool disposedValue;

    public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync (CancellationToken ct)
    {
        return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new List<ConstraintId>() { ConstraintRegistry.ModelGroupNameConstraint.Id });
    }

    public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync (ConstraintId id, CancellationToken ct)
    {
        // Only one value is listed, tagged with a new GUID-based plugin id on every call.
        return ValueTask.FromResult<IReadOnlyList<IConstraintValue>>(
           new List<IConstraintValue>
           {
                    ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string),"real-esrgan")
           });
    }

    public Task<ImageUpscalingOutput> RunAsync (ImageUpscalingInput inputs, string traceId, CancellationToken ct)
    {
        // The output's content comes only from this empty array, never from inputs, so every
        // request gets the same result.
        byte[] image = [];
        Image output = Image.Load(image);
        return Task.FromResult<ImageUpscalingOutput>(new ImageUpscalingOutput(output));
    }

    /// <summary>
    /// The constraints are accepted but not applied; this overload behaves exactly like the one
    /// above.
    /// </summary>
    public Task<ImageUpscalingOutput> RunAsync (ImageUpscalingInput inputs, ConstraintSpec constraints, string traceId, CancellationToken ct)
    {
        byte[] image = [];
        Image output = Image.Load(image);
        return Task.FromResult<ImageUpscalingOutput>(new ImageUpscalingOutput(output));
    }

    public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync (PluginId pluginId, CancellationToken ct)
    {
        // A new constraint id is generated per call and does not depend on pluginId.
        return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new List<ConstraintId>() { ConstraintId.New() });
    }

    public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync (PluginId pluginId, ConstraintId id, CancellationToken ct)
    {
        return ValueTask.FromResult<IConstraintValue>(ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "real-esrgan"));
    }

    /// <summary>
    /// Throws on read instead of describing a model.
    /// </summary>
    public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");

    /// <summary>
    /// Once the flag is set, repeated calls do nothing.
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
