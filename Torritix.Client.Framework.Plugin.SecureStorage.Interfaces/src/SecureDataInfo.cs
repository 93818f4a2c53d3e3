/*
 * Holds a named block of binary data with creation and update times, and keeps the bytes only
 * inside a ProtectedByteArray that is created with DataProtectionScope.LocalMachine. Callers get
 * plaintext only through Bytes, which decrypts again each time it is read. Custom serialization
 * writes the name, both timestamps and the ProtectedByteArray object under fixed keys, and the
 * protected constructor reads them back under the same keys. Dispose releases the protected array
 * once; the finalizer covers objects that are never disposed.
 */
using System;
using Torritix.Client.Framework.Helper;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Security.Cryptography;
// ReSharper disable MemberCanBePrivate.Global

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    [Serializable]
    public class SecureDataInfo : ISerializable, IDisposable
    {
        /// <summary>
        /// Set only by the constructors; it is the single copy of the data this object holds.
        /// </summary>
        private readonly ProtectedByteArray _protectedData;
        /// <summary>
        /// Makes repeated Dispose calls, or a finalizer run after Dispose, into no-ops.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Windows-only because DataProtectionScope belongs to the Windows data protection API;
        /// LocalMachine asks for machine-wide rather than per-user protection.
        /// </summary>
        [SupportedOSPlatform("windows")]
        public SecureDataInfo(string name, byte[] data)
        {
            // An empty name is rejected as well as null, and both cases throw
            // ArgumentNullException.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            Name = name;
            // A single DateTime.Now reading (local time) is used for both fields, so a new entry
            // starts with Created equal to Updated.
            Created = Updated = DateTime.Now;
            _protectedData = new ProtectedByteArray(data, null, DataProtectionScope.LocalMachine); //NOSONAR - Usage is intentional for this use case.
        }

        /// <summary>
        /// Internal, so code in this assembly can rebuild an entry with its stored timestamps
        /// instead of the current time.
        /// </summary>
        [SupportedOSPlatform("windows")]
        internal SecureDataInfo(string name, DateTime created, DateTime updated, byte[] data)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            Name = name;
            Created = created;
            Updated = updated;
            _protectedData = new ProtectedByteArray(data, null, DataProtectionScope.LocalMachine); //NOSONAR - Usage is intentional for this use case.
        }

        public string Name { get; private set; }
        public DateTime Created { get; private set; }
        public DateTime Updated { get; private set; }

        /// <summary>
        /// Each read decrypts again and wraps the result in a new PinnedArray, so keep the result
        /// instead of reading the property repeatedly.
        /// </summary>
        [SupportedOSPlatform("windows")]
        public PinnedArray<byte> Bytes => new PinnedArray<byte>(_protectedData.ToDecryptedBytes());

        // deserialization constructor
        protected SecureDataInfo(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            // These key strings must match the ones written in GetObjectData; renaming either side
            // breaks reading data that was already serialized.
            Name = info.GetString("Name");
            Created = info.GetDateTime("Created"); //NOSONAR - We don't need to apply culture data for DateTime.
            Updated = info.GetDateTime("Updated"); //NOSONAR - We don't need to apply culture data for DateTime.
            _protectedData = (ProtectedByteArray)info.GetValue("_protectedData", typeof(ProtectedByteArray));
        }

        // custom serialization method
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            info.AddValue("Name", Name);
            info.AddValue("Created", Created);
            info.AddValue("Updated", Updated);
            // The declared type ProtectedByteArray matches the type requested by GetValue in the
            // deserialization constructor.
            info.AddValue("_protectedData", _protectedData, typeof(ProtectedByteArray));
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not checked, so a finalizer run also disposes the protected
            // array; the null-conditional call covers a field that was never set.
            if (!disposedValue)
            {
                _protectedData?.Dispose();
                disposedValue = true;
            }
        }

        ~SecureDataInfo()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
    }
}
