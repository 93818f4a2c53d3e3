/*
 * Builds, signs and checks a JWT used for device registration, with the RSA key taken from an
 * X.509 certificate. Callers set the identity fields, Signer and SignatureAlgorithm (optionally
 * also AuthenticationSource and SignerChain), then call Create. Create computes the time claims,
 * merges the extra claims and passes them to Encode, which stores header.payload.signature in
 * _token. Validate, GetAuthHeader and IsValid read the state that Create leaves, so their results
 * reflect a token only after Create has run. Enhanced mode adds issuer, service tag, validation
 * count and version claims plus a kid header, and lets Validate accept PS384.
 */
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Reflection;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Token
{
    public class RegistrationToken : IRegistrationToken
    {
        public string TenantId { get; set; }
        public string AgentId { get; set; }
        public string ServiceTag { get; set; }
        public int DeviceValidations { get; set; }
        public TimeSpan LifeTime { get; set; }

        /// <summary>
        /// This property is getter-only and is set only by the parameterized constructor. After the
        /// parameterless constructor it stays null, which Create treats as no extra claims.
        /// </summary>
        public IDictionary<string, string> ExtraObjects { get; }
        public X509Certificate2 Signer { get; set; }
        /// <summary>
        /// These strings are copied between quotes into the x5c array verbatim, without escaping,
        /// so they must already be base64 certificate text.
        /// </summary>
        public IEnumerable<string> SignerChain { get; set; }

        private string _signatureAlgorithm;
        public string SignatureAlgorithm
        {
            get
            {
                return _signatureAlgorithm;
            }
            set
            {
                // null is accepted and clears the algorithm. Any other value must exactly match
                // one of the listed names, compared case-sensitively.
                if (value == null || supportedJwtSignatureAlgorithms.Contains(value))
                {
                    _signatureAlgorithm = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "Signature type is not a supported type");
                }
            }
        }

        public string AuthenticationSource
        {
            get
            {
                return _authenticationSource;
            }
            set
            {
                if (value == null || supportedJwtAuthenticationSources.Contains(value))
                {
                    _authenticationSource = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(value), $"Authentication source of {value} is not a supported type");
                }
            }
        }

        /// <summary>
        /// Leaves LifeTime at zero, so exp equals iat unless LifeTime is set. SignatureAlgorithm
        /// and ExtraObjects stay null.
        /// </summary>
        public RegistrationToken()
        {
        }

        /// <summary>
        /// Null, empty or whitespace-only tenant, agent or service tag throws
        /// ArgumentNullException, and deviceValidations is not checked. A null lifeTime takes the
        /// default from DeviceRegistrationBase.
        /// </summary>
        public RegistrationToken(string tenantId, string agentId, string serviceTag, int deviceValidations, TimeSpan? lifeTime = default, IDictionary<string, string> objects = null)
        {
            if(string.IsNullOrWhiteSpace(tenantId))
            {
                throw new ArgumentNullException(nameof(tenantId));
            }

            if (string.IsNullOrWhiteSpace(agentId))
            {
                throw new ArgumentNullException(nameof(agentId));
            }

            if (string.IsNullOrWhiteSpace(serviceTag))
            {
                throw new ArgumentNullException(nameof(serviceTag));
            }

            TenantId = tenantId;
            AgentId = agentId;
            ServiceTag = serviceTag;
            DeviceValidations = deviceValidations;
            LifeTime = lifeTime ?? DeviceRegistrationBase.DefaultTokenLifetime;
            // The caller's dictionary is kept by reference, so later changes to it show up in the
            // next Create.
            ExtraObjects = objects ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Hash and padding are derived from these names: a "384" suffix selects SHA-384, and the
        /// RS or PS prefix selects PKCS#1 or PSS.
        /// </summary>
        private static readonly List<string> supportedJwtSignatureAlgorithms = new List<string>
        {
            "RS256", "PS256", "PS384"
        };

        private static readonly List<string> supportedJwtAuthenticationSources = new List<string>
        {
            // Authentication source options
            // https://datatracker.ietf.org/doc/html/rfc7515#section-4.1.9
            // Supported options
            // 1. 'x5t#S256': SHA256 hash Thumbprint of X509 certificate
            // 2. 'x5c': Array of base64 encoded X509 certificate and any intermediate chain certificates (LeaderCert, IntermediateCert) to root cert (Optional for registration)
            // 3. 'x5t#S384': SHA384 hash Thumbprint of X509 certificate
            "x5t#S256", "x5t#S384", "x5c"
        };

        public const string Issuer = "Torritix, Inc.";
        public const string ExpirationClaim = "exp";
        public const string NotBeforeClaim = "nbf";
        public const string IssuedAtClaim = "iat";
        public const string TenantIdClaim = "tid";
        public const string AgentIdClaim = "duid";
        public const string IssuerClaim = "iss";
        public const string ServiceTagClaim = "st";
        public const string DeviceValidationsClaim = "dv";
        public const string KeyIdClaim = "kid";
        public const string DeviceManagerVersionClaim = "dmv";
        public const string TimeOffsetClaim = "toff";

        private string _token;
        /// <summary>
        /// Defaults to the SHA-256 certificate thumbprint header.
        /// </summary>
        private string _authenticationSource = "x5t#S256";

        #region IRegistrationToken
        public void Create(bool useEnhanced, TimeSpan timeOffset)
        {
            using RSACng signer = new RSACng();

            // The private key is exported with its private parameters into a fresh RSACng. A
            // certificate without an RSA private key throws here.
            signer.ImportParameters(Signer.GetRSAPrivateKey()?.ExportParameters(true) ?? throw new InvalidOperationException("Signer is not set"));


            // The creation time is kept for IsValid and shifted by timeOffset. For example, an
            // offset of 00:05:00 moves iat, nbf and exp five minutes past the local clock.
            _createdTime = DateTimeOffset.UtcNow;

            if (timeOffset != TimeSpan.Zero)
            {
                _createdTime = _createdTime.Add(timeOffset);
            }

            // Keys compare ignoring case, so an extra claim such as "EXP" collides with exp. Times
            // are Unix seconds: a creation time of 1,000,000 with a one-hour LifeTime gives exp
            // 1,003,600. toff holds the offset in constant format, such as "-00:05:00".
            var payload = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                {ExpirationClaim, (_createdTime + LifeTime).ToUnixTimeSeconds()},
                {NotBeforeClaim, _createdTime.ToUnixTimeSeconds()},
                {IssuedAtClaim, _createdTime.ToUnixTimeSeconds()},
                {TimeOffsetClaim, timeOffset.ToString("c", System.Globalization.CultureInfo.InvariantCulture)},
                {TenantIdClaim, TenantId},
                {AgentIdClaim, AgentId}
            };

            // Enhanced tokens add these claims and put kid in the header. The version is the file
            // version of the assembly defining IEnhancedDeviceManagerCustom, or empty when the file
            // has none.
            if (useEnhanced)
            {
                payload.Add(IssuerClaim, Issuer);
                payload.Add(ServiceTagClaim, ServiceTag);
                payload.Add(DeviceValidationsClaim, DeviceValidations);
                var version = FileVersionInfo.GetVersionInfo(Assembly.GetAssembly(typeof(IEnhancedDeviceManagerCustom)).Location);
                string deviceManagerVersion = version.FileVersion == null ? string.Empty : version.FileVersion;
                payload.Add(DeviceManagerVersionClaim, deviceManagerVersion);
            }

            // Extra claims are added after the standard ones. A key that duplicates an earlier
            // one, ignoring case, becomes RegistrationTokenException instead of ArgumentException.
            foreach (var extra in ExtraObjects ?? Enumerable.Empty<KeyValuePair<string, string>>())
            {
                try
                {
                    payload.Add(extra.Key, extra.Value);
                }
                catch (ArgumentException)
                {
                    throw new RegistrationTokenException($"JWT token custom claims: {extra.Key} already exists");
                }
            }

            Encode(signer, payload, useEnhanced);
        }

        private void Encode(RSACng signer, Dictionary<string, object> payload, bool useEnhanced)
        {
            var x5t = string.Empty;

            // For the thumbprint modes, x5t becomes a quoted base64url hash of the certificate's
            // DER bytes. For x5c it becomes an unquoted JSON array, so x5t is ready-to-insert JSON
            // either way.
            if (AuthenticationSource.Equals("x5t#S384", StringComparison.InvariantCulture))
            {
                using SHA384 certHash = SHA384.Create();
                byte[] certHashBytes = Signer?.RawData == null ? throw new InvalidOperationException("Signer is not set") : certHash.ComputeHash(Signer.RawData);
                x5t = "\"" + Base64UrlEncoder.Encode(certHashBytes) + "\"";
            }
            else if (AuthenticationSource.Equals("x5t#S256", StringComparison.InvariantCulture))
            {
                using SHA256 certHash = SHA256.Create();
                byte[] certHashBytes = Signer?.RawData == null ? throw new InvalidOperationException("Signer is not set") : certHash.ComputeHash(Signer.RawData);
                x5t = "\"" + Base64UrlEncoder.Encode(certHashBytes) + "\"";
            }
            else if (AuthenticationSource.Equals("x5c", StringComparison.InvariantCulture))
            {
                x5t = Buildx5cData();
            }
            else
            {
                throw new NotImplementedException($"Authentication source of {AuthenticationSource} is not supported");
            }

            // Stays true until the first member is written, so commas go only between members. The
            // header below is built by hand; in enhanced mode its kid is Signer.Thumbprint, the
            // certificate's hex thumbprint.
            bool jsonStarted = true;

            //Create header
            string header = useEnhanced ? $"{{\"typ\":\"JWT\",\"alg\": \"{SignatureAlgorithm}\", \"{AuthenticationSource}\": {x5t}, \"kid\":\"{Signer.Thumbprint}\"}}" : $"{{\"typ\":\"JWT\",\"alg\": \"{SignatureAlgorithm}\", \"{AuthenticationSource}\": {x5t}}}";

            //Create payload
            var payloadBuilder = new StringBuilder();
            payloadBuilder.Append('{');

            foreach (var (key, value) in payload)
            {
                if (!jsonStarted) { payloadBuilder.Append(','); }

                jsonStarted = false;

                // int and long values, such as exp and dv, are written bare. Everything else is
                // quoted and escaped, including null values, which Convert.ToString turns into
                // empty strings.
                if (value.IsNumber())
                {
                    payloadBuilder.Append(System.Globalization.CultureInfo.CurrentCulture, $"\"{EscapeJson(key)}\": {value}");
                }
                else
                {
                    payloadBuilder.Append(System.Globalization.CultureInfo.CurrentCulture, $"\"{EscapeJson(key)}\": \"{EscapeJson(Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture))}\"");
                }
            }

            payloadBuilder.Append('}');

            var payloadBytes = Encoding.UTF8.GetBytes(payloadBuilder.ToString());
            // The limit covers the whole payload JSON, standard claims included, measured in UTF-8
            // bytes.
            if(payloadBytes.Length > MaxCustomClaimBytesLength)
            {
                throw new RegistrationTokenException($"JWT token custom claims bytes length: {payloadBytes.Length} exceeded maximum allowed length of {MaxCustomClaimBytesLength}");
            }

            // The signing input is the base64url header and payload joined by a dot, without
            // padding characters.
            _token = $"{Base64UrlEncoder.Encode(Encoding.UTF8.GetBytes(header))}.{Base64UrlEncoder.Encode(Encoding.UTF8.GetBytes(payloadBuilder.ToString()))}";

            // The hash follows the algorithm name (SHA384 for PS384, else SHA256), as the header's
            // alg states. The padding follows the RS or PS prefix.
            var signature = signer
                .SignData(Encoding.UTF8.GetBytes(_token),
                    SignatureAlgorithm.EndsWith("384", StringComparison.InvariantCulture) ? HashAlgorithmName.SHA384 : HashAlgorithmName.SHA256,
                    SignatureAlgorithm.SignaturePadding());

            // The signature becomes the third segment, which Validate splits off and checks
            // against the first two.
            _token = $"{_token}.{Base64UrlEncoder.Encode(signature)}";
        }

        private const int MaxCustomClaimBytesLength = 1000;

        private static string EscapeJson(string s)
        {
            var sb = new StringBuilder(s.Length);
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    default:
                        if (c < ' ') { sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture)); }
                        else { sb.Append(c); }
                        break;
                }
            }
            return sb.ToString();
        }

        private string Buildx5cData()
        {
            var keyBuilder = new StringBuilder();
            // The leaf certificate uses standard base64 here, unlike the base64url thumbprint
            // modes, and always comes first in the array.
            var message = Signer?.RawData == null ? throw new InvalidOperationException("Signer is not set") : Convert.ToBase64String(Signer.RawData);
            keyBuilder.AppendFormat(CultureInfo.CurrentCulture, "[\"" + message + "\"");

            foreach (var cert in SignerChain ?? Array.Empty<string>())
            {
                keyBuilder.AppendFormat(CultureInfo.CurrentCulture, ",\"" + cert + "\"");
            }
            keyBuilder.Append(']');
            return keyBuilder.ToString();
        }

        /// <summary>
        /// The key comes from Signer's public key. The signature is checked over the first two
        /// segments, with the hash and padding derived from SignatureAlgorithm. Time claims are not
        /// checked here; IsValid handles time.
        /// </summary>
        public bool Validate(X509Certificate2 signerPublic, bool useEnhanced)
        {
            using RSACng verifier = new RSACng();

            verifier.ImportParameters(Signer?.GetRSAPublicKey()?.ExportParameters(false) ?? throw new InvalidOperationException("Signer is not set"));

            var s = _token.Split('.');

            if (s.Length != 3) throw new InvalidOperationException("Token is not formed correctly");

            bool signerSupported = false;

            // PS384 passes only in enhanced mode, while RS256 and PS256 pass in both modes. Any
            // other algorithm throws instead of returning false.
            if (useEnhanced && SignatureAlgorithm.Equals("PS384", StringComparison.InvariantCulture))
            {
                signerSupported = true;
            }
            else if (SignatureAlgorithm.Equals("RS256", StringComparison.InvariantCulture) || SignatureAlgorithm.Equals("PS256", StringComparison.InvariantCulture))
            {
                signerSupported = true;
            }

            if (signerSupported)
            {
                return verifier
                    .VerifyData(Encoding.UTF8.GetBytes(s[0] + "." + s[1]),
                        Base64UrlEncoder.DecodeBytes(s[2]),
                        SignatureAlgorithm.EndsWith("384", StringComparison.InvariantCulture) ? HashAlgorithmName.SHA384 : HashAlgorithmName.SHA256,
                        SignatureAlgorithm.SignaturePadding());
            }
            else
            {
                throw new InvalidOperationException($"{SignatureAlgorithm} is not a supported signing algorithm");
            }
        }

        /// <summary>
        /// Before Create has run, _token is null and this returns just "Bearer ".
        /// </summary>
        public string GetAuthHeader()
        {
            return "Bearer " + _token;
        }

        /// <summary>
        /// MinValue marks a token not yet created, which keeps IsValid false until Create runs.
        /// </summary>
        private DateTimeOffset _createdTime = DateTimeOffset.MinValue;
        /// <summary>
        /// range demands remaining lifetime beyond now. Take a one-hour LifeTime created 10 minutes
        /// ago with range 55 minutes: created+60 is not later than created+10+55, so the result is
        /// false.
        /// </summary>
        public bool IsValid(TimeSpan? range = default)
        {
            return _createdTime + LifeTime > DateTimeOffset.UtcNow + (range ?? TimeSpan.Zero);
        }
        #endregion
    }
}
