using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Agent
{
    /// <summary>
    /// Checks a plugin assembly against the config's validation schema before the agent loads it:
    /// under every schema but None the file must carry an Authenticode signature whose certificate
    /// hash is one of the valid hashes and that lies in one of the certificate stores.
    /// </summary>
    internal sealed class PluginValidator
    {
        private readonly IAgentConfig _config;

        public PluginValidator(IAgentConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Returns null when the file may be loaded, else why it is refused.
        /// </summary>
        public string Refusal(string path)
        {
            if (_config.PluginValidationSchema == PluginValidationSchema.None)
            {
                return null;
            }

            X509Certificate2 signer;
            try
            {
#pragma warning disable SYSLIB0057
                signer = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
#pragma warning restore SYSLIB0057
            }
            catch (Exception e)
            {
                return $"no valid signature ({e.GetType().Name}: {e.Message})";
            }

            var hashes = _config.ValidCertificateHashes?.ToList() ?? new List<byte[]>();
            if (hashes.Count > 0 && !hashes.Any(h => h.AsSpan().SequenceEqual(signer.GetCertHash())))
            {
                return $"signer {signer.Subject} has no valid certificate hash";
            }

            var stores = _config.CertificateStores?.ToList() ?? new List<string>();
            if (stores.Count > 0 && !stores.Any(s => InStore(s, signer)))
            {
                return $"signer {signer.Subject} is in none of the certificate stores {string.Join(", ", stores)}";
            }

            return null;
        }

        private static bool InStore(string storeName, X509Certificate2 signer)
        {
            try
            {
                using var store = new X509Store(storeName, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                return store.Certificates.Find(X509FindType.FindByThumbprint, signer.Thumbprint, false).Count > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
