using System.Buffers.Binary;
using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Verifies the Authenticode signature of a process's executable under the constraints it is given.
    /// </summary>
    public class PeAuthenticodeVerifier
    {
        public const int Success = 0;

        public const int Unreadable = 1;

        public const int NotSigned = 2;

        public const int InvalidSignature = 3;

        public const int HashMismatch = 4;

        public const int UntrustedSigner = 5;

        public const int ConstraintsFailed = 6;

        private const string SpcIndirectDataOid = "1.3.6.1.4.1.311.2.1.4";

        public IConstraints Constraints { get; set; }

        /// <summary>
        /// Checks the Authenticode signature embedded in the locked PE file: the signature itself, the
        /// image hash that it signs, the signer's chain to a trusted root and then <see cref="Constraints"/>.
        /// Returns <see cref="Success"/> or the first check that failed.
        /// </summary>
        public int Verify(FileLock file, bool checkRevocation)
        {
            byte[] image;
            try
            {
                image = file.ReadAllBytes();
            }
            catch (IOException)
            {
                return Unreadable;
            }

            try
            {
                // PE header: e_lfanew, then the optional header whose magic says PE32 or PE32+.
                if (image.Length < 0x40 || image[0] != 'M' || image[1] != 'Z')
                {
                    return NotSigned;
                }

                int pe = BinaryPrimitives.ReadInt32LittleEndian(image.AsSpan(0x3C));
                int optional = pe + 24;
                bool pe32Plus = BinaryPrimitives.ReadUInt16LittleEndian(image.AsSpan(optional)) == 0x20B;
                int checksumOffset = optional + 64;
                int securityEntry = optional + (pe32Plus ? 112 : 96) + 4 * 8;
                int certOffset = BinaryPrimitives.ReadInt32LittleEndian(image.AsSpan(securityEntry));
                int certSize = BinaryPrimitives.ReadInt32LittleEndian(image.AsSpan(securityEntry + 4));
                if (certOffset <= 0 || certSize <= 8 || certOffset + certSize > image.Length)
                {
                    return NotSigned;
                }

                // WIN_CERTIFICATE: length, revision, type, then the PKCS #7 signed data.
                int length = BinaryPrimitives.ReadInt32LittleEndian(image.AsSpan(certOffset));
                var cms = new SignedCms();
                cms.Decode(image.AsSpan(certOffset + 8, Math.Min(length, certSize) - 8).ToArray());
                cms.CheckSignature(verifySignatureOnly: true);
                if (cms.ContentInfo.ContentType.Value != SpcIndirectDataOid)
                {
                    return InvalidSignature;
                }

                // SpcIndirectDataContent ::= SEQUENCE { data, messageDigest DigestInfo }
                var reader = new AsnReader(cms.ContentInfo.Content, AsnEncodingRules.BER).ReadSequence();
                reader.ReadEncodedValue();
                var digestInfo = reader.ReadSequence();
                var algorithm = digestInfo.ReadSequence().ReadObjectIdentifier();
                var signedDigest = digestInfo.ReadOctetString();

                using var hash = IncrementalHash.CreateHash(algorithm switch
                {
                    "2.16.840.1.101.3.4.2.1" => HashAlgorithmName.SHA256,
                    "2.16.840.1.101.3.4.2.2" => HashAlgorithmName.SHA384,
                    "2.16.840.1.101.3.4.2.3" => HashAlgorithmName.SHA512,
                    "1.3.14.3.2.26" => HashAlgorithmName.SHA1,
                    _ => throw new CryptographicException($"Unsupported digest {algorithm}"),
                });
                // The image hash leaves out the checksum, the security directory entry and the
                // certificate table itself.
                hash.AppendData(image, 0, checksumOffset);
                hash.AppendData(image, checksumOffset + 4, securityEntry - checksumOffset - 4);
                hash.AppendData(image, securityEntry + 8, certOffset - securityEntry - 8);
                hash.AppendData(image, certOffset + certSize, image.Length - certOffset - certSize);
                if (!hash.GetHashAndReset().AsSpan().SequenceEqual(signedDigest))
                {
                    return HashMismatch;
                }

                var signer = cms.SignerInfos[0].Certificate;
                using var chain = new X509Chain();
                chain.ChainPolicy.RevocationMode = checkRevocation ? X509RevocationMode.Online : X509RevocationMode.NoCheck;
                chain.ChainPolicy.ExtraStore.AddRange(cms.Certificates);
                if (signer is null || !chain.Build(signer))
                {
                    return UntrustedSigner;
                }

                var certs = chain.ChainElements.Select(e => e.Certificate).ToList();
                if (Constraints is not null && !Constraints.Verify(new ValidationInfo([new CertInfo(certs)])))
                {
                    return ConstraintsFailed;
                }

                return Success;
            }
            catch (Exception e) when (e is CryptographicException or AsnContentException or ArgumentOutOfRangeException or InvalidOperationException)
            {
                return InvalidSignature;
            }
        }
    }
}
