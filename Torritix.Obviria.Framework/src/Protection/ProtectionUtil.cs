using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.Obviria.Protection
{
    /// <summary>
    /// Reads a secret that the update service protected for this machine (RemoteSafeguard.Protect).
    /// </summary>
    public static class ProtectionUtil
    {
        public static SecureString Unprotect(string protectedSecret)
        {
            var secret = new SecureString();
            foreach (var c in Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(protectedSecret), null, DataProtectionScope.LocalMachine)))
            {
                secret.AppendChar(c);
            }

            secret.MakeReadOnly();
            return secret;
        }
    }
}
