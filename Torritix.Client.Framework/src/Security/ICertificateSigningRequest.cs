namespace Torritix.Client.Framework.Security
{
    public interface ICertificateSigningRequest
    {
        /// <summary>
        /// The PKCS #10 request in PEM ("-----BEGIN CERTIFICATE REQUEST-----").
        /// </summary>
        string PublicPem { get; }
    }
}
