using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    /// Interface exposing transactional or atomic support capability against the supplying service or plugin.
    /// </summary>
    public interface IDataStoreTransactionalSupport
    {
        /// <summary>
        ///     Asynchronous operation of beginning a transaction, the result of the operation is the context under which other
        ///     database operations should be performed.
        /// </summary>
        ///<param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of beginning a transaction. </returns>
        Task<Transaction> BeginTransactionAsync(CancellationToken ct);

        /// <summary>
        ///     Asynchronous operation of committing a transaction previously begun.
        /// </summary>
        /// <param name="transaction">An existing transaction that has been discovered using <see cref="BeginTransactionAsync" /></param>
        ///<param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of committing a transaction. </returns>
        Task CommitAsync(Transaction transaction, CancellationToken ct);

        /// <summary>
        ///     Asynchronous operation of rolling back a transaction previously begun.
        /// </summary>
        /// <param name="transaction">An existing transaction that has been discovered using <see cref="BeginTransactionAsync" /></param>
        ///<param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of rolling back a transaction. </returns>
        Task RollbackAsync(Transaction transaction, CancellationToken ct);

        /// <summary>
        ///     Asynchronous operation of creating a record on a previously established transaction
        /// </summary>
        /// <returns>The corresponding rowID of the created record</returns>
        Task<long> CreateRecordAndReturnRowIdAsync(Transaction transaction, RegisteredObject table, IEnumerable<IDbDataParameter> parameters,
            CancellationToken ct);

        /// <summary>
        /// Asynchronous operation of creating a record on a previously established transaction
        /// </summary>
        Task CreateRecordAsync(Transaction transaction, RegisteredObject table, IEnumerable<IDbDataParameter> parameters, CancellationToken ct);
    }
}
