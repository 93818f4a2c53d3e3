using System.Security.Cryptography.X509Certificates;

namespace Torritix.Client.Framework.Security.Interfaces
{
    public interface ICertInfo
    {
        /// <summary>
        /// The certificate's chain, the certificate itself first and its root last.
        /// </summary>
        IEnumerable<X509Certificate2> Chain { get; }
    }
}
