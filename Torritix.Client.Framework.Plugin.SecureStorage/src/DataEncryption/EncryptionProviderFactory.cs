using System.Runtime.Versioning;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption
{
	/// <summary>
	/// Factory class for creating encryption providers based on key type.
	/// </summary>
	/// <remarks>
	/// Creates appropriate encryption providers (e.g., AES-GCM) based on the key's encryption algorithm.
	/// Currently supports AES encryption through BouncyCastle implementation.
	/// </remarks>
	internal class EncryptionProviderFactory : IEncryptionProviderFactory
	{
		/// <summary>
		/// One BouncyCastle provider per factory, shared by every encryption provider it creates.
		/// </summary>
		private readonly ICryptoProvider _CryptoProvider = new BouncyCastleCryptoProvider();
		
		/// <summary>
		/// Creates an encryption provider based on the key's encryption type.
		/// </summary>
		/// <param name="key">The key that will be used for encryption</param>
		/// <param name="cryptVersion">The CryptVersion that will be used for encryption, defaulting to Version2 which should only be full disk encryption support</param>
		/// <returns>
		/// An IEncryptionProvider instance appropriate for the key's algorithm:
		/// - AesGcmEncryptionProvider for AES keys
		/// </returns>
		/// <exception cref="NoEncryptionProviderForKeyTypeException">
		/// Thrown when the key's encryption type is not supported
		/// </exception>
		[SupportedOSPlatform("windows")]
		public virtual IEncryptionProvider CreateEncryptionProvider(IKey key, CryptVersion cryptVersion = CryptVersion.Version2)
		{
			// Only AES keys are supported. cryptVersion is passed through unchanged.
			if (key.EncryptionType == EncryptionType.Aes)
			{
				return new AesGcmEncryptionProvider(_CryptoProvider, cryptVersion);
			}
			// Any other key type raises an exception that names the key id and its type.
			throw new NoEncryptionProviderForKeyTypeException(key.KeyId, key.EncryptionType);
		}
	}
}
