using System.Threading;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents a weakly typed interface used to model a provider. This is a type that provides information
    /// about the input/output (i.e the schema) as well as the test inputs (required for model capability detection).
    /// Schema validation is also supported as the outermost object presented to the model's constructor is validated
    /// against the schema (using the first registered schema for the inputs). 
    /// </summary>
    public interface IModelDescriptionProvider
    {
        /// <summary>
        /// Gets the <see cref="ModelDescriptor"/> which can be used to get details about the Model (i.e. metadata and
        /// schema). 
        /// </summary>
        /// <param name="ct">A cancellation token that can be used to cancel the request.</param>
        /// <returns>Returns a <see cref="ValueTask{ModelDescriptor}"/> that provides the model descriptor.</returns>
        System.Threading.Tasks.ValueTask<ModelDescriptor> GetModelDescriptorAsync (CancellationToken ct); 
    }
}
