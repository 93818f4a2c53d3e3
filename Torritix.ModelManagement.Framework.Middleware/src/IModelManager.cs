using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents a Model Manager. This is responsible for providing a interface that can be marshalled
    /// over a JSON-RPC when resolved by a client. An instance of an IModelManager acts as a factory to generate
    /// proxies for underying models.
    /// </summary>
    public interface IModelManager
    {
        /// <summary>
        /// Gets the Model based on a UUID and version. If a version is not provided, a strict version will be used (i.e. the latest minor and patch of the
        /// major version will be selected). 
        /// </summary>
        /// <param name="modelId">The Model UUID that you want to invoke.</param>
        /// <param name="version">The InterfaceVersion of model you want to run.</param>
        /// <param name="versionResolutionBehavior">The behavior of the version resolution. SelectLatest will pick the highest matching interface version for the
        /// requested abstraction. StrictResolution will resolve only if the interface version matches exactly.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns an IModel that can be used to interact with the model that was found. All proxies returned by the
        /// model support the IModelInterface interface for when generic proxies are used (i.e. when a programmer does not 
        /// provide their own proxies).</returns>
        Task<IModel> GetModelAsync (ModelId modelId, InterfaceVersion version, VersionResolutionBehavior versionResolutionBehavior, CancellationToken ct);
    }
}
