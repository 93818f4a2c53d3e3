/*
 * Carries settings deserialized by Newtonsoft.Json under the camel-case keys in the attributes.
 * Any key missing from the JSON keeps the default set here, so the web server is enabled on port
 * 8553 with a rate limit of 5, and every list is empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torritix.MMF.BraveLix.Server.Infrastructure.Options
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class PolicyOptions
    {
        [JsonProperty("allowUnsignedApplications")]
        public bool AllowUnsignedApplications { get; set; }
        [JsonProperty("enableWebServer")]
        public bool EnableWebServer { get; set; } = true;
        [JsonProperty("port")]
        public int Port { get; set; } = 8553;
        [JsonProperty("webServerRateLimit")]
        public int WebServerRateLimit { get; set; } = 5;
        /// <summary>
        /// Tokens is a public field rather than a property; Newtonsoft.Json still reads it through
        /// the attribute.
        /// </summary>
        [JsonProperty("tokens")]
        public IReadOnlyList<string> Tokens = Array.Empty<string>();

        [JsonProperty("allowedApplications")]
        public IReadOnlyList<string> AllowedApplications { get; set; } = Array.Empty<string>();

        [JsonProperty("pinnedApplicationCertificates")]
        public IReadOnlyList<string> PinnedApplicationCertificates { get; set; } = Array.Empty<string>();

        [JsonProperty("allowedDomains")]
        public IReadOnlyList<string> AllowedDomains { get; set; } = Array.Empty<string>();
    }
}
