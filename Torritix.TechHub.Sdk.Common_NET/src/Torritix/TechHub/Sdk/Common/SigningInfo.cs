/*
 * Groups a signing certificate, a timestamp and a hash algorithm name into one read-only record,
 * whose values are set once by the constructor.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Torritix.TechHub.Sdk.Common
{
    class SigningInfo
    {
        public X509Certificate2 Certificate { get; }
        public DateTime Timestamp { get; }
        public string HashAlgorithm { get; }

        public SigningInfo(X509Certificate2 certificate, DateTime timestamp, string hashAlgorithm)
        {
            // Arguments are stored as given, with no null or range checks.
            Certificate = certificate;
            Timestamp = timestamp;
            HashAlgorithm = hashAlgorithm;
        }
    }
}
