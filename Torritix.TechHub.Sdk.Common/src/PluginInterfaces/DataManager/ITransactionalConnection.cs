using System;
using System.Data.Common;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    /// Wire protocol independent connection abstraction.  May support streaming support or connection specific transactions
    /// </summary>
    public interface ITransactionalConnection : IDisposable, IAsyncDisposable
    {
        /// <summary>
        /// Creates a command for the underlying driver using this connection
        /// </summary>
        /// <param name="cmdText">the command text to assign to the command</param>
        /// <returns>an appropriate <see cref="DbCommand"/></returns>
        DbCommand CreateCommand(string cmdText);

        /// <summary>
        /// Commits this transaction
        /// </summary>
        /// <returns></returns>
        Task CommitAsync();

        /// <summary>
        /// Rolls back this transaction
        /// </summary>
        /// <returns></returns>
        Task RollbackAsync();
    }
}
