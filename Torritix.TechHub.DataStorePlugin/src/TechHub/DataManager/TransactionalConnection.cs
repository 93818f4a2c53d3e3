/*
 * Opens a SQLite connection with a transaction already begun and wraps both, so commands run
 * inside that transaction and it ends once, by commit or rollback. CreateAsync is the only way to
 * build an instance, and it fills the private fields only after both steps succeed. Commands from
 * CreateCommand share this connection and transaction, so they must finish before disposal nulls
 * both fields.
 */
using System.Data.Common;
using System.Data.SQLite;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Exceptions.DataManager;

namespace Torritix.TechHub.DataManager;

internal class TransactionalConnection : ITransactionalConnection
{
    private bool _commitOrRollbackHappened;
    private SQLiteConnection? _connection;
    private SQLiteTransaction? _transaction;

    /// <summary>
    /// If opening or beginning fails, whatever was already created is disposed and the exception is
    /// rethrown, so the caller never receives an instance.
    /// </summary>
    internal static async Task<ITransactionalConnection> CreateAsync(string connectionString)
    {
        SQLiteConnection? connection = null;
        SQLiteTransaction? transaction = null;

        try
        {
            connection = new SQLiteConnection(connectionString);
            await connection.OpenAsync();
            transaction = connection.BeginTransaction();
        }
        catch
        {
            // Manual dispose because this method will throw so it needs to be manually disposed
            connection?.Dispose();
            transaction?.Dispose();

            throw;
        }

        return new TransactionalConnection
        {
            _connection = connection,
            _transaction = transaction
        };
    }

    public async Task CommitAsync()
    {
        // A second commit or rollback, in any mix, throws. The flag is set only after the awaited
        // call returns, so a commit that throws leaves it unset.
        if (_commitOrRollbackHappened)
        {
            throw new DataStoreException("Commit or rollback already happened");
        }

        await _transaction!.CommitAsync();
        _commitOrRollbackHappened = true;
    }

    public async Task RollbackAsync()
    {
        if (_commitOrRollbackHappened)
        {
            throw new DataStoreException("Commit or rollback already happened");
        }

        await _transaction!.RollbackAsync();
        _commitOrRollbackHappened = true;
    }

    public DbCommand CreateCommand(string cmdText)
    {
        return new SQLiteCommand(cmdText, _connection!, _transaction);
    }

    public async ValueTask DisposeAsync()
    {
        // Each field is nulled after release, so a later Dispose or DisposeAsync skips it.
        if (_transaction is not null)
        {
            await _transaction.DisposeAsync();
            _transaction = null;
        }

        if (_connection is not null)
        {
            await _connection?.CloseAsync()!;
            _connection = null;
        }
    }

    public void Dispose()
    {
        _transaction?.Dispose();
        _transaction = null;
        _connection?.Dispose();
        _connection = null;
    }
}
