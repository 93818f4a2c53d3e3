using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;
using Torritix.Client.Framework.Plugin.SecureStorage.Platform.Tpm;

namespace Torritix.Client.Framework.Plugin.SecureStorage.KeyManagement.KeyProtection
{
	/// <summary>
	/// Factory class for creating key protectors based on security context and available hardware.
	/// Manages different types of key protection including local machine, TPM, and user-based protection.
	/// </summary>
	[SupportedOSPlatform("windows")]
	internal class KeyProtectorFactory : IKeyProtectorFactory
	{
		#region Constructors

		private readonly ITpmDevice _TpmDevice = null;
		private readonly ILogger _Log = null;
		private readonly IFileSystemWrapper _FileSystemWrapper = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyProtectorFactory"/> class.
		/// </summary>
		/// <param name="tpmDevice">The TPM device interface for hardware key protection.</param>
		/// <param name="log">The logger for tracking protector operations.</param>
		/// <param name="fileSystemWrapper">The file system wrapper for secure storage operations.</param>
		/// <exception cref="ArgumentNullException">Thrown when any required parameter is null.</exception>
		internal KeyProtectorFactory(ITpmDevice tpmDevice, ILogger log, IFileSystemWrapper fileSystemWrapper)
		{
			// The TPM device is mandatory here. Its availability is still queried each time it is
			// needed.
			_TpmDevice = tpmDevice ?? throw new ArgumentNullException(nameof(tpmDevice));
			_Log = log ?? throw new ArgumentNullException(nameof(log));
			_FileSystemWrapper = fileSystemWrapper ?? throw new ArgumentNullException(nameof(fileSystemWrapper));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyProtectorFactory"/> class with TPM device discovery.
		/// </summary>
		/// <param name="log">The logger for tracking protector operations.</param>
		public KeyProtectorFactory(ILogger log) : this(TpmDevice.GetInstance(log, false), log, new FileSystemWrapper())
		{
		}

		#endregion Constructors

		/// <summary>
		/// Determines whether a specific hardware security type is available on the current system.
		/// </summary>
		/// <param name="hwSecType">The hardware security type to check for availability.</param>
		/// <returns>True if the specified hardware security type is available; otherwise, false.</returns>
		public bool IsHardwareSecurityTypeAvailable(HardwareSecurityType hwSecType)
		{
			try
			{
				// Any exception from the TPM query counts as "not available" instead of
				// propagating.
				return (null != _TpmDevice && true == _TpmDevice.IsTpmSupportAvailable());
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Gets all possible key protectors for the specified security context.
		/// </summary>
		/// <param name="context">The security context containing protection settings.</param>
		/// <returns>A list of applicable key protectors.</returns>
		/// <exception cref="ArgumentNullException">Thrown when context is null.</exception>
		/// <exception cref="UnknownContextException">Thrown when the context type is not recognized.</exception>
		/// <exception cref="UnavailableTpmOperationException">Thrown when TPM protection is required but unavailable.</exception>
		public List<IKeyProtector> GetAllKeyProtectors(ISecurityContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			// The order of this list is the order in which KeyManager.CreateKey tries the
			// protectors.
			List<IKeyProtector> keyProtectors = new List<IKeyProtector>();

			SecurityContextType temp = context.ContextType;
			switch (temp)
			{
				// Each of User and Local yields exactly one protector.
				case SecurityContextType.User:
					// In user context, store the key with the current user, since it is available.
					keyProtectors.Add(GetKeyProtector(KeyProtectionType.User, context));
					break;

				case SecurityContextType.Local:
					// In local context, store the key with the local machine, since it is available.
					keyProtectors.Add(GetKeyProtector(KeyProtectionType.LocalMachine, context));
					break;

				// UserAlways tries the TPM first and always adds LocalMachine as a fallback. With
				// any HardwareSecurityType other than Tpm the list stays empty.
				case SecurityContextType.UserAlways:
					// In user-always context, protect with TPM (if available) and local machine in order of most secure to least secure
					if (HardwareSecurityType.Tpm == context.HardwareSecurityType)
					{
						// Use TPM protection if TPM is available, otherwise use local machine protection
						if ((null != _TpmDevice) && (true == _TpmDevice.IsTpmSupportAvailable()))
						{
							keyProtectors.Add(GetKeyProtector(KeyProtectionType.Tpm, context));
						}
						keyProtectors.Add(GetKeyProtector(KeyProtectionType.LocalMachine, context));
					}
					break;

				case SecurityContextType.UserAlwaysNoTpm:
					// With HardwareSecurityType Tpm, the TPM is the only protector and its absence
					// throws instead of falling back. Any other hardware setting leaves the list
					// empty.
					if (HardwareSecurityType.Tpm == context.HardwareSecurityType)
					{
						if ((null == _TpmDevice) || (false == _TpmDevice.IsTpmSupportAvailable()))
						{
							throw new UnavailableTpmOperationException("TPM device is not available!");
						}
						keyProtectors.Add(GetKeyProtector(KeyProtectionType.Tpm, context));
					}
					break;

				// An unrecognized context type is logged and then thrown.
				default:
					_Log.LogError($@"Security context of type ""{context.ContextType}"" is unknown!");
					throw new UnknownContextException(context.ContextType.ToString(), context.EncryptionType.ToString());
			}

			return keyProtectors;
		}

		/// <summary>
		/// Gets a specific key protector for the given protection type and context.
		/// </summary>
		/// <param name="keyProtection">The type of key protection to use.</param>
		/// <param name="context">The security context for the key.</param>
		/// <returns>An appropriate key protector instance.</returns>
		/// <exception cref="ArgumentNullException">Thrown when context is null.</exception>
		/// <exception cref="UnavailableContextException">Thrown when the TPM device is required but unavailable.</exception>
		/// <exception cref="UnknownContextException">Thrown when the protection type is not recognized.</exception>
		public IKeyProtector GetKeyProtector(KeyProtectionType keyProtection, ISecurityContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			IKeyProtector keyProtector = null;
			// The pinned entropy is disposed when this block ends, after the protector has been
			// built from its Data. Null entropy is passed on as null.
			using (PinnedArray<byte> keyEntropy = context.KeyEntropy)
			{
				switch (keyProtection)
				{
					case KeyProtectionType.LocalMachine:
						keyProtector = new KeyProtectorLocalMachine(keyEntropy?.Data);
						break;

					case KeyProtectionType.Tpm:
						// Checked again here because LoadKey calls this method directly with the
						// stored protection type.
						if (null == _TpmDevice || false == _TpmDevice.IsTpmSupportAvailable())
						{
							throw new UnavailableContextException(context.ContextType.ToString(), context.EncryptionType);
						}
						// Only the RsaEncryption TPM method is ever chosen.
						keyProtector = new KeyProtectorTpm(keyEntropy?.Data, _TpmDevice, _Log, _FileSystemWrapper, KeyProtectorTpm.TpmProtectMethod.RsaEncryption);
						break;

					case KeyProtectionType.User:
						keyProtector = new KeyProtectorUser(keyEntropy?.Data);
						break;
				}
			}

			// Any protection type without a case above, None included, ends here.
			if (keyProtector == null)
			{
				throw new UnknownContextException(context.ContextType.ToString(), context.EncryptionType.ToString());
			}

			return keyProtector;
		}
	}
}
