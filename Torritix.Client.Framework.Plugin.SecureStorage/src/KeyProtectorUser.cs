/*
 * Protects a key with DPAPI in current-user scope while impersonating the interactive user found
 * by InteractiveUser.FindCurrent, so the blob decrypts only under that user's profile. Both
 * methods run the DPAPI call inside WindowsIdentity.RunImpersonated and carry the result out
 * through a captured local variable. When no interactive identity is found, nothing runs and both
 * methods return null.
 */
using Torritix.Client.Framework.Helper;
using System;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Principal;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Represents an object that can protect a secure key for the interactive user.
    /// </summary>
    internal class KeyProtectorUser : IKeyProtector, IDisposable
    {
        [SupportedOSPlatform("windows")]
        public KeyProtectorUser(byte[]? optionalEntropy)
        {
            if (optionalEntropy != null)
            {
                // The entropy is stored in local-machine scope, although keys themselves are
                // protected in current-user scope.
                _ProtectedEntropy = new ProtectedByteArray(optionalEntropy, null, DataProtectionScope.LocalMachine);
            }
        }

        public KeyProtectionType Protection
        {
            get
            {
                return KeyProtectionType.User;
            }
        }

        [SupportedOSPlatform("windows")]
        public byte[] ProtectKey(ProtectedByteArray unprotectedKey)
        {
            byte[]? protectedByteArray = null;

            using (var interactiveUser = InteractiveUser.FindCurrent())
            {
                if (interactiveUser.Identity != null)
                {
                    // CurrentUser scope uses the keys of whoever is running, so the Protect call
                    // must happen inside the impersonation.
                    WindowsIdentity.RunImpersonated(interactiveUser.Identity.AccessToken, () =>
                    {
                        using var unprotectedKeyBytes = unprotectedKey.ToDecryptedBytes();
                        using var optionalEntropyBytes = _ProtectedEntropy?.ToDecryptedBytes();
                        protectedByteArray = ProtectedData.Protect(
                            unprotectedKeyBytes.Data,
                            optionalEntropyBytes?.Data,
                            DataProtectionScope.CurrentUser);
                    });
                }

                // Null when no interactive identity was found, despite the non-null return type.
                return protectedByteArray!;
            }
        }

        [SupportedOSPlatform("windows")]
        public ProtectedByteArray UnprotectKey(byte[] protectedKey)
        {
            ProtectedByteArray? protectedByteArray = null;

            using (var interactiveUser = InteractiveUser.FindCurrent())
            {
                if (interactiveUser.Identity != null)
                {
                    // Unprotect must run as the same user, with the same entropy, that protected
                    // the blob; otherwise DPAPI throws CryptographicException.
                    WindowsIdentity.RunImpersonated(interactiveUser.Identity.AccessToken, () =>
                    {
                        using (var optionalEntropyBytes = _ProtectedEntropy?.ToDecryptedBytes())
                        {
                            protectedByteArray = new ProtectedByteArray(ProtectedData.Unprotect(
                                protectedKey,
                                optionalEntropyBytes?.Data,
                                DataProtectionScope.CurrentUser));
                        }
                    }
                    );
                }

                // Null when no interactive identity was found.
                return protectedByteArray!;
            }
        }

        /// <summary>
        /// Optional entropy when protecting the key.
        /// </summary>
        private readonly ProtectedByteArray? _ProtectedEntropy;

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing; only the entropy needs releasing.
            if (!disposedValue)
            {
                _ProtectedEntropy?.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }
    }
}
