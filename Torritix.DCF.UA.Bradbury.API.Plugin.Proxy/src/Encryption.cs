using System;
using System.Collections.Generic;
using Torritix.Obviria.FrameworkCore;
using Torritix.Obviria.UserSettings.Configuration.Security;

namespace Torritix.DCF.UA.Bradbury.API.Plugin.Proxy
{
    /// <summary>
    /// Protects the BIOS passwords among an operation's extended parameters before they go to the update service.
    /// </summary>
    public static class Encryption
    {
        private static readonly string[] _PasswordKeys = { "SYSTEM_BIOSPASSWORD_SECURESTRING", "BIOS_PASSWORD_BLOB_SECURESTRING" };

        /// <summary>
        /// Replaces each plain password value in place by its protected form.
        /// </summary>
        public static void EncryptPasswords(Dictionary<string, object> extendedParameters, bool currentUser)
        {
            if (extendedParameters == null)
            {
                return;
            }

            foreach (var key in _PasswordKeys)
            {
                foreach (var name in new List<string>(extendedParameters.Keys))
                {
                    if (name.Equals(key, StringComparison.OrdinalIgnoreCase) && extendedParameters[name] is string password)
                    {
                        extendedParameters[name] = RemoteSafeguard.Protect(SecureStringUtil.ConvertStringToSecureString(password), currentUser);
                    }
                }
            }
        }
    }
}
