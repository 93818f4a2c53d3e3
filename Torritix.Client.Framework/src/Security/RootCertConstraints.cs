using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Accepts certificates whose chains end at a root with a pinned public key.
    /// </summary>
    public class RootCertConstraints : IConstraints
    {
        private readonly SubjectPublicKeyInfoHashes _trustedRoots;

        public RootCertConstraints(SubjectPublicKeyInfoHashes trustedRoots)
        {
            _trustedRoots = trustedRoots ?? throw new ArgumentNullException(nameof(trustedRoots));
        }

        /// <summary>
        /// When <c>true</c> (the default) every certificate's chain must end at a pinned root; when
        /// <c>false</c> one such chain is enough.
        /// </summary>
        public bool RequireAllCerts { get; set; } = true;

        public bool Verify(IValidationInfo info)
        {
            var certs = info?.Certs?.ToList();
            if (certs == null || certs.Count == 0)
            {
                return false;
            }

            Func<ICertInfo, bool> rootIsPinned = cert => _trustedRoots.Contains(cert?.Chain?.LastOrDefault());
            return RequireAllCerts ? certs.All(rootIsPinned) : certs.Any(rootIsPinned);
        }
    }
}
