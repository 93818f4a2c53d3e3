/*
 * Implements the image upscaling contract without a model, returning canned results so server
 * paths that expect IImageUpscaling can be driven. Both RunAsync overloads ignore their input,
 * constraints and token and build the output from Image.Load on an empty collection rather than
 * from the input image. Constraint lookups report only the model group name constraint, whose
 * value is the string "IImageUpscaling". The type keeps no fields, so calls need no order and do
 * not affect one another.
 */
using Torritix.ModelManagement.Framework.CapabilityContracts.ImageSuperresolution;
using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.ModelManagement.Framework.Imaging;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks
{
    public class ImageUpscaling : IImageUpscaling, IDisposable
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

        public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
        {
            return new ValueTask<IReadOnlyList<IConstraintValue>>(new[] { ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), nameof(IImageUpscaling)) });
        }

        public Task<ImageUpscalingOutput> RunAsync(ImageUpscalingInput inputs, CancellationToken ct)
        {
            // The input image is never read; each call loads a new image from an empty collection,
            // so the result does not depend on inputs.
            return Task.FromResult(new ImageUpscalingOutput(Image.Load([])));
        }

        public Task<ImageUpscalingOutput> RunAsync(ImageUpscalingInput inputs, ConstraintSpec constraints, CancellationToken ct)
        {
            return Task.FromResult(new ImageUpscalingOutput(Image.Load([])));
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
            // Each call creates a new ConstraintId, so repeated calls for one plugin return
            // different ids.
            return ValueTask.FromResult<IReadOnlyList<ConstraintId>>([ConstraintId.New()]);
        }

        public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            // Arguments are ignored; the value is the fixed string "ITextToText" with a plugin id
            // from a new GUID, not the plugin id passed in.
            return new ValueTask<IConstraintValue>(ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "ITextToText"));
        }

        public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");
    }
}
