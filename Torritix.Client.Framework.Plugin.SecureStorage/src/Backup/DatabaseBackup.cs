/*
 * Keeps a copy of a SQLite database file in a BackupData folder under the storage directory and
 * can swap it back in. InitBackup creates the empty backup file and, for Update or Interval,
 * starts a timer whose ticks call ProcessBackupDatabase. That method queues a PerformBackup task
 * only while the dirty flag set by OnUpdateEvent or OnStateChange is up; the task copies the live
 * file with the SQLite backup API and clears the flag. RestoreDbFromBackup copies the backup over
 * the live file after saving the live file to a temp file. RollbackDatabase puts the temp file
 * back, FinalizeRestoreDatabase deletes both copies, PurgeBackup clears the folder, and
 * _BackupLock keeps these steps from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using Microsoft.Data.Sqlite;
using SQLitePCL;

using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption.DataStorage;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using ssi = Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Backup
{
    internal class DatabaseBackup : IBackup
    {
        #region Constants
        /// <summary>
        /// Timer period in milliseconds: 300 * 1000 = 300000. It is used for BackupType.Update, and
        /// for Interval when InitBackup gets no positive interval.
        /// </summary>
        private const int _DefaultBackupInterval = 300 * 1000; //5 Minutes
        private const string _BackupStorageDirectory = "BackupData";
        #endregion

        #region Fields
        /// <summary>
        /// Static, so every DatabaseBackup instance adds to and drains this same list of queued
        /// copy tasks; restore and purge wait on all of them.
        /// </summary>
        private static readonly List<Task> _TaskList = new List<Task>();

        //Dependency Objects
        private readonly ILogger _Log;
        /// <summary>
        /// Disposed by RestoreDbFromBackup so the live file is released before it is overwritten;
        /// the object is also used as a monitor there.
        /// </summary>
        private readonly ISqLiteContext _MainDbContext;
        private readonly string _StorageContainerExtension;

        //Database File related
        private readonly string _FileName;
        /// <summary>
        /// Holds the live file's contents during a restore so RollbackDatabase can copy them back.
        /// </summary>
        private readonly string _TmpFileName;
        private readonly string _StorageDirectory;
        /// <summary>
        /// The prefix "Backup" plus the container name, so a container named "Keys" gives
        /// "BackupKeys".
        /// </summary>
        private readonly string _BackupStorageContainerName;
        /// <summary>
        /// Empty until InitBackup sets it; copies write to it and restore reads from it.
        /// </summary>
        private string _backupFileName = string.Empty;
        private string _BackupDbDir;

        private ssi.BackupType _backupType;
        private int _backupInterval = _DefaultBackupInterval;
        private System.Timers.Timer _backupTimer;
        /// <summary>
        /// Set by the SQLite update hook or by a connection closing, and cleared after a copy
        /// succeeds; while it is false, timer ticks queue nothing.
        /// </summary>
        private bool _dbDirty;
        private bool _disposedValue;
        /// <summary>
        /// Held while a copy is queued, while a copy runs and during restore, so only one of these
        /// touches the files at a time.
        /// </summary>
        private readonly object _BackupLock = new object();
        /// <summary>
        /// Taken from the first token source; a queued copy checks it and returns at once if it has
        /// been cancelled.
        /// </summary>
        private CancellationToken _token;
        private CancellationTokenSource _tokenSource;
        #endregion

        #region Constructors
        /// <summary>
        /// Every string argument must be non-blank and both dependencies non-null, otherwise
        /// ArgumentNullException is thrown; the constructor also derives the temp file name and
        /// creates the cancellation source, but it touches no file before InitBackup.
        /// </summary>
        public DatabaseBackup(
            string storageDirectory,
            string mainDbFileName,
            string storageContainerName,
            string storageContainerExt,
            ISqLiteContext mainDbContext,
            ILogger logger)
        {
            _Log = logger ?? throw new ArgumentNullException(nameof(logger));
            _StorageDirectory = StringAssignOrThrow(storageDirectory);
            _FileName = StringAssignOrThrow(mainDbFileName);
            _BackupStorageContainerName = "Backup";
            _BackupStorageContainerName += StringAssignOrThrow(storageContainerName);
            _StorageContainerExtension = StringAssignOrThrow(storageContainerExt);
            _MainDbContext = mainDbContext ?? throw new ArgumentNullException(nameof(mainDbContext));
            //Create a temp file name
            _TmpFileName = _FileName.Substring(0, _FileName.Length - _StorageContainerExtension.Length + 1);
            // Appends "_temp." and the extension to the trimmed main file name, giving the file
            // that RestoreDbFromBackup saves the live database into.
            _TmpFileName = _TmpFileName + "_temp." + _StorageContainerExtension;

            _tokenSource = new CancellationTokenSource();
            _token = _tokenSource.Token;
        }

        #endregion

        #region Implementation IBackup
        private string CreateBackupDbFileName()
        {
            // With storage directory "store", container "Keys" and extension "db", this gives
            // store\BackupData\BackupKeys.db.
            return Path.Combine(GetBackupDbDirectory(),
                    $"{_BackupStorageContainerName}.{_StorageContainerExtension}");
        }

        /// <summary>
        /// The signature fits a SQLitePCL update hook; every row change marks the database as
        /// needing a copy, and the arguments are ignored.
        /// </summary>
        public void OnUpdateEvent(Object userData, Int32 type, utf8z database, utf8z table, Int64 rowid)
        {
            _dbDirty = true;
        }

        public void OnStateChange(object sender, StateChangeEventArgs e)
        {
            _Log?.LogDebug($"OnStateChange:  Original State : {e.OriginalState} -> Current State : {e.CurrentState}");

            // If the Connection to the database is closed.
            if (e.CurrentState == System.Data.ConnectionState.Closed)
            {
                // A closed connection also marks the database dirty, so the next tick copies
                // whatever was written before the close.
                _dbDirty = true;
            }
        }

        /// <summary>
        /// Returns true only when it creates a new empty backup file. If that file already exists
        /// it returns false, but by then the timer has already been started. Directory or file
        /// errors are logged and rethrown.
        /// </summary>
        public bool InitBackup(ssi.BackupType backupType, int backupInterval = 0)
        {
            _backupType = backupType;

            // Zero or negative keeps the current interval, which is 300000 ms by default.
            if (backupInterval > 0)
            {
                _backupInterval = backupInterval;
            }

            //Creates File Name For Back up Database 
            _backupFileName = CreateBackupDbFileName();
            _BackupDbDir = GetBackupDbDirectory();

            switch (_backupType)
            {
                case ssi.BackupType.None:
                    //No -op
                    _Log?.LogDebug($"PerformBackup: Not required...");
                    break;
                case ssi.BackupType.Update:
                    _Log?.LogDebug($"PerformBackup: for every update...");
                    // Update still polls on the fixed five-minute timer, ignoring backupInterval;
                    // the dirty flag raised on each change decides whether a tick copies anything.
                    InitBackupTimer(_DefaultBackupInterval);
                    break;
                case ssi.BackupType.Interval:
                    InitBackupTimer(_backupInterval);
                    break;
                default:
                    //No -op
                    _Log?.LogDebug($"PerformBackup: Not required...");
                    break;
            }

            //Ensure the directory exists for the backup db
            try
            {
                PathRedirectionHelper.CheckForPathRedirection(_BackupDbDir);
                if (!Directory.Exists(_BackupDbDir))
                {
                    Directory.CreateDirectory(_BackupDbDir);
                }

                PathRedirectionHelper.CheckForPathRedirection(_backupFileName);
                if (File.Exists(_backupFileName))
                {
                    // An existing backup is left as it is and is not truncated.
                    return false;
                }

                // Creates a zero-length file; RestoreDbFromBackup treats zero length as meaning no
                // copy has been taken yet.
                File.Create(_backupFileName).Close();
                _Log?.LogInfo("InitBackup - New Backup DB created " + _backupFileName);
            }
            catch (Exception ex)
            {
                _Log?.LogException("Error at creating data storage container " + _StorageDirectory, ex);
                throw;
            }

            return true;
        }

        public bool InitBackup(ssi.BackupType backupType, TimeSpan backupInterval)
        {
            // Rounds to whole milliseconds, so 1.5 minutes gives 90000. Convert.ToInt32 throws
            // OverflowException beyond the int range, about 24.8 days.
            return this.InitBackup(backupType, Convert.ToInt32(backupInterval.TotalMilliseconds));
        }

        private void InitBackupTimer(int backupInterval)
        {
            // Only the first call builds the timer, so a later InitBackup with another type or
            // interval leaves the running timer and its period unchanged.
            if (_backupTimer == null)
            {
                _backupTimer = new System.Timers.Timer();
                // Elapsed fires on a thread-pool thread and repeats every interval, because
                // AutoReset defaults to true.
                _backupTimer.Elapsed += (source, e) =>
                {
                    ProcessBackupDatabase();
                };

                _backupTimer.Interval = backupInterval;
                _backupTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true when a copy task was queued, and false when nothing changed since the last
        /// copy or when queuing failed. It does not wait for the copy to finish.
        /// </summary>
        public bool ProcessBackupDatabase()
        {
            bool result = false;
            _Log?.LogDebug("ProcessBackupDatabase: Starting...");

            //Allow only one instance of this to run
            try
            {
                lock (_BackupLock)
                {
                    if (_dbDirty)
                    {
                        // The copy runs away from the timer thread and takes _BackupLock again, so
                        // it can start only after this block has released the lock.
                        var task = Task.Run(() => PerformBackup(_token));
                        _TaskList.Add(task);
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                _Log?.LogException("Error processing back up back up : {0}", ex);
            }

            return result;
        }

        /// <summary>
        /// A cancelled copy ends before taking the lock; any other copy runs inside _BackupLock.
        /// Errors are only logged and leave the dirty flag set, so the next tick tries again.
        /// </summary>
        private void PerformBackup(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                else
                {
                    //Allow only one instance of this to run
                    lock (_BackupLock)
                    {
                        _Log?.LogDebug("PerformBackup: Starting...");

                        using (var secondary = new SqliteConnection("Data Source=" + _FileName + ";"))
                        using (var mainDb = new SqliteConnection("Data Source=" + _backupFileName + ";"))
                        {
                            secondary.Open();
                            mainDb.Open();

                            // SQLite online backup from the connection on _FileName (secondary)
                            // into the one on _backupFileName (mainDb), replacing the backup's
                            // contents.
                            secondary.BackupDatabase(mainDb);

                            _Log?.LogDebug("PerformBackup: Backup completed...");
                        }

                        if (_TaskList.Count > 0)
                        {
                            // Takes one entry off the front of the shared list for each finished
                            // copy.
                            _TaskList.RemoveAt(0);
                        }

                        _dbDirty = false;
                    }
                }
            }
            catch (Exception ex)
            {
                _Log?.LogException("Error taking back up : {0}", ex);
            }
        }

        /// <summary>
        /// Order matters: cancel pending copies, wait for running ones, drop pooled connections and
        /// dispose the main context so the file is no longer held, then copy. The current database
        /// is first saved to the temp file so RollbackDatabase can put it back. Errors are logged
        /// and give false; the token source is disposed and replaced by a fresh one, but the shared
        /// token is not, so copies queued afterwards also read the cancelled token.
        /// </summary>
        public bool RestoreDbFromBackup()
        {
            bool result = false;
            _Log?.LogDebug("RestoreDatabaseFromBackup: Started...");

            try
            {
                _tokenSource.Cancel();
                _tokenSource.Dispose();
                _tokenSource = new CancellationTokenSource();

                //Wait for all Database Backup tasks to get completed.
                Task.WaitAll(_TaskList.ToArray());
                _TaskList.Clear();

                // Closes pooled connections that could still hold the live file open.
                SqliteConnection.ClearAllPools();

                _MainDbContext.Dispose();

                //Fetch the context lock
                lock (_MainDbContext)
                {
                    //Allow only one instance of this to run
                    lock (_BackupLock)
                    {
                        PathRedirectionHelper.CheckForPathRedirection(_FileName);
                        PathRedirectionHelper.CheckForPathRedirection(_TmpFileName);
                        PathRedirectionHelper.CheckForPathRedirection(_backupFileName);

                        if (File.Exists(_backupFileName))
                        {
                            var fi = new FileInfo(_backupFileName);

                            // Zero length means InitBackup created the file but no copy has run
                            // yet, so the live database is left alone and the result stays false.
                            if (fi.Length > 0)
                            {
                                File.Copy(_FileName, _TmpFileName, true);
                                File.Copy(_backupFileName, _FileName, true);
                                result = true;
                                _Log?.LogDebug("RestoreDatabaseFromBackup: Completed...");
                            }
                            else
                            {
                                _Log?.LogDebug("RestoreDatabaseFromBackup: Backup has not happened even once...");
                            }
                        }
                        else
                        {
                            _Log?.LogDebug("RestoreDatabaseFromBackup: Backup Database file not found...");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _Log?.LogException("Error restoring database, rolling back", ex);
            }

            _Log?.LogDebug("RestoreDatabaseFromBackup: Completed...");

            return result;
        }

        /// <summary>
        /// Puts back the copy saved by RestoreDbFromBackup and then deletes the temp file. Returns
        /// false when no temp file exists, and rethrows any error after logging it.
        /// </summary>
        public bool RollbackDatabase()
        {
            _Log?.LogDebug("RollbackDatabase: Started...");
            bool result = false;

            try
            {
                if (File.Exists(_TmpFileName))
                {
                    PathRedirectionHelper.CheckForPathRedirection(_FileName);
                    PathRedirectionHelper.CheckForPathRedirection(_TmpFileName);

                    File.Copy(_TmpFileName, _FileName, true);
                    result = true;

                    File.Delete(_TmpFileName);
                    _Log?.LogDebug("RollbackDatabase: Completed...");
                }
            }
            catch (Exception ex)
            {
                _Log?.LogException("Error roll backing database", ex);
                throw;
            }

            return result;
        }

        public bool FinalizeRestoreDatabase()
        {
            _Log?.LogDebug("FinalizeRestoreDatabase: Started...");
            bool result;

            try
            {
                // The temp copy and the backup are deleted only when both exist; otherwise nothing
                // is removed and false is returned. After a successful finalize, RollbackDatabase
                // has nothing left to restore.
                if (File.Exists(_TmpFileName) && File.Exists(_backupFileName))
                {
                    PathRedirectionHelper.CheckForPathRedirection(_backupFileName);
                    PathRedirectionHelper.CheckForPathRedirection(_TmpFileName);
                    File.Delete(_TmpFileName);
                    File.Delete(_backupFileName);

                    result = true;
                    _Log?.LogDebug("FinalizeRestoreDatabase: Completed...");
                }
                else
                {
                    _Log?.LogDebug("FinalizeRestoreDatabase: Temp of backup file not found...");
                    result = false;
                }
            }
            catch (Exception ex)
            {
                _Log?.LogException("Error finalizing database restore", ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Waits for queued copies, then deletes the files in the backup folder whose full path
        /// contains the main or backup file name. A redirection found on one file is logged and the
        /// loop goes on; any other error stops the loop and is only logged.
        /// </summary>
        public void PurgeBackup()
        {
            _Log?.LogDebug("PurgeBackup: Starting...");

            try
            {
                //Wait for all Database Backup tasks to get completed.
                Task.WaitAll(_TaskList.ToArray());
                _TaskList.Clear();

                // Lets a purge work before InitBackup has set the folder.
                if (string.IsNullOrEmpty(_BackupDbDir))
                {
                    _BackupDbDir = GetBackupDbDirectory();
                }

                PathRedirectionHelper.CheckForPathRedirection(_BackupDbDir);
                if (Directory.Exists(_BackupDbDir))
                {
                    var di = new DirectoryInfo(_BackupDbDir);

                    foreach (var file in di.GetFiles())
                    {
                        if (file.FullName.Contains(_FileName) || file.FullName.Contains(_backupFileName))
                        {
                            try
                            {
                                PathRedirectionHelper.CheckForPathRedirection(file.FullName);
                                file.Delete();
                            }
                            catch (RedirectionDetectionException ex)
                            {
                                _Log?.LogException("Error clearing back up database: {0}", ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _Log?.LogException("Error clearing back up database: {0}", ex);
            }

            _Log?.LogDebug("PurgeBackup: Completed...");
        }

        /// <summary>
        /// Null, empty or whitespace throws ArgumentNullException naming "param", whichever
        /// argument was passed.
        /// </summary>
        private static string StringAssignOrThrow(string param)
        {
            if (string.IsNullOrWhiteSpace(param))
            {
                throw new ArgumentNullException(nameof(param));
            }

            return param;
        }


        private string GetBackupDbDirectory()
        {
            return Path.Combine(_StorageDirectory, _BackupStorageDirectory);
        }
        #endregion Implementation IBackup

        #region IDisposable
        /// <summary>
        /// Releases the timer and token source only once, and a second call does nothing; the main
        /// context and queued tasks are not touched here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _backupTimer?.Dispose();
                    _tokenSource?.Dispose();
                }
                _disposedValue = true;
            }
        }
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }
        #endregion
    }
}
