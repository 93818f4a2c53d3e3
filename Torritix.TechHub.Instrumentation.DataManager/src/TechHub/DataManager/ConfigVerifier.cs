/*
 * Checks a JSON config file's signature against one certificate supplied as base64 text, and
 * returns the verified payload or null when verification fails or throws. A caller must assign
 * EncodedCertData before calling VerifyConfig, because the certificate is decoded from that field
 * on every call.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;


namespace Torritix.TechHub.DataManager
{
    /// <summary>
    /// Verifies a signed config file using the assigned certificate data
    /// </summary>
    internal class ConfigVerifier : IConfigVerifier
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Only VerifyConfig reads this value, and it has no getter, so it can be replaced at any
        /// time before a call.
        /// </summary>
        private          string _encodedCertData = string.Empty;

        public ConfigVerifier(IDtpLog logger)
        {
            _log = logger;
        }

        public string EncodedCertData
        {
            set => _encodedCertData = value;
        }

        /// <summary>
        /// Verifies the json config file with valid certificates only.
        /// </summary>
        public string VerifyConfig(string configFile)
        {
            _log?.Debug("Verifying config with a valid certificate");

            try
            {
                // A malformed or unassigned certificate string throws here, and the catch below
                // turns that into a null result.
                using var cert = new X509Certificate2(Convert.FromBase64String(_encodedCertData));
                var certs = new List<X509Certificate2> { cert };

                var verifier = new JsonSigningVerifier(
                    VerifierOption.DefaultOption,
                    certs);

                using var lockedFile = new FileLock(
                    configFile,
                    PathCheckOption.NoPathCheck,
                    true);

                var result = verifier.Verify(lockedFile, out var payload, true);

                // Only a result code of 0 counts as success; any other code is logged, and
                // execution falls through to return null.
                if (result == 0) return payload;
                _log?.Error($"Json signing validation failed: Error code: {result}");
            }
            catch (Exception e)
            {
                _log?.Error("Failure during verification of config file").Debug(e);
            }

            return null;
        }
    }
}
