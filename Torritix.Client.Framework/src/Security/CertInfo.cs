using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    internal sealed class CertInfo : ICertInfo
    {
        public CertInfo(IEnumerable<X509Certificate2> chain)
        {
            Chain = chain;
        }

        public IEnumerable<X509Certificate2> Chain { get; }
    }
}
