using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Makes PKCS #10 certificate signing requests, signed with the key whose public half they carry.
    /// </summary>
    public class CertificateSigningRequestFactory : ICertificateSigningRequestFactory
    {
        private const string TitleOid = "2.5.4.12";
        private const string DescriptionOid = "2.5.4.13";
        private const string ClientAuthenticationOid = "1.3.6.1.5.5.7.3.2";

        /// <summary>
        /// The subject is built from the properties' names (common name, organization, title and
        /// description; empty ones are left out). With <paramref name="clientAuthentication"/> the
        /// request asks for a key that signs and authenticates a client.
        /// </summary>
        public ICertificateSigningRequest CreateCsr(CertProperties properties, RSA rsa, SigningAlgorithmType signingAlgorithmType, bool clientAuthentication)
        {
            if (properties == null)
            {
                throw new ArgumentNullException(nameof(properties));
            }

            if (rsa == null)
            {
                throw new ArgumentNullException(nameof(rsa));
            }

            var subject = new X500DistinguishedNameBuilder();
            // The builder encodes the names in the reverse order of their adding: organization first.
            if (!string.IsNullOrEmpty(properties.IssueTo))
            {
                subject.AddCommonName(properties.IssueTo);
            }

            if (!string.IsNullOrEmpty(properties.Title))
            {
                subject.Add(TitleOid, properties.Title);
            }

            if (!string.IsNullOrEmpty(properties.Description))
            {
                subject.Add(DescriptionOid, properties.Description);
            }

            if (!string.IsNullOrEmpty(properties.Organization))
            {
                subject.AddOrganizationName(properties.Organization);
            }

            CertificateRequest request = signingAlgorithmType switch
            {
                SigningAlgorithmType.Enhanced => new CertificateRequest(subject.Build(), rsa, HashAlgorithmName.SHA384, RSASignaturePadding.Pss),
                _ => new CertificateRequest(subject.Build(), rsa, HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1),
            };

            if (clientAuthentication)
            {
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid(ClientAuthenticationOid) }, false));
            }

            return new CertificateSigningRequest(request.CreateSigningRequestPem());
        }
    }
}
