using System.Security.Cryptography;

namespace Torritix.Client.Framework.Security
{
    public interface ICertificateSigningRequestFactory
    {
        ICertificateSigningRequest CreateCsr(CertProperties properties, RSA rsa, SigningAlgorithmType signingAlgorithmType, bool clientAuthentication);
    }
}
