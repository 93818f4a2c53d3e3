/*
 * Provider settings built from an OnboardingConfig: key and endpoint are fixed at construction,
 * while secret, version, timeout and proxy remain settable afterwards.
 */
using System.Net;

namespace Torritix.Obviria.UpdateTelemetry.Platinum
{
    public class PlatinumConfiguration
    {
        /// <summary>
        /// The config argument must not be null; its file-size, file-count and folder values are
        /// not carried over.
        /// </summary>
        public PlatinumConfiguration(OnboardingConfig config)
        {
            // onboarding
            this.ApiKey = config.ApiKey;
            this.SecretKey = config.Secret;
            this.WebSvcEndPoint = config.SecurityApiUrl;
        }

        public string ApiKey { get; }

        public string SecretKey { get; set; }

        public string WebSvcEndPoint { get; }

        public string ApplicationVersion { get; set; }

        public int Timeout { get; set; }

        public IWebProxy UserProxy { get; set; }
    }
}
