/*
 * Derives identifiers for a server and tenant pair, and protects secrets with Windows DPAPI at
 * machine scope. UniqueRecordName and UniqueValueName join the absolute server URI with the tenant
 * (and, for values, a name). Each turns the joined string into a braced GUID string through
 * DeterministicGuid.Create with one fixed GUID. DpapiEncrypt and DpapiDecrypt share GetEntropy,
 * which builds entropy from the same URI and tenant id. Data protected for one pair can therefore
 * only be unprotected by passing that same pair on the same machine. Both methods report failure
 * by returning null and log the exception when a log is given.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security;

using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers
{
    internal static class CommonFunctionality
    {
        public const string DefaultTenantName = "Torritix";

        /// <summary>
        /// Checks run before any work: a null or relative URI and a null tenant throw. The result
        /// is a GUID in "B" format, which is 32 hex digits with hyphens, inside braces.
        /// </summary>
        public static string UniqueRecordName(Uri serverUri, string tenantInfo)
        {
            if (serverUri == null)
            {
                throw new ArgumentNullException(nameof(serverUri));
            }
            if (!serverUri.IsAbsoluteUri)
            {
                throw new ArgumentException("serverUri must be Absolute", nameof(serverUri));
            }
            if (tenantInfo == null)
            {
                throw new ArgumentNullException(nameof(tenantInfo));
            }

            string combinedString = serverUri + ":" + tenantInfo;

            return DeterministicGuid.Create(new Guid("6A296139-81E4-461F-89AC-3CEA867EC544"), combinedString).ToString("B", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Has the same checks as UniqueRecordName, but name is not checked. The input string
        /// extends the record's string with ":" and the name, so it differs from the record's and
        /// from other names under the same server and tenant.
        /// </summary>
        public static string UniqueValueName(Uri serverUri, string tenantInfo, string name)
        {
            if (serverUri == null)
            {
                throw new ArgumentNullException(nameof(serverUri));
            }
            if (!serverUri.IsAbsoluteUri)
            {
                throw new ArgumentException("serverUri must be Absolute", nameof(serverUri));
            }
            if (tenantInfo == null)
            {
                throw new ArgumentNullException(nameof(tenantInfo));
            }

            string combinedString = serverUri + ":" + tenantInfo + ":" + name;

            return DeterministicGuid.Create(new Guid("6A296139-81E4-461F-89AC-3CEA867EC544"), combinedString).ToString("B", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// tenantId is not checked; a null one leaves the entropy as the URI followed by ":".
        /// LocalMachine scope binds the result to this machine rather than to the current user.
        /// </summary>
        public static SecureByteArray DpapiEncrypt(in Uri serverUri, in string tenantId, SecureByteArray input, ILog log = null)
        {
            if (serverUri is null)
            {
                throw new ArgumentNullException(nameof(serverUri));
            }

            if (!serverUri.IsAbsoluteUri)
            {
                throw new ArgumentException("serverUri must be Absolute", nameof(serverUri));
            }

            if (input is null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            try
            {
                // The entropy buffer is disposed when the block ends, whether Protect succeeds or
                // throws.
                using var localEntropy = GetEntropy(in serverUri, in tenantId);
                // The plaintext is obtained from input through ToDecryptedBytes with the same
                // scope, and is then protected with the entropy. The ciphertext is wrapped in a
                // new SecureByteArray.
                return new SecureByteArray(ProtectedData.Protect(input.ToDecryptedBytes(DataProtectionScope.LocalMachine).Data, localEntropy.Data, DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                // Every exception, DPAPI's CryptographicException included, is swallowed after
                // logging, so callers must test the result for null.
                log?.Error(ex, "DpapiEncrypt - Exception when attempting to decrypt");
            }

            return null;
        }

        public static SecureByteArray DpapiDecrypt(in Uri serverUri, in string tenantId, SecureByteArray encryptedData, ILog log = null)
        {
            if (serverUri is null)
            {
                throw new ArgumentNullException(nameof(serverUri));
            }

            if (!serverUri.IsAbsoluteUri)
            {
                throw new ArgumentException("serverUri must be Absolute", nameof(serverUri));
            }

            if (encryptedData is null)
            {
                throw new ArgumentNullException(nameof(encryptedData));
            }

            try
            {
                using var localEntropy = GetEntropy(in serverUri, in tenantId);
                // Unprotect needs the same entropy that DpapiEncrypt used. A different URI or
                // tenant id makes it throw, which ends in a null return.
                return new SecureByteArray(ProtectedData.Unprotect(encryptedData.ToDecryptedBytes(DataProtectionScope.LocalMachine).Data, localEntropy.Data, DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                log?.Error(ex, "DpapiDecrypt - Exception when attempting to decrypt");
            }

            return null;
        }

        /// <summary>
        /// No argument checks are made here, and interpolation turns a null tenantId into an empty
        /// string. The caller owns the returned PinnedArray and disposes it, as both DPAPI methods
        /// do with using.
        /// </summary>
        public static PinnedArray<byte> GetEntropy(in Uri serverUri, in string tenantId)
        {
            string entropy = $"{serverUri}:{tenantId}";
            return new PinnedArray<byte>(Encoding.UTF8.GetBytes(entropy));
        }
    }
}
