using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement.KeyProtection;

namespace Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement
{
	/// <summary>
	/// Manages the creation, loading, and management of encryption keys.
	/// Handles secure storage and retrieval of keys using different protection mechanisms.
	/// </summary>
	internal class KeyManager : IKeyManager, IDisposable
	{
		private readonly IKeyStorage _KeyStorage = null;
		private readonly ICryptoProvider _CryptoProvider = null;
		private readonly IKeyProtectorFactory _KeyProtFactory = null;
		private readonly ILogger _Log = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyManager"/> class.
		/// </summary>
		/// <param name="keyStorage">The storage mechanism for keys.</param>
		/// <param name="cryptoProvider">The provider for cryptographic operations.</param>
		/// <param name="keyProtFactory">The factory for creating key protectors.</param>
		/// <param name="log">The logger for key management operations.</param>
		/// <exception cref="ArgumentNullException">Thrown if any parameter is null.</exception>
		public KeyManager(IKeyStorage keyStorage, ICryptoProvider cryptoProvider, IKeyProtectorFactory keyProtFactory, ILogger log)
		{
			_KeyStorage = keyStorage ?? throw new ArgumentNullException(nameof(keyStorage));
			_CryptoProvider = cryptoProvider ?? throw new ArgumentNullException(nameof(cryptoProvider));
			_KeyProtFactory = keyProtFactory ?? throw new ArgumentNullException(nameof(keyProtFactory));
			_Log = log ?? throw new ArgumentNullException(nameof(log));
		}

		/// <inheritdoc/>
		public bool KeyExists(string keyId)
		{
			return _KeyStorage.KeyExists(keyId);
		}

		/// <inheritdoc/>
		[SupportedOSPlatform("windows")]
		public IKey CreateKey(ISecurityContext context)
		{
			// create the new key
			string newKeyId = GenerateKeyId();
			// The key is generated before any protector is known. If getting the protectors fails,
			// the exception carries this new id.
			Key key = Key.CreateKey(newKeyId, context.EncryptionType, _CryptoProvider, _Log);
			List<IKeyProtector> allKeyProtectors;

			// get all key protectors that we can use
			try
			{
				// The factory throws for an unknown context or a required but missing TPM. Both
				// cases surface as KeyCreationException.
				allKeyProtectors = _KeyProtFactory.GetAllKeyProtectors(context);
			}
			catch (Exception ex)
			{
				throw new KeyCreationException(newKeyId, ex);
			}

			if (allKeyProtectors != null && allKeyProtectors.Count > 0)
			{
				// iterate over all the protectors to protect the key, stopping once one succeeds
				foreach (IKeyProtector keyProtector in allKeyProtectors)
				{
					try
					{
						// Protectors are tried in list order, which the factory builds from most
						// to least secure. The first one that succeeds wins.
						byte[] protectedKey = keyProtector.ProtectKey(key.RawKey);
						key.UpdateKeyData(protectedKey, keyProtector.Protection);
						// Stop after the first success so the key is wrapped exactly once.
						break;
					}
					catch (Exception e)
					{
						// A failing protector is only logged, and the loop moves on to the next
						// one.
						_Log.LogException("Failed to protect key with provider of type {0}. Will try the next one.".FormatInvariant(keyProtector.Protection), e);
					}
				}
				
				// done with all the key protectors, make sure to dispose them
				allKeyProtectors.ForEach(p => p.Dispose());
			}

			// don't save the key if we weren't able to protect the key
			if (key.ProtectionType == KeyProtectionType.None)
			{
				// A key none of the protectors could wrap is never written to storage.
				throw new KeyCreationException(newKeyId);
			}


			try
			{
				// ToString yields the JSON form, which holds the wrapped key, not the raw bytes.
				_KeyStorage.SaveKey(key.KeyId, key.ToString());
			}
			catch (Exception e)
			{
				_Log.LogError($@"Key id ""{newKeyId}"" was not saved?!");
				throw new KeySaveException(key.KeyId, e);
			}


			// A separate existence check confirms that storage really accepted the save.
			if (!KeyExists(key.KeyId))
			{
				_Log.LogError($@"Key save for id ""{newKeyId}"" did not validate");
				throw new KeySaveException(key.KeyId);
			}

			// The returned key still holds the raw key in memory. The caller owns it and must
			// dispose it.
			return key;
		}

		/// <inheritdoc/>
		[SupportedOSPlatform("windows")]
		public IKey LoadKey(string keyId, ISecurityContext context)
		{
			// Checked first so a missing id gives KeyNotFoundException rather than a load failure.
			if (!KeyExists(keyId))
			{
				_Log.LogError($@"Key id ""{keyId}"" does not exist!");
				throw new KeyNotFoundException(keyId);
			}

			// load key from storage
			Key key = null;
			IKeyProtector protector = null;

			try
			{
				key = Key.LoadKey(_KeyStorage.LoadKey(keyId), _CryptoProvider, _Log);

				// Catches storage that returns a record stored under a different id.
				if (key.KeyId != keyId)
				{
					throw new Exception("Mismatched key Ids when loading. This should not happen in production!");
				}
			}
			catch (Exception e)
			{
				_Log.LogError($@"Failed to load key id ""{keyId}"" from storage");
				throw new KeyLoadException(keyId, e);
			}

			// get key protector
			protector = _KeyProtFactory.GetKeyProtector(key.ProtectionType, context);

			try
			{
				// unprotect the key
				ProtectedByteArray unprotectedKey = protector.UnprotectKey(key.ProtectedKey);
				// Hash verification happens here. A mismatch becomes a KeyLoadException for this
				// id.
				key.UpdateKeyData(unprotectedKey);
			}
			catch (Exception e)
			{
				_Log.LogError($@"Failed to decrypt key id ""{keyId}"" from storage");
				throw new KeyLoadException(keyId, e);
			}

			return key;
		}

		/// <inheritdoc/>
		public void DeleteKey(string keyId)
		{
			_KeyStorage.DeleteKey(keyId);
		}

		/// <summary>
		/// Generates a unique identifier for a new key.
		/// </summary>
		/// <returns>A string containing the new key ID.</returns>
		private static string GenerateKeyId()
		{
			// A random GUID in its default 36-character form: 32 hex digits and 4 hyphens.
			return Guid.NewGuid().ToString();
		}

		#region IDisposable Support
		
		private bool _disposedValue = false; // To detect redundant calls

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="KeyManager"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">Indicates whether the method is called from the <see cref="Dispose"/> method (true) or from a finalizer (false).</param>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposedValue)
			{
				return;
			}

			// The manager holds nothing to release. This only records that Dispose ran.
			_disposedValue = true;
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
		}
		#endregion IDisposable Support
	}
}
