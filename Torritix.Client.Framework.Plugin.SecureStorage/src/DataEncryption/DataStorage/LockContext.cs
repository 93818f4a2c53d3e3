using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using System;
using System.Threading;

namespace Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption.DataStorage
{
	/// <summary>
	/// Implement a lock context for database contex that uses pool connections
	/// </summary>
	internal class LockContext : ILockContext
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dbLock">The object to use for locking</param>
		public LockContext(object dbLock)
		{
			// A null lock turns both Lock and Dispose into no-ops.
			_DbLock = dbLock;
		}

		#endregion Constructors
		
		#region ILockContext 

		public void Lock()
		{
			if (null == _DbLock)
			{
				return;
			}

			// A second Lock call does not re-enter the monitor, so the single Exit in Dispose
			// balances it.
			if (_isLocked)
			{
				return;
			}

			// Monitor ownership belongs to the thread. Dispose must run on this same thread, or
			// Monitor.Exit throws SynchronizationLockException.
			Monitor.Enter(_DbLock);
			_isLocked = true;
		}
		#endregion ILockContext member

		/// <summary>
		/// The object locked on, so that another context can take its own hold on it.
		/// </summary>
		public object DbLock => _DbLock;
			
		#region IDisposable members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion IDisposable members

		#region Private members
		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (!_disposed)
			{
				if (disposing) // dispose managed objects
				{
					if (null != _DbLock)
					{
						if (_isLocked)
						{
							// Exit runs only if Lock actually entered the monitor.
							Monitor.Exit(_DbLock);
						}
					}
				}
				_disposed = true;
			}
		}
		#endregion Private members
			
		#region Private Data

		private readonly object _DbLock = null;
		private bool _isLocked = false;
		private bool _disposed = false;
		#endregion Private data
	}
}
