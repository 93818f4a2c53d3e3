using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.Obviria.UserSettings.Configuration.Security
{
    /// <summary>
    /// Encrypts a secret for the update service with the Windows data protection API, for this
    /// machine (or the user, where asked), as base64.
    /// </summary>
    public static class RemoteSafeguard
    {
        public static string Protect(SecureString secret, bool currentUser)
        {
            var pointer = Marshal.SecureStringToGlobalAllocUnicode(secret);
            try
            {
                var plain = Encoding.UTF8.GetBytes(Marshal.PtrToStringUni(pointer) ?? string.Empty);
                return Convert.ToBase64String(ProtectedData.Protect(plain, null, currentUser ? DataProtectionScope.CurrentUser : DataProtectionScope.LocalMachine));
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
