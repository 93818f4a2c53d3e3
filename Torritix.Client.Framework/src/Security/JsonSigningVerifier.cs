using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Verifies a signed JSON file: a JSON Web Signature in its compact form
    /// (<c>header.payload.signature</c>, each base64url-encoded). The signature must verify with the
    /// public key of one of the trusted certificates, or of the first certificate of the header's
    /// <c>x5c</c> chain when that certificate chains to one of the trusted certificates.
    /// </summary>
    public class JsonSigningVerifier
    {
        /// <summary>
        /// The signature verifies; the payload is handed out.
        /// </summary>
        public const int Success = 0;

        /// <summary>
        /// The file cannot be read.
        /// </summary>
        public const int Unreadable = 1;

        /// <summary>
        /// The file is no compact JSON Web Signature.
        /// </summary>
        public const int Malformed = 2;

        /// <summary>
        /// The header names a signing algorithm that is not supported.
        /// </summary>
        public const int UnsupportedAlgorithm = 3;

        /// <summary>
        /// The signing certificate does not chain to a trusted certificate.
        /// </summary>
        public const int UntrustedSigner = 4;

        /// <summary>
        /// The signing certificate is outside its validity period.
        /// </summary>
        public const int SignerNotTimeValid = 5;

        /// <summary>
        /// No trusted certificate verifies the signature.
        /// </summary>
        public const int InvalidSignature = 6;

        private readonly VerifierOption _option;
        private readonly IReadOnlyList<X509Certificate2> _trustedCertificates;

        public JsonSigningVerifier(VerifierOption option, IEnumerable<X509Certificate2> trustedCertificates)
        {
            _option = option;
            _trustedCertificates = trustedCertificates?.ToList() ?? throw new ArgumentNullException(nameof(trustedCertificates));
        }

        /// <summary>
        /// Verifies the locked file's signature.
        /// </summary>
        /// <param name="file">The signed file, locked so that it cannot change while it is verified.</param>
        /// <param name="payload">The signed payload when the signature verifies, else null.</param>
        /// <param name="checkValidityPeriod">Whether the signing certificate must be within its validity period now.</param>
        /// <returns><see cref="Success"/>, or the code of the first check that failed.</returns>
        public int Verify(FileLock file, out string? payload, bool checkValidityPeriod)
        {
            payload = null;

            string text;
            try
            {
                text = Encoding.UTF8.GetString(file.ReadAllBytes()).Trim();
            }
            catch (IOException)
            {
                return Unreadable;
            }

            var parts = text.Split('.');
            if (parts.Length != 3)
            {
                return Malformed;
            }

            byte[] payloadBytes, signature;
            string algorithm;
            List<X509Certificate2> carried = [];
            try
            {
                using var header = JsonDocument.Parse(Base64UrlDecode(parts[0]));
                algorithm = header.RootElement.GetProperty("alg").GetString() ?? string.Empty;
                if (header.RootElement.TryGetProperty("x5c", out var x5c))
                {
                    carried.AddRange(x5c.EnumerateArray().Select(c => X509CertificateLoader.LoadCertificate(Convert.FromBase64String(c.GetString()!))));
                }

                payloadBytes = Base64UrlDecode(parts[1]);
                signature = Base64UrlDecode(parts[2]);
            }
            catch (Exception e) when (e is FormatException or JsonException or KeyNotFoundException or InvalidOperationException or CryptographicException)
            {
                return Malformed;
            }

            IEnumerable<X509Certificate2> signers = _trustedCertificates;
            if (carried.Count > 0)
            {
                if (!ChainsToTrusted(carried, checkValidityPeriod))
                {
                    return UntrustedSigner;
                }

                signers = [carried[0]];
            }

            if (checkValidityPeriod)
            {
                var now = DateTime.Now;
                signers = signers.Where(s => s.NotBefore <= now && now <= s.NotAfter).ToList();
                if (!signers.Any())
                {
                    return SignerNotTimeValid;
                }
            }

            var signedData = Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]);
            bool? verified = null;
            foreach (var signer in signers)
            {
                verified = VerifySignature(signer, algorithm, signedData, signature);
                if (verified is null)
                {
                    return UnsupportedAlgorithm;
                }

                if (verified == true)
                {
                    payload = Encoding.UTF8.GetString(payloadBytes);
                    return Success;
                }
            }

            return InvalidSignature;
        }

        private bool ChainsToTrusted(List<X509Certificate2> carried, bool checkValidityPeriod)
        {
            using var chain = new X509Chain();
            chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
            chain.ChainPolicy.CustomTrustStore.AddRange(_trustedCertificates.ToArray());
            chain.ChainPolicy.ExtraStore.AddRange(carried.Skip(1).ToArray());
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            if (!checkValidityPeriod)
            {
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreNotTimeValid;
            }

            return chain.Build(carried[0]);
        }

        /// <summary>
        /// Whether the signature verifies with the certificate's public key; null for an algorithm
        /// that is not supported.
        /// </summary>
        private static bool? VerifySignature(X509Certificate2 signer, string algorithm, byte[] data, byte[] signature)
        {
            if (algorithm.Length != 5)
            {
                return null;
            }

            HashAlgorithmName? hash = algorithm[^3..] switch
            {
                "256" => HashAlgorithmName.SHA256,
                "384" => HashAlgorithmName.SHA384,
                "512" => HashAlgorithmName.SHA512,
                _ => null,
            };

            if (hash is null)
            {
                return null;
            }

            switch (algorithm[..2])
            {
                case "RS":
                case "PS":
                    using (var rsa = signer.GetRSAPublicKey())
                    {
                        var padding = algorithm[0] == 'R' ? RSASignaturePadding.Pkcs1 : RSASignaturePadding.Pss;
                        return rsa?.VerifyData(data, signature, hash.Value, padding) ?? false;
                    }

                case "ES":
                    using (var ecdsa = signer.GetECDsaPublicKey())
                    {
                        return ecdsa?.VerifyData(data, signature, hash.Value) ?? false;
                    }

                default:
                    return null;
            }
        }

        private static byte[] Base64UrlDecode(string value)
        {
            var base64 = value.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }
    }
}
