using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Accepts a signature when a certificate of its chain lies in the trusted machine certificate store.
    /// </summary>
    public class TrustedStoreConstraint : IConstraints
    {
        private readonly ICertificateStore _store;

        public TrustedStoreConstraint(ICertificateStore store)
        {
            _store = store ?? throw new ArgumentNullException(nameof(store));
        }

        public bool Verify(IValidationInfo info)
        {
            if (info?.Certs == null || _store is not MachineCertificateStore machineStore)
            {
                return false;
            }

            var trusted = machineStore.ReadCertificates();
            return info.Certs.Any(cert => cert.Chain.Any(c => trusted.Find(System.Security.Cryptography.X509Certificates.X509FindType.FindByThumbprint, c.Thumbprint, false).Count > 0));
        }
    }
}
