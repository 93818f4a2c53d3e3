/*
 * Gives access to one named store inside the database. It adds, reads, updates and deletes named
 * entries and reads or sets store and entry versions, passing the store name with each call to the
 * shared data-access layer. Add, delete, update and get first check existence through DataExists,
 * throwing not-found or already-exists exceptions before touching data. Failures are logged and
 * wrapped in the matching store exception, while exceptions already of that type pass through
 * unwrapped. The store holds nothing itself beyond its name and key id.
 */
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Versioning;
using System.Text;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    internal class TableStore : IStore
    {
        private readonly ILogger _Log;
        /// <summary>
        /// Set once in the constructor, which rejects null.
        /// </summary>
        private readonly IDbDataAccess _DataAccess;

        public TableStore(string storeName, string keyId, IDbDataAccess dataAccess, ILogger log)
        {
            if (string.IsNullOrEmpty(storeName)) throw new ArgumentNullException(nameof(storeName));
            if (string.IsNullOrEmpty(keyId)) throw new ArgumentNullException(nameof(keyId));
            if (dataAccess == null) throw new ArgumentNullException(nameof(dataAccess));

            Name = storeName;
            KeyId = keyId;

            _DataAccess = dataAccess;
            _Log = log;
        }

        public string Name { get; }

        /// <summary>
        /// Recorded for the store; no member of this class reads it.
        /// </summary>
        public string KeyId { get; }

        [SupportedOSPlatform("windows")]
        public IStoreData AddData(string dataName, PinnedArray<byte> bytes)
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();
            // Existence is checked before the try, so StoreDataAlreadyExistsException reaches the
            // caller unwrapped.
            if (DataExists(dataName)) throw new StoreDataAlreadyExistsException(Name, dataName);

            TableStoreData storeData;
            try
            {
                // The bytes are stored as a UTF-8 string. Setting ProtectedData in the initializer
                // is its first assignment, so Updated stays equal to Created.
                storeData = new TableStoreData(dataName)
                {
                    ProtectedData = Encoding.UTF8.GetString(bytes.Data),
                };
                // Timestamps are written with the invariant culture, which TableStoreData also
                // parses with, so they read back on any locale. The default invariant format keeps
                // only whole seconds.
                _DataAccess?.Add(Name, dataName, storeData.Created.ToString(CultureInfo.InvariantCulture), storeData.Updated.ToString(CultureInfo.InvariantCulture), storeData.ProtectedData);
            }
            catch (FailedToAddDataToStoreException ex)
            {
                _Log?.LogException("Exception while Adding data", ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException("Exception while Adding data", ex);
                throw new FailedToAddDataToStoreException(Name, dataName, ex);
            }

            return storeData;
        }

        [SupportedOSPlatform("windows")]
        public bool DataExists(string dataName)
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();

            // Casts to the concrete DbDataAccess, which every existence pre-check in this class
            // depends on.
            return ((DbDataAccess)_DataAccess).DataExist(Name, dataName);
        }
        [SupportedOSPlatform("windows")]
        public void Delete(string dataName)
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();
            if (!DataExists(dataName)) throw new StoreDataNotFoundException(Name, dataName);

            try
            {
                _DataAccess?.Delete(Name, dataName);
            }
            catch (FailedToDeleteDataFromStoreException ex)
            {
                _Log?.LogException("Exception while deleting data", ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException("Exception while deleting data", ex);
                throw new FailedToDeleteDataFromStoreException(Name, dataName, ex);
            }
        }
        [SupportedOSPlatform("windows")]
        public void Delete(IStoreData storeData) => this.Delete(storeData.Name);

        [SupportedOSPlatform("windows")]
        public void Update(ISecureData storeData)
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();
            // The entry is looked up by storeData.Name. Only its name, Created and ProtectedData
            // are passed on, so no other field of storeData is written.
            if (!DataExists(storeData.Name)) throw new StoreDataNotFoundException(Name, storeData.Name);

            try
            {
                _DataAccess?.Update(Name, storeData.Name, storeData.Created.ToString(CultureInfo.InvariantCulture), storeData.ProtectedData);
            }
            catch (FailedToUpdateDataInStoreException ex)
            {
                _Log?.LogException($"Exception while getting data {storeData.Name} from store {Name}", ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException($"Exception while getting data {storeData.Name} from store {Name}", ex);
                throw new FailedToUpdateDataInStoreException(Name, storeData.Name, ex);
            }
        }

        [SupportedOSPlatform("windows")]
        public IStoreData GetData(string dataName)
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();
            if (!DataExists(dataName)) throw new StoreDataNotFoundException(Name, dataName);

            try
            {
                // The returned entry object is built by the data-access layer.
                return _DataAccess?.Get(Name, dataName);
            }
            catch (FailedToGetDataFromStoreException ex)
            {
                _Log?.LogException($"Exception while getting data {dataName} from store {Name}", ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException($"Exception while getting data {dataName} from store {Name}", ex);
                throw new FailedToGetDataFromStoreException(Name, dataName, ex);
            }
        }
        public IList<string> GetDataNames()
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();

            try
            {
                // Unlike the other members, errors here are logged and rethrown unchanged, not
                // wrapped.
                return _DataAccess?.GetDataNames(Name);
            }
            catch (Exception ex)
            {
                _Log?.LogException($"Exception while getting data names from store {Name}", ex);
                throw;
            }
        }
        public long GetStoreVersion()
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                // With ?. the call yields a nullable value; the cast turns it back into long, and
                // the guard above means _DataAccess is not null here.
                var storeVersion = _DataAccess?.GetStoreVersion(Name);
                return (long)storeVersion;
            }
            catch (FailedToGetDataFromStoreException ex)
            {
                _Log?.LogException($"Exception while getting store {Name} version", ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException($"Exception while getting data store {Name} version", ex);
                // The literal "Ver" fills the exception's data-name argument because this failure
                // concerns the version record rather than a named entry.
                throw new FailedToGetDataFromStoreException(Name, "Ver", ex);
            }
        }

        /// <summary>
        /// There is no DataExists pre-check here, so any error for an unknown entry comes from the
        /// data-access layer and is wrapped below.
        /// </summary>
        public long GetStoreDataVersion(string dataName)
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                var storeDataVersion = _DataAccess?.GetStoreDataVersion(Name, dataName);
                return (long)storeDataVersion;
            }
            catch (FailedToGetDataFromStoreException ex)
            {
                _Log?.LogException($"Exception while getting store {Name} version", ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException($"Exception while getting data store {Name} version", ex);
                throw new FailedToGetDataFromStoreException(Name, "Ver", ex);
            }
        }

        public void SetStoreVersion(long storeVersion)
        {
            if (_DataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                // The version is sent as its decimal string form.
                _DataAccess?.UpdateStoreVersion(Name, storeVersion.ToString());
            }
            catch (FailedToGetDataFromStoreException ex)
            {
                _Log?.LogException($"Exception while setting store {Name} version ", ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException($"Exception while setting data store {Name} version", ex);
                // Other errors become FailedToUpdateMetaDataRecordException, while
                // FailedToGetDataFromStoreException passes through unchanged.
                throw new FailedToUpdateMetaDataRecordException(Name, ex);
            }
        }
    }
}
