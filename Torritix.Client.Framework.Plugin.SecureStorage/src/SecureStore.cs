using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// A store of the data container paired with the key it was created with. A new store gets a
    /// new key under the caller's security context; an existing one loads its key by the id the
    /// container keeps for it. Data is encrypted with the crypt version its row was written at:
    /// rows from before the version column read back as 1 and use Version1, newer rows Version2.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class SecureStore : ISecureStore
    {
        private readonly IStore _Store;
        private readonly IKey _Key;
        private readonly IEncryptionProviderFactory _ProviderFactory;
        private readonly ILogger _Log;

        public static ISecureStore CreateStore(string storeName, ISecurityContext context, IStorageContainer dataContainer,
            IKeyManager keyManager, IEncryptionProviderFactory providerFactory, ILogger log)
        {
            if (dataContainer == null) throw new ArgumentNullException(nameof(dataContainer));
            if (keyManager == null) throw new ArgumentNullException(nameof(keyManager));

            // The key is made and saved first, so the store row can name its key id.
            IKey key = keyManager.CreateKey(context);
            IStore store = dataContainer.CreateStore(storeName, key.KeyId);
            return new SecureStore(store, key, providerFactory, log);
        }

        public static ISecureStore LoadStore(string storeName, ISecurityContext context, IStorageContainer dataContainer,
            IKeyManager keyManager, IEncryptionProviderFactory providerFactory, ILogger log)
        {
            if (dataContainer == null) throw new ArgumentNullException(nameof(dataContainer));
            if (keyManager == null) throw new ArgumentNullException(nameof(keyManager));

            IStore store = dataContainer.OpenStore(storeName);
            IKey key = keyManager.LoadKey(store.KeyId, context);
            return new SecureStore(store, key, providerFactory, log);
        }

        private SecureStore(IStore store, IKey key, IEncryptionProviderFactory providerFactory, ILogger log)
        {
            _Store = store ?? throw new ArgumentNullException(nameof(store));
            _Key = key ?? throw new ArgumentNullException(nameof(key));
            _ProviderFactory = providerFactory ?? throw new ArgumentNullException(nameof(providerFactory));
            _Log = log;
        }

        public string Name => _Store.Name;

        public bool DataExists(string dataName)
        {
            return _Store.DataExists(dataName);
        }

        public ISecureData SetData(string dataName, PinnedArray<byte> bytes)
        {
            if (!_Store.DataExists(dataName))
            {
                // New rows are written at the current data version, so they use the default
                // crypt version.
                return SecureData.CreateData(dataName, _Key, _Store, _ProviderFactory.CreateEncryptionProvider(_Key), _Log, bytes);
            }

            // An existing row keeps its version, so it is encrypted again at that version. The
            // setter disposes the buffer.
            ISecureData secureData = LoadData(dataName);
            secureData.Bytes = bytes;
            _Store.Update(secureData);
            return secureData;
        }

        public ISecureData GetData(string dataName)
        {
            return LoadData(dataName);
        }

        public IList<string> GetDataNames()
        {
            return _Store.GetDataNames();
        }

        public void Delete(string dataName)
        {
            _Store.Delete(dataName);
        }

        private ISecureData LoadData(string dataName)
        {
            // A missing name is reported as such before its version is looked up.
            if (!_Store.DataExists(dataName)) throw new StoreDataNotFoundException(Name, dataName);
            CryptVersion cryptVersion = _Store.GetStoreDataVersion(dataName) <= 1 ? CryptVersion.Version1 : CryptVersion.Version2;
            return SecureData.LoadData(dataName, _Key, _Store, _ProviderFactory.CreateEncryptionProvider(_Key, cryptVersion), _Log);
        }
    }
}
