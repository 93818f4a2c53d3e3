using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    /// Provides a wire protocol independent abstraction for establishing a <see cref="ITransactionalConnection"/>
    /// </summary>
    public interface ITransactionalConnectionFactory
    {
        /// <summary>
        /// Creates a connection
        /// </summary>
        /// <returns></returns>
        Task<ITransactionalConnection> CreateAsync();
    }
}
