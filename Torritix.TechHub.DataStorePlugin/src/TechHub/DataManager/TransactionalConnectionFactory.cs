/*
 * Keeps one connection string and, on each CreateAsync call, opens a new transactional connection
 * with it, so every caller gets its own connection and transaction.
 */
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

namespace Torritix.TechHub.DataManager;

public class TransactionalConnectionFactory : ITransactionalConnectionFactory
{
    private readonly string _connectionString;

    public TransactionalConnectionFactory(string connectionString)
    {
        _connectionString = connectionString;
    }

    public async Task<ITransactionalConnection> CreateAsync()
    {
        return await TransactionalConnection.CreateAsync(_connectionString);
    }
}
