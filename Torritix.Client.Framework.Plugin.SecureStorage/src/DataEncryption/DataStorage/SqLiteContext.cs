using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Microsoft.Data.Sqlite;

namespace Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption.DataStorage
{
	/// <summary>
	/// An SQLite database context (supporting both active as well as closed database connections).
	/// </summary>
	/// <remarks>Implements the <see cref="IDisposable"/> interface.</remarks>
	internal class SqLiteContext : ISqLiteContext
	{
		#region Private Data

		private readonly ILogger _Log = null;
		private SqliteTransaction _transaction = null;
		private SqliteCommand _dbCommand = null;
		private bool _isOpen = false;
		private readonly Action<SqliteConnection> _onOpenAction = null;
		private bool _disposed = false;
		private bool _disposeConnection = true;
		#endregion Private Data

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SqLiteContext"/> class.
		/// </summary>
		protected SqLiteContext()
		{
		}

		/// <summary>
		/// The sharing constructor reuses another context's connection without owning it. The given
		/// lock is held until Dispose.
		/// </summary>
		public SqLiteContext(ISqLiteContext context, ILockContext contextLock)
		{
			if(null == context)
			{
				throw new ArgumentNullException(nameof(context));
			}
			if (null == contextLock)
			{
				throw new ArgumentNullException(nameof(contextLock));
			}
			Connection = context.Connection;
			// The shared connection belongs to the other context, so Dispose must not close it.
			_disposeConnection = false;
			ContextLock = contextLock;
			ContextLock?.Lock();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="SqLiteContext"/> class.
		/// </summary>
		/// <param name="connectionString">The sqlite connection string</param>
		/// <param name="onOpenAction">The action to perform on connection open.</param>
		public SqLiteContext(string connectionString, ILockContext contextLock, ILogger log, Action<SqliteConnection> onOpenAction, bool disposeConnection = true)
		{ 
			_Log = log;
			// With an empty connection string the context is left with no connection and no lock
			// taken.
			if (String.IsNullOrEmpty(connectionString))
			{
				_Log?.LogDebug($"SqlLiteContext - ConnectionString is null.");
				return;
			}
			_disposeConnection = disposeConnection;
			ContextLock = contextLock;
			// The lock is taken before the connection exists and is held for this context's whole
			// lifetime.
			ContextLock?.Lock();

			// Save off open action for closed connections
			_onOpenAction = onOpenAction;

			// Create a connection
			SqliteConnection connection = new SqliteConnection(connectionString);

			// Open the connected database
			Initialize(connection);
		}

		#endregion Constructor

		#region ISqLiteContext members

		/// <summary>
		/// Gets the database connection.
		/// </summary>
		/// <value>The database connection.</value>
		public SqliteConnection Connection { get; protected set; } = null;

		/// <summary>
		/// Gets the database command that is part of the context.
		/// </summary>
		/// <value>The database command.</value>
		public SqliteCommand Command
		{
			get
			{
				// Created on first use, then reused, so BeginTransaction and callers share one
				// command.
				return _dbCommand ?? (_dbCommand = Connection.CreateCommand());
			}
			protected set
			{
				_dbCommand = value;
			}
		}

		/// <summary>
		/// Gets the connection thread identifier.
		/// </summary>
		/// <value>The connection thread identifier.</value>
		public int ConnectionThreadId { get; private set; } = 0;
		
		/// <summary>
		/// Gets the lock context that manages the locking
		/// </summary>
		/// <value>
		/// An ILockcontext instance used to manage locking for database queries.
		/// </value>
		public ILockContext ContextLock { get; protected set; } = null;

		/// <summary>
		/// Begins the transaction.
		/// </summary>
		public void BeginTransaction()
		{
			// The transaction is attached to the shared command. Dispose later commits it or rolls
			// it back.
			_transaction = Connection.BeginTransaction();
			Command.Transaction = _transaction;
		}


		/// <summary>
		/// Gets a context to use with the same opened connection with proper. Use to prevent threads 
		/// from using each others transactions.
		/// </summary>
		/// <returns>A new context</returns>
		public ISqLiteContext GetSafeConnectionSharingContext(string connectionString, Action<SqliteConnection> onOpenAction)
		{
			// The new context gets its own connection built from the string and owns it. It takes
			// its own hold on this context's lock object, so each Dispose releases only its own hold.
			return new SqLiteContext(connectionString, new LockContext((ContextLock as LockContext)?.DbLock), _Log, onOpenAction);
		}
		#endregion ISqLiteContext members

		/// <summary>
		/// Opens the database connection. A pre-existing connection is opened if it is not; otherwise, a closed connection is opened.
		/// </summary>
		protected void Open()
		{
			// Open has effect only once per context.
			if (_isOpen)
			{
				// Nothing to do
				return;
			}

			// Without an open action nothing opens the connection here, yet the context still
			// counts as open.
			if (_onOpenAction != null)
			{
				// Open connection (if needed)
				_onOpenAction(Connection);

				// Save off the thread ID that is creating the connection
				ConnectionThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
			}

			// This is set even when no action ran, so a later call skips the action.
			_isOpen = true;
		}

		/// <summary>
		/// Initializes the context with a database connection. An open action will occur if the connection is not open.
		/// </summary>
		/// <param name="connection">The database connection for the new context</param>
		protected void Initialize(SqliteConnection connection)
		{
			if (null == connection)
			{
				throw new ArgumentNullException(nameof(connection));
			}

			Connection = connection;
			// A connection that is already open skips the open action, leaving ConnectionThreadId
			// at 0.
			if (System.Data.ConnectionState.Open != Connection.State)
			{
				// Open connection
				Open();
			}
		}

		/// <summary>
		/// Creates a connection string.
		/// </summary>
		/// <param name="dbLocation">The database location.</param>
		/// <returns>A connection string.</returns>
		public static string CreateConnectionString(string dbLocation)
		{
			// The path is checked before it becomes the DataSource.
			PathRedirectionHelper.CheckForPathRedirection(dbLocation);

			// Create a connection string builder
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			
			// Set file location
			builder.DataSource = dbLocation;

			// For example, a location C:\data\store.db gives "Data Source=C:\data\store.db".
			return builder.ConnectionString;
		}
		
		#region IDisposable members

		[SupportedOSPlatform("windows")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[SupportedOSPlatform("windows")]
		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (!_disposed)
			{
				if (disposing) // dispose managed objects
				{
					try
					{
					// The transaction is finished before its command and connection are disposed.
					if (null != _transaction)
					{
						if (0 == Marshal.GetExceptionCode())
						{
							_transaction.Commit();
						}
						else
						{
							_transaction.Rollback();
						}
						_transaction.Dispose();
					}

					if (null != _dbCommand)
					{
						if (0 != Marshal.GetExceptionCode())
						{
							if (null != _dbCommand)
							{
								StringBuilder statement = new StringBuilder();
								statement.Append(" ---- SQL Stmt  ");
								statement.Append(_dbCommand.CommandText);
								statement.AppendLine();
								foreach (SqliteParameter p in _dbCommand.Parameters)
								{
									statement.AppendFormat(CultureInfo.CurrentCulture, "    {0}: {1} == {2}", p.ParameterName, p.DbType, (null != p.Value ? p.Value.ToString() : "?!Null"));
									statement.AppendLine();
								}
								statement.AppendLine();
							}
						}
						_dbCommand?.Dispose();
					}
					}
					finally
					{
						try
						{
							// Connections borrowed through the sharing constructor are left for their
							// owner to dispose.
							if (_disposeConnection)
							{
								Connection?.Dispose();
							}
						}
						finally
						{
							// The lock is released last, so no other context can use the connection while
							// it is still being committed or closed.
							this.ContextLock?.Dispose();
						}
					}
				}
				_disposed = true;
			}
		}
		#endregion IDisposable members
	}
}
