using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Interface for retrieving integrated GPU data.
    /// </summary>
    public interface IIntegratedGpuDataRetriever
    {
        /// <summary>
        /// Checks if the integrated GPU data is available.
        /// </summary>
        /// <returns>True if available, otherwise false.</returns>
        bool IsAvailable();

        /// <summary>
        /// Gets the integrated GPU data.
        /// </summary>
        /// <returns>The integrated GPU data.</returns>
        IntegratedGpuData GetIntegratedGpuData();
    }
}
