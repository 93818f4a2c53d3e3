/*
 * Holds one named entry of a store in encrypted form and converts between plaintext bytes and the
 * store's protected string, using the given encryption provider and key. Instances come only from
 * the two static factories. CreateData encrypts the supplied bytes, adds them to the store and
 * keeps the record it gets back, while LoadData fetches the existing record by name. Both leave
 * _storeData set; Created, Updated, ProtectedData and Bytes read it, with Bytes decrypting on each
 * read and re-encrypting into the record on each write.
 */
using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using System.Text;
using System.Runtime.Versioning;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    [SupportedOSPlatform("windows")]
    class SecureData : ISecureData
    {
        private readonly ILogger _Log;
        private readonly IKey _Key;
        private readonly IEncryptionProvider _EncryptionProvider;
        private readonly IStore _Store;
        /// <summary>
        /// Set by CreateData or LoadData during construction. Every property except Name reads
        /// through it.
        /// </summary>
        private IStoreData _storeData;

        public static ISecureData CreateData(string dataName, IKey key, IStore store, IEncryptionProvider encryptionProvider, ILogger log, PinnedArray<Byte> data)
        {
            var secureData = new SecureData(dataName, key, store, encryptionProvider, log);
            // The caller's buffer is disposed here even if encryption or storing fails, so it must
            // not be used after the call.
            using (data)
            {
                secureData.CreateData(data);
            }
            return secureData;
        }

        public static ISecureData LoadData(string dataName, IKey key, IStore store, IEncryptionProvider encryptionProvider, ILogger log)
        {
            var secureData = new SecureData(dataName, key, store, encryptionProvider, log);
            secureData.LoadData();
            return secureData;
        }

        private SecureData(string dataName, IKey key, IStore store, IEncryptionProvider encryptionProvider, ILogger log)
        {
            if (String.IsNullOrEmpty(dataName))
            {
                throw new ArgumentNullException(nameof(dataName));
            }
            Name = dataName;
            _Key = key ?? throw new ArgumentNullException(nameof(key));
            _Store = store ?? throw new ArgumentNullException(nameof(store));
            _EncryptionProvider = encryptionProvider ?? throw new ArgumentNullException(nameof(encryptionProvider));
            _Log = log ?? throw new ArgumentNullException(nameof(log));
        }

        public string Name { get; }
        public DateTime Created => _storeData.Created;

        public DateTime Updated => _storeData.Updated;

        public string ProtectedData => _storeData.ProtectedData;

        public PinnedArray<byte> Bytes
        {
            get
            {
                // Each read decrypts again and returns a new PinnedArray, which the caller is left
                // to dispose.
                var protectedBytes = _EncryptionProvider.DecryptData(_Key, _storeData.ProtectedData);
                return new PinnedArray<byte>(protectedBytes);
            }
            set
            {
                using (value)
                {
                    // Encrypts the incoming bytes and replaces the record's protected string. The
                    // incoming wrapper is disposed afterwards.
                    _storeData.ProtectedData = _EncryptionProvider.EncryptData(_Key, value.Data);
                }
            }
        }

        private void CreateData(PinnedArray<byte> bytes)
        {
            try
            {
                var strData = _EncryptionProvider.EncryptData(_Key, bytes.Data);
                // The store receives the UTF-8 bytes of the encrypted string, not the plaintext,
                // and the record's ProtectedData is then set to that same string.
                using (var data = StringToBytes(strData))
                {
                    _storeData = _Store.AddData(Name, data);
                    _storeData.ProtectedData = strData;
                }
            }
            catch (FailedToAddDataToStoreException ex)
            {
                // Failures of this type are logged and rethrown as they are, while any other
                // exception is wrapped below, so callers see FailedToAddDataToStoreException in
                // both cases.
                _Log?.LogException(ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException(ex);
                throw new FailedToAddDataToStoreException(_Store.Name, this.Name, ex);
            }
        }

        private void LoadData()
        {
            // No existence check is made in this class; what happens for an unknown name is up to
            // the store's GetData.
            _storeData = _Store.GetData(Name);
        }

        private static PinnedArray<byte> StringToBytes(string data)
        {
            var bytes = UTF8Encoding.UTF8.GetBytes(data);
            return new PinnedArray<byte>(bytes);
        }
    }
}
