/*
 * Contract for a disposable wrapper around one SQLite connection and its command, with an owning
 * thread id, a lock object and a transaction start.
 */
using System;
using Microsoft.Data.Sqlite;

namespace Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption.DataStorage
{
    internal interface ISqLiteContext : IDisposable
    {
        SqliteConnection Connection { get; }

        SqliteCommand Command { get; }
        int ConnectionThreadId { get; }

        ILockContext ContextLock { get; }

        void BeginTransaction();
    }

    internal interface ILockContext : IDisposable
    {
        void Lock();
    }
}
