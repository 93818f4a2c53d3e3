using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Checks a server's TLS certificate: its name must match, its chain must build to a trusted root
    /// (to a root with a pinned key when <see cref="TrustedRootCerts"/> holds any, else to one the
    /// system trusts), and the chain must meet the <see cref="Constraints"/> when there are some.
    /// </summary>
    public class SslCertVerifier : ISslCertVerifier
    {
        public SubjectPublicKeyInfoHashes TrustedRootCerts { get; set; }

        public IConstraints Constraints { get; set; }

        public bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (certificate == null || errors.HasFlag(SslPolicyErrors.RemoteCertificateNotAvailable) ||
                errors.HasFlag(SslPolicyErrors.RemoteCertificateNameMismatch))
            {
                return false;
            }

            bool pinned = TrustedRootCerts != null && !TrustedRootCerts.IsEmpty;
            if (!pinned && errors != SslPolicyErrors.None)
            {
                return false;
            }

            var presented = new List<X509Certificate2>();
            var chainCerts = new List<X509Certificate2>();
            try
            {
                if (chain != null)
                {
                    foreach (var element in chain.ChainElements)
                    {
                        presented.Add(new X509Certificate2(element.Certificate));
                    }
                }

                using var leaf = new X509Certificate2(certificate);
                using var builtChain = new X509Chain();
                var policy = builtChain.ChainPolicy;
                if (chain != null)
                {
                    policy.RevocationMode = chain.ChainPolicy.RevocationMode;
                    policy.RevocationFlag = chain.ChainPolicy.RevocationFlag;
                    foreach (var oid in chain.ChainPolicy.ApplicationPolicy)
                    {
                        policy.ApplicationPolicy.Add(oid);
                    }
                }

                policy.ExtraStore.AddRange(presented.ToArray());
                if (pinned)
                {
                    // Only the roots with a pinned key are trusted, whether the server sent them or
                    // the system store holds them.
                    policy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                    foreach (var cert in presented.Where(TrustedRootCerts.Contains))
                    {
                        policy.CustomTrustStore.Add(cert);
                    }
                }

                if (!builtChain.Build(leaf))
                {
                    return false;
                }

                foreach (var element in builtChain.ChainElements)
                {
                    chainCerts.Add(element.Certificate);
                }

                return Constraints == null ||
                       Constraints.Verify(new ValidationInfo(new[] { new CertInfo(chainCerts) }));
            }
            finally
            {
                foreach (var cert in presented.Concat(chainCerts))
                {
                    cert.Dispose();
                }
            }
        }
    }
}
