using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Pinned keys: SHA-256 hashes, in hex, of certificates' Subject Public Key Info.
    /// </summary>
    public class SubjectPublicKeyInfoHashes
    {
        private readonly HashSet<string> _hashes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public void Add(IEnumerable<string> hashes)
        {
            if (hashes == null)
            {
                throw new ArgumentNullException(nameof(hashes));
            }

            foreach (var hash in hashes)
            {
                if (!string.IsNullOrWhiteSpace(hash))
                {
                    _hashes.Add(hash.Trim());
                }
            }
        }

        internal bool IsEmpty => _hashes.Count == 0;

        /// <summary>
        /// Whether the certificate's public key is one of the pinned ones.
        /// </summary>
        internal bool Contains(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                return false;
            }

            byte[] hash = SHA256.HashData(certificate.PublicKey.ExportSubjectPublicKeyInfo());
            return _hashes.Contains(Convert.ToHexString(hash));
        }
    }
}
