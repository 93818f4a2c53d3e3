/*
 * Top-level entry point for secure storage on Windows. It owns a data container and a key
 * container, wires them to a crypto provider, a TPM-based key protector factory and a key manager,
 * and creates, opens and deletes named stores over them. Both constructors build the same object
 * graph, the second from a single directory with database-backed containers and BouncyCastle
 * crypto, and both end by calling Initialize. Store creation, opening and name-based deletion hold
 * one lock so that the existence check and the action are not interleaved. Backup settings and the
 * restore, rollback and finalize sequence are sent to both containers, and their results are
 * combined with AND.
 */
using System;
using Microsoft;
using Torritix.Client.Framework.Plugin.SecureStorage.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using System.Runtime.Versioning;
using Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement.KeyProtection;
using Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement;
using Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption;
using Torritix.Client.Framework.Plugin.SecureStorage.Platform.Tpm;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    [SupportedOSPlatform("windows")]
    public class SecureDataStorage : ISecureDataStorage, ISecureDataStorageManagement, IDisposableObservable
    {
        private readonly ILogger _Log;

        private IStorageContainer _DataContainer; // for data
        private IKeyStorage _KeyContainer; // for keys

        private ICryptoProvider _CryptoProvider;
        private IKeyProtectorFactory _KeyProtectorFactory;
        private IKeyManager _KeyManager;
        /// <summary>
        /// Serializes the store existence check with create, open and name-based delete.
        /// </summary>
        private readonly Object _StorageSync = new Object();
        /// <summary>
        /// Set by Initialize and cleared by Dispose. While it is false, every public method except
        /// IsHardwareSecurityTypeAvailable and Dispose throws SecureStorageNotInitializedException.
        /// </summary>
        private Boolean _systemInitialized = false;
        /// <summary>
        /// Remembered so that RestoreDatabaseFromBackup can reapply it to the reinitialized
        /// containers. It holds the enum's default value until SetBackupType is called.
        /// </summary>
        private BackupType _backupType;

        #region Disposal of resources

        /// <inheritdoc/>
        public bool IsDisposed { get; private set; } = false;

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                _systemInitialized = false;

                // The containers are disposed before every reference is cleared. A second Dispose
                // call skips this whole block through IsDisposed.
                _DataContainer.Dispose();
                _KeyContainer.Dispose();
                _KeyManager?.Dispose();

                _KeyProtectorFactory = null;
                _CryptoProvider = null;
                _DataContainer = null;
                _KeyContainer = null;
                _KeyManager = null;

                _systemInitialized = false;
                IsDisposed = true;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Delay in milliseconds that is reapplied after a restore. It starts at 5000 and changes
        /// only when SetBackupType receives a positive interval.
        /// </summary>
        private Int32 BackupInterval { get; set; } = 5000;

        public SecureDataStorage(IStorageContainer dataContainer, IKeyStorage keyContainer, ICryptoProvider cryptoProvider, 
                                    ILogger log, IFileSystemWrapper fileSystemWrapper)
        {
            _Log = log ?? throw new ArgumentNullException(nameof(log));
            

            _DataContainer = dataContainer ?? throw new ArgumentNullException(nameof(dataContainer));
            _KeyContainer = keyContainer ?? throw new ArgumentNullException(nameof(keyContainer));
            _CryptoProvider = cryptoProvider ?? throw new ArgumentNullException(nameof(cryptoProvider));
            // The key protector factory and the key manager are built here rather than injected,
            // so only the containers and the crypto provider can be substituted.
            _KeyProtectorFactory = new KeyProtectorFactory(TpmDevice.GetInstance(log, false), _Log, fileSystemWrapper);
            _KeyManager = new KeyManager(_KeyContainer, _CryptoProvider, _KeyProtectorFactory, _Log);
            // Both containers are initialized at once, so construction throws if either one cannot
            // initialize.
            this.Initialize();
        }


        public SecureDataStorage(String dataDirectory, ILogger log, IFileSystemWrapper fileSystemWrapper)
        {

            // Database uses Directories not Files
            _Log = log ?? throw new ArgumentNullException(nameof(log));
            // A null, empty or whitespace-only directory is rejected before any container is
            // built.
            if (string.IsNullOrEmpty(dataDirectory)||string.IsNullOrWhiteSpace(dataDirectory))
                throw new ArgumentNullException(nameof(dataDirectory));
            _DataContainer = new DbDataStorage(dataDirectory, _Log);
            
            // The key container uses the same directory as the data container.
            _KeyContainer = new DbKeyStorage(dataDirectory, _Log);
            _CryptoProvider = new BouncyCastleCryptoProvider();
            _KeyProtectorFactory = new KeyProtectorFactory(TpmDevice.GetInstance(log, false), _Log, fileSystemWrapper);
            _KeyManager = new KeyManager(_KeyContainer, _CryptoProvider, _KeyProtectorFactory, _Log);
            this.Initialize();
        }

        internal void Initialize()
        {
            // Repeated calls do nothing once both containers have initialized. If a container
            // throws, the flag stays false and a later call initializes both again.
            if (_systemInitialized)
            {
                return;
            }

            _DataContainer?.Initialize();
            _KeyContainer?.Initialize();
           
            
            _systemInitialized = true;
        }

        public bool IsHardwareSecurityTypeAvailable(HardwareSecurityType hwSecType)
        {
            // Answered by the key protector factory without the initialized check.
            return this._KeyProtectorFactory.IsHardwareSecurityTypeAvailable(hwSecType);
        }
        public bool StoreExists(String storeName)
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            return this._DataContainer.StoreExists(storeName);
        }

        /// <summary>
        /// Given a store name and security context create a new store. A security context is required.
        /// </summary>
        /// <param name="storeName"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public ISecureStore CreateStore(String storeName, ISecurityContext context = null)
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            try
            {
                // These argument checks sit inside the try, but every catch rethrows, so all
                // exceptions reach the caller unchanged.
                if (string.IsNullOrEmpty(storeName))
                {
                    throw new ArgumentNullException(storeName);
                }

                if (context == null)
                {
                    throw new ArgumentNullException(nameof(context));
                }

                // The existence check and the creation share one lock, so two concurrent
                // CreateStore calls with the same name on this instance cannot both pass the
                // check.
                lock (_StorageSync)
                {
                    if (_DataContainer.StoreExists(storeName))
                    {
                        throw new StoreAlreadyExistsException(storeName);
                    }

                    // A new encryption provider factory is made for each store and handed to
                    // SecureStore along with the shared key manager and data container.
                    IEncryptionProviderFactory providerFactory = new EncryptionProviderFactory();
                    var store = SecureStore.CreateStore(storeName, context, _DataContainer, _KeyManager, providerFactory, this._Log);

                    return store;
                }
            }
            catch (StoreAlreadyExistsException)
            {
                throw;
            }
            catch (FailedToCreateStoreException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }


        }

        public ISecureStore OpenStore(String storeName, ISecurityContext context)
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            if (string.IsNullOrEmpty(storeName))
            {
                throw new ArgumentNullException(storeName);
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            lock (_StorageSync)
            {
                // Checked under the lock, so a concurrent name-based delete on this instance
                // cannot remove the store between this check and the load.
                if (!_DataContainer.StoreExists(storeName))
                {
                    throw new StoreNotFoundException(storeName);
                }

                var store = SecureStore.LoadStore(storeName, context, _DataContainer, _KeyManager, new EncryptionProviderFactory(), _Log);

                return store;
            }
        }

        /// <summary>
        /// Deletes the named store while holding the storage lock
        /// </summary>
        /// <param name="storeName"></param>
        public void DeleteStore(String storeName)
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            lock (this._StorageSync)
            {
                if (!_DataContainer.StoreExists(storeName))
                {
                    throw new StoreNotFoundException(storeName);
                }

                // The existence check and the delete run under one lock, so a missing store always
                // yields StoreNotFoundException from this overload.
                _DataContainer.DeleteStore(storeName);
            }
        }

        public void DeleteStore(ISecureStore store)
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            if (store == null)
            {
                throw new ArgumentNullException(nameof(store));
            }
            // Deletes by the store's name without taking _StorageSync and without an existence
            // check, so what happens for a missing store depends on the data container.
            _DataContainer.DeleteStore(store.Name);
        }



        /// <summary>
        /// Change the backup type on all the persistant data sources (data container and key container)
        /// </summary>
        /// <param name="backupType"></param>
        /// <param name="backupInterval">Specifies the delay time for <see cref="BackupType.Delayed"/>, ignored otherwise</param>
        public void SetBackupType(BackupType backupType, int backupInterval = 0)
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            // Stored before the containers are called, so it is kept even if one of them throws.
            _backupType = backupType;
            // A zero or negative interval leaves BackupInterval as it was, but the raw value is
            // still passed on to both containers.
            if (backupInterval > 0)
                this.BackupInterval = backupInterval;
            this._DataContainer.SetBackupType(backupType, backupInterval);
            this._KeyContainer.SetBackupType(backupType, backupInterval);

        }

        /// <summary>
        /// Change the backup type on all the persistant data sources (data container and key container)
        /// </summary>
        /// <param name="backupType"></param>
        /// <param name="backupInterval">Specifies the delay time for <see cref="BackupType.Delayed"/>, ignored otherwise</param>
        public void SetBackupType(BackupType backupType, TimeSpan backupInterval)
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            // Converts to milliseconds; for example, TimeSpan.FromSeconds(2.5) gives 2500.
            // Convert.ToInt32 rounds fractional milliseconds and throws OverflowException for
            // spans outside the Int32 range.
            this.SetBackupType(backupType, Convert.ToInt32(backupInterval.TotalMilliseconds));

        }

        /// <summary>
        /// Restore both the data container and the key container from their backups
        /// </summary>
        /// <returns></returns>
        public bool RestoreDatabaseFromBackup()
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            // Both results are read into locals before they are combined, so the key container is
            // asked to restore even when the data container reports failure.
            var dcRet = this._DataContainer.RestoreDatabaseFromBackup();
            var kcRet = this._KeyContainer.RestoreDatabaseFromBackup();

            // On success, both containers are reinitialized, given the remembered backup type and
            // BackupInterval, and then finalized; otherwise both are rolled back. The finalize and
            // rollback results do not affect the value returned.
            if (dcRet && kcRet)
            {
                //Finalized the containers
                _DataContainer.Initialize();
                _DataContainer.SetBackupType(_backupType, BackupInterval);
                _KeyContainer.Initialize();
                _KeyContainer.SetBackupType(_backupType, BackupInterval);
                FinalizeRestoreDatabase();
            }
            else
            {
                RollbackDatabase();
            }

            return dcRet && kcRet;
        }

        /// <summary>
        /// Rollback restoration of both data containers and key containers
        /// </summary>
        public bool RollbackDatabase()
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }
            var dcRet = this._DataContainer.RollbackDatabase();
            // Both rollbacks run before their results are combined, so a false from the data
            // container does not skip the key container.
            var kcRet = this._KeyContainer.RollbackDatabase();
            return dcRet && kcRet;
        }

        /// <summary>
        /// Finalize restoration of both data containers and key containers
        /// </summary>
        public bool FinalizeRestoreDatabase()
        {
            if (!_systemInitialized)
            {
                throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
            }

            var dcRet = this._DataContainer.FinalizeRestoreDatabase();
            // As with rollback, both containers are finalized before their results are combined.
            var kcRet = this._KeyContainer.FinalizeRestoreDatabase();
            return dcRet && kcRet;
        }


    }
}
