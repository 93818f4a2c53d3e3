namespace Torritix.Client.Framework.Security
{
    internal sealed class CertificateSigningRequest : ICertificateSigningRequest
    {
        public CertificateSigningRequest(string publicPem)
        {
            PublicPem = publicPem;
        }

        public string PublicPem { get; }
    }
}
