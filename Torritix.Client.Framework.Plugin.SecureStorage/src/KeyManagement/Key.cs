using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement
{
	/// <summary>
	/// Represents an encryption key with associated metadata and protection.
	/// Manages key generation, serialization, and secure storage.
	/// </summary>
	internal class Key : IKey, IDisposable
	{
		/// <summary>
		/// Data contract representing the serializable key information.
		/// </summary>
		[DataContract]
		internal class KeyData
		{
			/// <summary>
			/// Gets or sets the unique identifier for the key.
			/// </summary>
			[DataMember] public string KeyId { get; set; }

			/// <summary>
			/// Gets or sets the encrypted version of the key.
			/// </summary>
			[DataMember] public byte[] ProtectedKey { get; set; }

			/// <summary>
			/// Gets or sets the SHA256 hash of the unprotected key.
			/// </summary>
			[DataMember] public byte[] KeyHash { get; set; }

			/// <summary>
			/// Gets or sets the type of encryption algorithm used.
			/// </summary>
			[DataMember] public EncryptionType EncryptionType { get; set; }

			/// <summary>
			/// Gets or sets the method used to protect the key.
			/// </summary>
			[DataMember] public KeyProtectionType ProtectionType { get; set; }
		}

		private readonly ICryptoProvider _CryptoProvider = null;
		private ProtectedByteArray _rawKey = null;
		private readonly ILogger _Log = null;
		/// <summary>
		/// 32 bytes is 256 bits, the key size for AES-256.
		/// </summary>
		private const int _Aes256Bytes = 32;
		private DataContractJsonSerializer _serializer = new DataContractJsonSerializer(typeof(KeyData));
		private KeyData _keyData = new KeyData();

		/// <summary>
		/// Creates a new key with the specified parameters.
		/// </summary>
		/// <param name="keyId">The unique identifier for the key.</param>
		/// <param name="type">The encryption type to use.</param>
		/// <param name="cryptoProvider">The cryptographic provider to use.</param>
		/// <param name="log">The logger to use.</param>
		/// <returns>A new Key instance.</returns>
		[SupportedOSPlatform("windows")]
		public static Key CreateKey(string keyId, EncryptionType type, ICryptoProvider cryptoProvider, ILogger log)
		{
			return new Key(keyId, type, cryptoProvider, log);
		}

		/// <summary>
		/// Loads a key from a serialized string.
		/// </summary>
		/// <param name="serializedKey">The serialized key data.</param>
		/// <param name="cryptoProvider">The cryptographic provider to use.</param>
		/// <param name="log">The logger to use.</param>
		/// <returns>A new Key instance.</returns>
		public static Key LoadKey(string serializedKey, ICryptoProvider cryptoProvider, ILogger log)
		{
			return new Key(serializedKey, cryptoProvider, log);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Key"/> class by deserializing from a string.
		/// </summary>
		/// <param name="serializedKey">The serialized key data.</param>
		/// <param name="cryptoProvider">The cryptographic provider to use.</param>
		/// <param name="log">The logger to use.</param>
		/// <exception cref="ArgumentNullException">Thrown if cryptoProvider is null.</exception>
		private Key(string serializedKey, ICryptoProvider cryptoProvider, ILogger log)
		{
			// This load path does not require a logger, which is why every log call in this class
			// uses the null-conditional form.
			_CryptoProvider = cryptoProvider ?? throw new ArgumentNullException(nameof(cryptoProvider));
			_Log = log;
			Deserialize(serializedKey);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Key"/> class with specified parameters.
		/// </summary>
		/// <param name="keyId">The unique identifier for the key.</param>
		/// <param name="type">The encryption type to use.</param>
		/// <param name="cryptoProvider">The cryptographic provider to use.</param>
		/// <param name="log">The logger to use.</param>
		/// <exception cref="ArgumentNullException">Thrown if any parameter is null.</exception>
		[SupportedOSPlatform("windows")]
		private Key(string keyId, EncryptionType type, ICryptoProvider cryptoProvider, ILogger log)
		{
			// KeyId is set first so that the failure message below can name the key.
			_keyData.KeyId = keyId ?? throw new ArgumentNullException(nameof(keyId));
			_CryptoProvider = cryptoProvider ?? throw new ArgumentNullException(nameof(cryptoProvider));
			_Log = log ?? throw new ArgumentNullException(nameof(log));
			_keyData.EncryptionType = type;

			try
			{
				// The fresh key bytes go straight into a ProtectedByteArray. The plaintext is
				// pinned only inside the using block, long enough to hash it.
				_rawKey = new ProtectedByteArray(GenerateKey());
				using (PinnedArray<byte> unprotected = _rawKey.ToDecryptedBytes())
				{
					// The hash is saved with the serialized data.
					// UpdateKeyData(ProtectedByteArray) later compares against it to check an
					// unwrapped key.
					_keyData.KeyHash = _CryptoProvider.Sha256Hash(unprotected.Data);
				}
			}
			catch (Exception e)
			{
				// The exception is logged and rethrown unchanged, so the caller still gets the
				// original type and stack.
				_Log?.LogFatal(@"Could not generate key bytes!!!!! Id: ""{0}""".FormatInvariant(_keyData.KeyId));
				_Log?.LogException(e);
				throw;
			}
		}

		/// <inheritdoc/>
		public string KeyId =>	_keyData.KeyId;

		/// <inheritdoc/>
		public EncryptionType EncryptionType =>	_keyData.EncryptionType;

		/// <inheritdoc/>
		public KeyProtectionType ProtectionType => _keyData.ProtectionType;

		/// <inheritdoc/>
		public byte[] ProtectedKey => _keyData.ProtectedKey;

		/// <inheritdoc/>
		public ProtectedByteArray RawKey => _rawKey;

		/// <inheritdoc/>
		[SupportedOSPlatform("windows")]
		public PinnedArray<byte> Bytes => _rawKey?.ToDecryptedBytes();
		
		/// <summary>
		/// Returns a JSON string representation of the key.
		/// </summary>
		/// <returns>A string containing the serialized key information.</returns>
		public override string ToString()
		{
			return Serialize();
		}

		/// <summary>
		/// Deserializes key data from a JSON string.
		/// </summary>
		/// <param name="serializedKey">The string containing serialized key data.</param>
		private void Deserialize(string serializedKey)
		{
			try
			{
				// Read as UTF-8 to match Serialize, which writes UTF-8.
				using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(serializedKey)))
				{
					// After a load, _rawKey stays null and Bytes returns null until
					// UpdateKeyData(ProtectedByteArray) accepts an unwrapped key.
					_keyData = (KeyData) _serializer.ReadObject(ms);
				}
			}
			catch (Exception e)
			{
				_Log?.LogFatal(@"Failed to deserialize key information from Json! Id: ""{0}""".FormatInvariant(_keyData.KeyId));
				_Log?.LogException(e);
				throw;
			}
		}

		/// <summary>
		/// Serializes the key data to a JSON string.
		/// </summary>
		/// <returns>A string containing the serialized key data.</returns>
		private string Serialize()
		{
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					// Only the members of KeyData are written: id, wrapped key, hash, algorithm
					// and protection type. _rawKey is never part of the JSON.
					_serializer.WriteObject(ms, _keyData);
					return Encoding.UTF8.GetString(ms.ToArray());
				}
			}
			catch (Exception e)
			{
				_Log?.LogFatal(@"Failed to serialize key information into Json! Id: ""{0}""".FormatInvariant(_keyData.KeyId));
				_Log?.LogException(e);
				throw;
			}
		}

		/// <summary>
		/// Generates new key material based on the encryption type.
		/// </summary>
		/// <returns>A byte array containing the generated key.</returns>
		/// <exception cref="Exception">Thrown if the encryption type is not supported.</exception>
		private byte[] GenerateKey()
		{
			// Aes is the only type with key material. Every other EncryptionType throws.
			if (_keyData.EncryptionType == EncryptionType.Aes)
			{
				return _CryptoProvider.GenerateRandomBytes(_Aes256Bytes);
			}

			throw new Exception(_keyData.EncryptionType + " is not a known key type. Could not generate key.");
		}

		/// <summary>
		/// Updates the key data after unprotecting the key.
		/// </summary>
		/// <param name="unprotectedKeyData">The unprotected key data.</param>
		/// <exception cref="ArgumentNullException">Thrown if unprotectedKeyData is null.</exception>
		/// <exception cref="KeyUnwrapException">Thrown if the key hash validation fails.</exception>
		[SupportedOSPlatform("windows")]
		public void UpdateKeyData(ProtectedByteArray unprotectedKeyData)
		{
			if (unprotectedKeyData == null)
			{
				throw new ArgumentNullException(nameof(unprotectedKeyData));
			}

			using (PinnedArray<byte> pinnedData = unprotectedKeyData.ToDecryptedBytes())
			{
				// Comparing the SHA-256 hashes detects a wrong protector, wrong entropy or a
				// damaged blob. On mismatch, _rawKey is left as it was.
				if (!_CryptoProvider.Sha256Hash(pinnedData.Data).SequenceEqual(_keyData.KeyHash))
				{
					throw new KeyUnwrapException(_keyData.KeyId);
				}

				// The passed array is kept, not copied, and is disposed together with this Key.
				_rawKey = unprotectedKeyData;
			}
		}

		/// <summary>
		/// Updates the protected key data and protection method.
		/// </summary>
		/// <param name="protectedKeyData">The protected key data.</param>
		/// <param name="keyProtection">The type of key protection used.</param>
		public void UpdateKeyData(byte[] protectedKeyData, KeyProtectionType keyProtection)
		{
			// No checks are made here. KeyManager calls this only after a protector has returned a
			// wrapped key.
			_keyData.ProtectedKey = protectedKeyData;
			_keyData.ProtectionType = keyProtection;
		}
		#region IDisposable Support

		/// <summary>
		/// Makes a second Dispose, or the finalizer after Dispose, a no-op.
		/// </summary>
		private bool disposedValue; // To detect redundant calls

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Key"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">Indicates whether the method is called from Dispose method.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing) // dispose managed state (managed objects).
				{
					_keyData = null;
					_serializer = null;
				}

				// This runs on both the Dispose and the finalizer paths, so the protected key
				// buffer is released even if Dispose is never called.
				_rawKey?.Dispose();
				disposedValue = true;
			}
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			// Everything, the raw key included, has been released, so the finalizer is no longer
			// needed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Key"/> class before the object is reclaimed by garbage collection.
		/// </summary>
		~Key()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(false);
		}

		#endregion IDisposable Support
	}
}
