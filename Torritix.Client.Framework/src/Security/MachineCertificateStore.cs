using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// A certificate store of the machine (X509Store in the local machine's location), opened each time
    /// its certificates are read.
    /// </summary>
    internal sealed class MachineCertificateStore : ICertificateStore
    {
        private readonly CertificateStoreSettings _settings;

        public MachineCertificateStore(CertificateStoreSettings settings)
        {
            _settings = settings;
        }

        public X509Certificate2Collection ReadCertificates()
        {
            using var store = new X509Store(_settings.Name, StoreLocation.LocalMachine);
            store.Open(_settings.OpenFlags | OpenFlags.OpenExistingOnly);
            return store.Certificates;
        }
    }
}
