using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Torritix.Client.Framework.Security.Interfaces
{
    /// <summary>
    /// Checks the certificate that a server presents, as a TLS validation callback does.
    /// </summary>
    public interface ISslCertVerifier
    {
        bool ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors);
    }
}
