/*
 * Exposes an asynchronous secure storage API in which callers reach stores only through random
 * Guid references, and packages it as an agent plugin. InitializeDatabases builds a
 * SecureDataStorage from data and key database containers and a BouncyCastle crypto provider.
 * Until that succeeds, every public call throws SecureStorageNotInitializedException. Create and
 * open calls return a SecureStoreContext whose Guid maps, in a concurrent dictionary, to the
 * opened ISecureStore; the data, close and delete calls look the store up by that Guid. Argument
 * checks run synchronously, and the storage work runs on the thread pool through Task.Run.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;
using Torritix.Client.Framework.Security;
using Microsoft;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Threading.Tasks;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
   /// <summary>
   /// This is the base class for the plugin.  It has been broken out into a separate class to better enable Unit Testing.
   /// </summary>
   [SupportedOSPlatform("windows")]
   public abstract class SecureDataStorageBase : ISecureDataStorageAsync
   {
      /// <summary>
      /// Defines the logger to be used for logging
      /// </summary>
      protected ILogger _Logger;

      /// <summary>
      ///  Defines the dataDirectory to set logFolder permission
      /// </summary>
      protected string _DataDirectory;

      /// <summary>
      /// Defines the secure data storage
      /// </summary>
      protected SecureDataStorage _secureDataStorage;

      /// <summary>
      /// Defines the _FileSystemWrapper for calling system's file system/framwork functions
      /// </summary>
      protected readonly IFileSystemWrapper _FileSystemWrapper;

      /// <summary>
      /// This is the core dictionary for storing opened stores.
      /// Maps store reference to store.
      /// Outside consumers, through this plugin, only see the Guid store references.
      /// This plugin handles the mechanics of getting from 'store reference' to 'actual store'.
      /// </summary>
      protected ConcurrentDictionary<Guid, ISecureStore> dictionary = new ConcurrentDictionary<Guid, ISecureStore>();

      /// <summary>
      /// Set only at the end of a successful InitializeDatabases. Every public API method checks it
      /// first and throws SecureStorageNotInitializedException while it is false.
      /// </summary>
      private bool _systemInitialized = false;
      /// <summary>
      /// The data and key database containers are built over _DataDirectory. They are kept here so
      /// that Dispose can release them together with _secureDataStorage.
      /// </summary>
      DbDataStorage _dataContainer;
      DbKeyStorage _keyContainer;

      /// <summary>
      /// Protected Constructor
      /// </summary>
      /// <param name="databasePath"></param>
      protected SecureDataStorageBase(string databasePath, ILogger logger, IFileSystemWrapper fileSystemWrapper)
      {
         // Only the file system wrapper is required. The logger may be null, and a derived
         // constructor may replace databasePath before InitializeDatabases reads _DataDirectory.
         Requires.NotNull(fileSystemWrapper, nameof(fileSystemWrapper));
         this._Logger = logger;
         this._DataDirectory = databasePath;
         this._FileSystemWrapper = fileSystemWrapper;
      }

      /// <summary>
      /// Initialize base
      /// </summary>
      protected void InitializeDatabases()
      {
         // Any exception from these steps is logged and not rethrown. _systemInitialized then
         // stays false, so later API calls fail with SecureStorageNotInitializedException rather
         // than with the original error.
         try
         {
            PathRedirectionHelper.CheckForPathRedirection(_DataDirectory);
            if (!Directory.Exists(this._DataDirectory))
            {
               Directory.CreateDirectory(this._DataDirectory);
            }

            // Access rules are applied once the directory is known to exist and before either
            // database is created inside it.
            AclsHelper.SetDirectoryAccessControlRules(_DataDirectory, _Logger, _FileSystemWrapper);
            
            _dataContainer = new DbDataStorage(_DataDirectory, _Logger);
            _keyContainer = new DbKeyStorage(_DataDirectory, _Logger);

            BouncyCastleCryptoProvider cryptoProvider = new BouncyCastleCryptoProvider();

            // The storage object receives both containers and the crypto provider. Initialize must
            // succeed before the flag below is set.
            _secureDataStorage = new SecureDataStorage(_dataContainer, _keyContainer, cryptoProvider, _Logger, _FileSystemWrapper);
            _secureDataStorage.Initialize();
            // Set last, so the flag is true only when every earlier step, including Initialize,
            // completed without throwing.
            _systemInitialized = true;
         }
         catch (Exception ex)
         {
            // Null-conditional because the constructor accepts a null logger.
            _Logger?.LogError("InitializeDatabases: exception occurred - " + ex.Message);
         }
      }

      /// <see cref="ISecureDataStorageAsync.IsHardwareSecurityTypeAvailableAsync(HardwareSecurityType)"/>
      /// <returns>
      /// true if hardware security is available; false if not.
      /// </returns>
      public Task<bool> IsHardwareSecurityTypeAvailableAsync(HardwareSecurityType hwSecType)
      {
         // These checks run before Task.Run, so invalid calls throw from the method call itself
         // instead of returning a faulted task; the other public methods follow the same pattern.
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         // Enum.IsDefined rejects integer values cast to HardwareSecurityType that match no named
         // member.
         if (!Enum.IsDefined(typeof(HardwareSecurityType), hwSecType))
         {
            throw new ArgumentException("Not a valid hardware security type", nameof(hwSecType));
         }

         return Task.Run(() => { return _secureDataStorage.IsHardwareSecurityTypeAvailable(hwSecType); });
      }

      /// <see cref="ISecureDataStorageAsync.StoreExistsAsync(string, Guid?)"/>
      /// <returns>
      /// True if store exists and False if store does not exist.
      /// </returns>
      public Task<bool> StoreExistsAsync(string storeName, Guid? productId)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         // A null productId leaves the name unchanged; otherwise it is suffixed as in
         // TransformStoreName. StoreExistsAsync, CreateStoreAsync and OpenStoreAsync must
         // therefore get the same productId to refer to the same store.
         if(productId != null)
         {
            storeName = TransformStoreName(productId, storeName);
         }

         // The check goes to storage by name, not to the reference dictionary, so it reports a
         // store even when no reference to it is open.
         return Task.Run(() => { return _secureDataStorage.StoreExists(storeName); });
      }

      /// <see cref="ISecureDataStorageAsync.CreateStoreAsync(string, Guid?, SecurityContext)"/>
      public Task<SecureStoreContext> CreateStoreAsync(string storeName, Guid? productId, SecurityContext context)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         // Null and empty names are both reported as ArgumentNullException.
         if (string.IsNullOrEmpty(storeName))
         {
            throw new ArgumentNullException(nameof(storeName));
         }

         if (context == null)
         {
            throw new ArgumentNullException(nameof(context));
         }

         if (productId != null)
         {
            storeName = TransformStoreName(productId, storeName);
         }

         return Task.Run(() =>
         {
            try
            {
               // Each call gets a fresh Guid, so the TryAdd below does not meet an existing key.
               // The caller only ever sees this Guid, never the store object.
               Guid storeReference = Guid.NewGuid();

               // The store is created before its reference is registered, so a failure here leaves
               // the dictionary unchanged.
               ISecureStore secureStore = _secureDataStorage.CreateStore(storeName, context);
               dictionary.TryAdd(storeReference, secureStore);

               return new SecureStoreContext(storeReference);
            }
            catch (StoreAlreadyExistsException)
            {
               // Each catch logs and rethrows the original exception, so the task faults with the
               // storage exception type unchanged. An existing store is logged at info level
               // rather than as an exception.
               _Logger.LogInfo("Raising StoreAlreadyExistsException for " + storeName);
               throw;
            }
            catch (FailedToCreateStoreException ex)
            {
               _Logger.LogException("Failed To Create Store " + storeName, ex);
               throw;
            }
            catch (Exception ex)
            {
               _Logger.LogException("Unexpected Exception while creating a store " + storeName, ex);
               throw;
            }
         });
      }

      /// <see cref="ISecureDataStorageAsync.OpenStoreAsync(string, Guid?, SecurityContext)"/>
      /// <returns>
      /// SecureStoreContext of the opened store.
      /// </returns>
      public Task<SecureStoreContext> OpenStoreAsync(string storeName, Guid? productId, SecurityContext context)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         if (string.IsNullOrEmpty(storeName))
         {
            throw new ArgumentNullException(nameof(storeName));
         }

         if (context == null)
         {
            throw new ArgumentNullException(nameof(context));
         }

         if (productId != null)
         {
            storeName = TransformStoreName(productId, storeName);
         }

         return Task.Run(() =>
         {
            try
            {
               // Every open gets a new reference, so opening the same name twice registers two
               // entries. Each entry stays until it is closed or until the store is deleted
               // through any reference.
               Guid storeReference = Guid.NewGuid();

               ISecureStore secureStore = _secureDataStorage.OpenStore(storeName, context);
               SecureStoreContext cont = new SecureStoreContext(storeReference);
               dictionary.TryAdd(storeReference, secureStore);

               return cont;
            }
            catch (StoreNotFoundException ex)
            {
               _Logger.LogException("Store Not Found Exception: " + storeName, ex);
               throw;
            }
            catch (FailedToOpenStoreException ex)
            {
               _Logger.LogException("Failed To Open Store: " + storeName, ex);
               throw;
            }
            catch (Exception ex)
            {
               _Logger.LogException("Unexpected Exception while Opening Store: " + storeName, ex);
               throw;
            }
         });
      }

      /// <see cref="ISecureDataStorageAsync.CloseStoreAsync(SecureStoreContext)"/>
      public Task CloseStoreAsync(SecureStoreContext storeContext)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         if (storeContext == null)
         {
            throw new ArgumentNullException(nameof(storeContext));
         }

         return Task.Run(() =>
         {
            // Removes only the mapping and leaves the store in storage. An unknown reference
            // simply yields false and does not throw.
            return dictionary.TryRemove(storeContext.StoreReference, out _);
         });
      }

      /// <see cref="ISecureDataStorageAsync.DeleteStoreAsync(SecureStoreContext)"/>
      public Task DeleteStoreAsync(SecureStoreContext storeContext)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         if (storeContext == null)
         {
            throw new ArgumentNullException(nameof(storeContext));
         }

         return Task.Run(() =>
         {
            try
            {
               // In 2.X plugin terms, this means 'Close+Delete' the store
               ISecureStore store = GetStoreFromReference(storeContext.StoreReference);

               // Removes every reference whose store has the same Name, not only the caller's, so
               // other handles opened on this store stop resolving. ConcurrentDictionary allows
               // removal while it is being enumerated.
               foreach (var pair in dictionary.Where(k => k.Value.Name == store.Name))
               {
                  dictionary.TryRemove(pair.Key, out _);
               }

               // Deletion is skipped when storage no longer has the store, so a delete through a
               // stale handle only clears references.
               if (_secureDataStorage.StoreExists(store.Name))
               {
                  _secureDataStorage.DeleteStore(store.Name);
               }
            }
            catch (StoreNotFoundException ex)
            {
               _Logger.LogException($"Store Not Found Exception for Reference: {storeContext.StoreReference}", ex);
               throw;
            }
            catch (FailedToDeleteStoreException ex)
            {
               _Logger.LogException($"Failed To Delete Store for Reference: {storeContext.StoreReference}", ex);
               throw;
            }
            catch (InvalidOperationException ex)
            {
               // An unregistered or closed reference lands here, because GetStoreFromReference
               // throws InvalidOperationException for it.
               _Logger.LogException($"Failed To Delete Store: {storeContext.StoreReference}", ex);
               throw;
            }
            catch (Exception ex)
            {
               _Logger.LogException($"Failed To Delete Store: {storeContext.StoreReference}", ex);
               throw;
            }
         });
      }

      /// <see cref="ISecureDataStorageAsync.DataExistsAsync(SecureStoreContext, string)"/>
      /// <returns>
      /// True if data exists in the store and False if data does not exist in the store
      /// </returns>
      public Task<bool> DataExistsAsync(SecureStoreContext storeContext, string dataName)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         if (storeContext == null)
         {
            throw new ArgumentNullException(nameof(storeContext));
         }

         if (string.IsNullOrEmpty(dataName))
         {
            throw new ArgumentNullException(nameof(dataName));
         }

         // Resolves through GetStoreFromReference, so a closed or unknown reference faults the
         // task with InvalidOperationException.
         return Task.Run(() => { return GetStoreFromReference(storeContext.StoreReference).DataExists(dataName); });
      }

      /// <see cref="ISecureDataStorageAsync.SetDataAsync(SecureStoreContext, SecureDataInfo)"/>
      public Task SetDataAsync(SecureStoreContext storeContext, SecureDataInfo secureData)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         if (storeContext == null)
         {
            throw new ArgumentNullException(nameof(storeContext));
         }

         if (secureData == null)
         {
            throw new ArgumentNullException(nameof(secureData));
         }

         return Task.Run(() =>
         {
            try
            {
               // Only the name and bytes of SecureDataInfo are passed on. The two storage
               // exceptions caught below are logged and rethrown; any other exception reaches the
               // caller without being logged here.
               return GetStoreFromReference(storeContext.StoreReference).SetData(secureData.Name, secureData.Bytes);
            }
            catch (StoreDataAlreadyExistsException ex)
            {
               _Logger.LogException($"Store Data Already Exists for reference {storeContext.StoreReference}", ex);
               throw;
            }
            catch (FailedToAddDataToStoreException ex)
            {
               _Logger.LogException($"Failed to Add Data to Store for reference {storeContext.StoreReference}", ex);
               throw;
            }
         });
      }

      /// <see cref="ISecureDataStorageAsync.GetDataAsync(SecureStoreContext, string)"/>
      public Task<SecureDataInfo> GetDataAsync(SecureStoreContext storeContext, string dataName)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         if (storeContext == null)
         {
            throw new ArgumentNullException(nameof(storeContext));
         }

         if (string.IsNullOrEmpty(dataName))
         {
            throw new ArgumentNullException(nameof(dataName));
         }

         return Task.Run(() =>
         {
            try
            {
               // This lookup uses First rather than GetStoreFromReference. First throws
               // InvalidOperationException when no key matches, and that exception is not among
               // those caught. The result is rebuilt as a SecureDataInfo from the data's name and
               // its Bytes.Data.
               ISecureData data = dictionary.First(x => x.Key.Equals(storeContext.StoreReference)).Value.GetData(dataName);                  
               return new SecureDataInfo(data.Name, data.Bytes.Data);
            }
            catch (StoreDataNotFoundException ex)
            {
               _Logger.LogException("Store Data not found " + dataName, ex);
               throw;
            }
            catch (FailedToGetDataFromStoreException ex)
            {
               _Logger.LogException("Failed to Get Data from Store " + dataName, ex);
               throw;
            }
         });
      }

      /// <see cref="ISecureDataStorageAsync.GetDataNamesAsync(SecureStoreContext)"/>
      /// <returns>
      /// Names of all Data objects added to a specific store.
      /// </returns>
      public Task<IList<string>> GetDataNamesAsync(SecureStoreContext storeContext)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         if (storeContext == null)
         {
            throw new ArgumentNullException(nameof(storeContext));
         }

         return Task.Run(() =>
         {
            // Declared outside the try so that the catch can name the store. It is still null if
            // the lookup itself threw.
            ISecureStore secureStore = null;
            try
            {
               // As in GetDataAsync, First throws InvalidOperationException for an unregistered
               // reference, and that exception is not caught here.
               secureStore = dictionary.First(x => x.Key.Equals(storeContext.StoreReference)).Value;
               return secureStore.GetDataNames();
            }
            catch (FailedToGetDataFromStoreException ex)
            {
               _Logger.LogException("Failed to Get Data from Store " + secureStore?.Name, ex);
               throw;
            }
         });
      }

      /// <see cref="ISecureDataStorageAsync.DeleteDataAsync(SecureStoreContext, string)"/>
      public Task DeleteDataAsync(SecureStoreContext storeContext, string dataName)
      {
         if (!_systemInitialized)
         {
            throw new SecureStorageNotInitializedException("Must call Initialize() before using SecureDataStorage API");
         }

         if (storeContext == null)
         {
            throw new ArgumentNullException(nameof(storeContext));
         }

         if (string.IsNullOrEmpty(dataName))
         {
            throw new ArgumentNullException(nameof(dataName));
         }

         return Task.Run(() =>
         {
            try
            {
               // An unknown reference throws InvalidOperationException from GetStoreFromReference.
               // That exception is not caught here, so it reaches the caller unlogged.
               GetStoreFromReference(storeContext.StoreReference).Delete(dataName);
            }
            catch (StoreDataNotFoundException ex)
            {
               _Logger.LogException("Store Data not found " + dataName, ex);
               throw;
            }
            catch (FailedToDeleteDataFromStoreException ex)
            {
               _Logger.LogException("Failed to Delete Data from Store " + dataName, ex);
               throw;
            }
         });
      }

      /// <summary>
      /// Get oriignal store from dictionary reference endpoint.
      /// </summary>
      private ISecureStore GetStoreFromReference(Guid reference)
      {
         // TryGetValue avoids the linear scan that First does. A miss is logged at info level
         // before throwing.
         if (dictionary.TryGetValue(reference, out ISecureStore store))
         {
            return store;
         }

         _Logger.LogInfo($"Invalid Operation for reference: {reference}");
         throw new InvalidOperationException($"Store for reference: {reference} not found.");
      }

      /// <summary>
      ///  Modifies store name to homogeneous for all products
      /// </summary>
      protected static string TransformStoreName(Guid? productId, string storeName)
      {
         // store guid in lower case
         productId = Guid.Parse(productId.ToString());

         // replace "-" with "$", as it is a valid key character and only [a-zA-Z_0-9$] are allowed.
         string encodedProductId = productId.ToString().Replace("-", "$"); 
         // Example: storeName "Prefs" with productId 0a1b2c3d-0000-4e5f-8a9b-00112233aabb becomes
         // "Prefs$0a1b2c3d$0000$4e5f$8a9b$00112233aabb". The same storeName under another product
         // id maps to a different stored name.
         storeName = storeName + "$" + encodedProductId;
         return storeName;
      }

      /// <summary>
      /// Becomes true after the first Dispose; Dispose(bool) checks it, so any later call does
      /// nothing.
      /// </summary>
      public bool IsDisposed { get; private set; }

      protected virtual void Dispose(bool disposing)
      {
         if (IsDisposed)
         {
            return;
         }

         // Managed members are released only when disposing is true. The containers are disposed
         // first, then the storage object, which is also set to null.
         if (disposing)
         {
            _dataContainer?.Dispose();
            _keyContainer?.Dispose();
            _secureDataStorage?.Dispose();
            _secureDataStorage = null;
         }

         IsDisposed = true;
      }

      public void Dispose()
      {
         Dispose(true);
         // Once Dispose has run, the runtime is told that no finalizer call is needed for this
         // object.
         GC.SuppressFinalize(this);
      }
   }

   /// <summary>
   /// This plugin implements Secure Application Data Storage.
   /// </summary>
   [PluginAttribute("{3FE599CB-CD16-44B3-B690-181A50F4582E}", "SecureApplicationDataStorage", Version = "1.0.0")]
   [DescriptorAttribute(Description = "This plugin implements Secure Application Data Storage.")]
   [PublisherAttribute(Name = "Vendor Corporation", Website = "https://vendor.example", Support = "https://vendor.example")]
   [SupportedOSPlatform("windows")]
   public class SecureDataStoragePlugin : SecureDataStoragePluginBase
   {
      /// <summary>
      /// Creates the plugin with the default file system wrapper.
      /// </summary>
      public SecureDataStoragePlugin(IAgent agent) : this(agent, null, new FileSystemWrapper())
      {
      }

      /// <summary>
      /// Creates the plugin with the given logger and file system wrapper.
      /// </summary>
      public SecureDataStoragePlugin(IAgent agent, ILogger logger, IFileSystemWrapper fileSystemWrapper) : base(agent, logger, fileSystemWrapper)
      {
         // Reads the attributes on this concrete type to fill the plugin name, id, version,
         // description and publisher. It also creates a logger from the agent when none was
         // injected. The single-argument constructor always passes a null logger, so it always
         // takes that path.
         InitializePluginInfo(typeof(SecureDataStoragePlugin));
      }
   }
}
