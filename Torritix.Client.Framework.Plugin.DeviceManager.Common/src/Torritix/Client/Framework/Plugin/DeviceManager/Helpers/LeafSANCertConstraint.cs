/*
 * Accepts a certificate set when some chain's first certificate carries a subject alternative name
 * entry whose value equals the configured host exactly. Verify walks each certificate's chain.
 * FindMatchingSanEntry formats the SAN extension as multi-line text and compares the text after
 * '=' on each line.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Helpers
{
    /// <summary>
    ///     Accepts any certificate chain as long as its leaf cert's SAN entry matches the given host.
    /// </summary>
    public class LeafSANCertConstraint : IConstraints
    {
        private readonly string _exactDns;
        private readonly ILog _log;

        public LeafSANCertConstraint(string exactDns, ILog log)
        {
            _log = log ?? throw new ArgumentNullException(nameof(log));
            _exactDns = exactDns ?? throw new ArgumentNullException(nameof(exactDns));
            // Null is rejected first with ArgumentNullException, then empty or whitespace with
            // ArgumentOutOfRangeException.
            if (string.IsNullOrWhiteSpace(exactDns)) throw new ArgumentOutOfRangeException(nameof(exactDns));
        }

        public bool Verify(IValidationInfo info)
        {
            if (info?.Certs == null) return false;
            foreach (var cert in info.Certs)
            {
                // The first element of each chain is treated as the leaf. An empty chain makes
                // First throw InvalidOperationException, while a null chain or cert passes null
                // on.
                var leafCert = cert?.Chain?.First();
                if (FindMatchingSanEntry(leafCert)) return true;
            }

            _log.Warning($"No leaf cert SAN matched {_exactDns}");
            return false;
        }

        private bool FindMatchingSanEntry(X509Certificate2 leafCert)
        {
            if (leafCert?.Extensions == null)
            {
                _log.Warning($"No leaf cert extension data to match against {_exactDns}");
                return false;
            }

            var subjectAlternativeNameOid = new Oid("2.5.29.17");
            foreach (var leafCertExtension in leafCert.Extensions)
                if (leafCertExtension.Oid.Value == subjectAlternativeNameOid.Value)
                {
                    var sanProperties = new System.Collections.Generic.List<string>(
                        new AsnEncodedData(leafCertExtension.Oid, leafCertExtension.RawData)
                            .Format(true)
                        .Split(
                        new[] {"\r\n", "\r", "\n"},
                        StringSplitOptions.RemoveEmptyEntries));

                    foreach (var sanProperty in sanProperties)
                    {
                        // A line such as "DNS Name=a.b" splits into "DNS Name" and "a.b". The
                        // comparison is case-sensitive and ordinal, and the name part before '='
                        // is not checked. A line with more than one '=' gives three or more parts
                        // and never matches.
                        var pairs = sanProperty.Split(new[] {"="}, StringSplitOptions.None);
                        if (pairs.Length == 2 && pairs[1] == _exactDns)
                        {
                            _log.Debug($"Leaf cert SAN {sanProperty} matches the restriction {_exactDns}");

                            return true;
                        }
                    }

                    _log.Warning($"Leaf cert SAN entries were ({string.Join(", ", sanProperties)}) " +
                                    $"which does not match the restriction {_exactDns}");
                }

            return false;
        }
    }
}
