/*
 * Checks a JSON config file's signature against a certificate embedded in the class, not one
 * supplied by the caller, and returns the verified payload or null. It implements the same
 * interface as ConfigVerifier and follows the same steps: decode the certificate, build a
 * JsonSigningVerifier with it as the only certificate, open the file through FileLock, and verify.
 * Assigning EncodedCertData always throws, so code that sets a certificate on an IConfigVerifier
 * fails with this implementation.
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
    /// Verifies a signed config file using different certificates
    /// </summary>
    internal class TestConfigVerifier : IConfigVerifier
    {
        /// <summary>
        /// This fixed base64 certificate text is decoded again on every VerifyConfig call and
        /// cannot be changed at runtime, because the setter refuses every value.
        /// </summary>
        private readonly string _encodedCertData = "MIIFxjCCA66gAwIBAgITQgAAAm11LVtFWhnLCAAAAAACbTANBgkqhkiG9w0BAQsFADCBgDELMAkGA1UEBhMCVVMxCzAJBgNVBAgTAlRYMQ8wDQYDVQQHEwZBdXN0aW4xDTALBgNVBAoTBERlbGwxGTAXBgNVBAsTEERlbGwgRW5naW5lZXJpbmcxKTAnBgNVBAMTIERlbGwgV2ViIFNlcnZpY2VzIFRlc3QgSW50ZXJtIENBMB4XDTIxMTEwMTE0NTc0N1oXDTIyMTEwMTE0NTc0N1owezELMAkGA1UEBhMCVVMxCzAJBgNVBAgTAlRYMQ8wDQYDVQQHEwZBdXN0aW4xDTALBgNVBAoTBERlbGwxGTAXBgNVBAsTEERlbGwgRW5naW5lZXJpbmcxJDAiBgNVBAMTG0RUUCBCbG9ja2xpc3QgU2lnbmVyIChUZXN0KTCCAaIwDQYJKoZIhvcNAQEBBQADggGPADCCAYoCggGBAMD+/5X8r6qDNtgRM6AxEUG/WwN6rlGggQ1S3Pn0uClVLcBjomfEiMhBKJywBDREFLzCt1wQrd/emEWa9S/gsA4gKxlFg8w4fCOZs0jOEG1oJ/Au89S3iAONC2HVhsxFG9Kx4qJar4i/yEeXkr5JDgSSqO+KIpByx2vkxxdyRN/aMYaGoFvuHP63+Mz7rQrWQwQy75bSR9OW8XuNsbRNGOqcYDIdJnTBqqjVez+aIZuISBt2dDzlUacWpZQdUAd7xkd97VXvLkA/iQB2Cv9O3UIxl+WBM4t3Ornd2d5mF3qbwhEWigt2voj4Ufz3jhJzRILtURvKno6OWikxRcCTEL6JgpHMpsesy0Jl178Ub2ToxZeBasA1FO4IPsb8C33jDyPqBDo9k3PRIxIoKTCR12oH5p6n9y8Ix7I72tvcGN4viDmjFp3tIb72KKIN12mZIyNMTc9h344rTdB4eD7jmixBrDWGdq5wIuNxk3Zdl1Cift7T5Ov5KyXXMXckMqIx5QIDAQABo4G8MIG5MA4GA1UdDwEB/wQEAwIHgDAPBgNVHSUECDAGBgRVHSUAMB0GA1UdDgQWBBTdeSGYr2QdygNf6SxcCW+XKAcZDjAfBgNVHSMEGDAWgBT+iQiyD5XHD7S1s5iUdJbp+LPrnDA9BgkrBgEEAYI3FQcEMDAuBiYrBgEEAYI3FQiDjTeDqIQVh/GZBYXlvgWF4o1FgTqHhKNYhf/GEAIBZAIBCzAXBgkrBgEEAYI3FQoECjAIMAYGBFUdJQAwDQYJKoZIhvcNAQELBQADggIBACd9X25wFRs22yNJqWDzi+oPzQxGTz3/f9aEr4RkN4BZlOBPNIigvChN94puPzE4ek+Xk8lGPoTr8Dotx4tAsayzNeaWrQIwduUs0y4Laaoc1q1+jz5/x6+WjV3vb1C6n+vAqL3/Z1joSKYtLwUMbXqDh+4FaYEIvwY7TrYwcRmeMAcSAZ5+CQUWh0cezrYTXu2S0EeLXfvlulJXXwdFcvZBv4vIak6niXWxXqf+XfpVcAeiEYP/DjHIgg8oNNjuepMYcQEvTbIMtpE/FC8J7h3CHEjpeNOjpP13DXbqt0z6PVIbRe5atcXq7WSm6ypMLJvOGE7bnfMDu99vXNU9Xo3R1jJh5yVlgITrO7R30eR4ZpEsfh/7AZFhi5BPbKvTBf8tIkiBKRNu9fZaOytKQ9rgXNaMgFHhFxH9szWKgJxPmOPsK7tcrn7bP18yg+cIBnTEJ0q3R/+wZy4hrnvFL5oMVtM7ovpBja3ydWZFEqqrySYA/v+xw0FO0lXtuRWRD/W0BhrYlLhZuQzMKtVFmKoJxYnlqpm8TpCOdQuBSsNHwOMAiTV6RHDSj3YdJYjATvSaob+YP3iWBIkG90sClFYeqR/QHh2Yc1gvFaoYjEiEvASx2Rqrq7zO5F5bKCm7lBjbZv3u2eODl9YPRIb3Rd+9WS4mTSsjhGr7+KbtLfuy";
        private readonly IDtpLog _log;


        public TestConfigVerifier(IDtpLog logger)
        {
            _log = logger;
        }


        public string EncodedCertData
        {
            // Throws for any value, null included, instead of storing it.
            set => throw new ArgumentException("Using predefined test certificate");
        }


        public string VerifyConfig(string configFile)
        {
            _log?.Debug("Verifying config with a test certificate");

            try
            {
                // The certificate is disposed when the method returns, so the list and the
                // verifier must not be used beyond this call.
                using var cert = new X509Certificate2(Convert.FromBase64String(_encodedCertData));
                var certs = new List<X509Certificate2> { cert };

                var verifier = new JsonSigningVerifier(
                    VerifierOption.DefaultOption,
                    certs);

                // The FileLock is also disposed when the method returns, after Verify has read
                // from it.
                using var lockedFile = new FileLock(
                    configFile,
                    PathCheckOption.NoPathCheck,
                    true);

                var result = verifier.Verify(lockedFile, out var payload, true);

                // Only 0 means success, and the payload from Verify is returned as it is; any
                // other code is logged, and execution falls through to return null.
                if (result == 0) { return payload; }
                _log?.Error($"Json signing validation failed: Error code: {result}");
            }
            catch (Exception e)
            {
                // Any exception from decoding, certificate loading, opening the file or verifying
                // is swallowed; a message is logged as an error, and the exception goes to the
                // chained Debug call.
                _log?.Error("Failure during verification of config file").Debug(e);
            }

            // Null covers both a rejected signature and a thrown exception, so callers cannot tell
            // the two apart from the return value.
            return null;
        }
    }
}
