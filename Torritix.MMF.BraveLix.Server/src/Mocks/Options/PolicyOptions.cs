/*
 * Holds server policy settings whose defaults leave the web server enabled on port 8553, with a
 * rate limit of 5 and unsigned applications off.
 */
namespace Torritix.MMF.BraveLix.Server.Mocks.Options
{
    public class PolicyOptions
    {
        public Boolean AllowUnsignedApplications { get; set; }
        public Boolean WebServerEnabled { get; set; } = true; 
        public Int32 ServerListenerPort { get; set; } = 8553; 
        public int WebServerRateLimit { get; set; } = 5;
        public IReadOnlyList<String> Tokens = Array.Empty<String>();
        /// <summary>
        /// These lists default to empty arrays, never null.
        /// </summary>
        public IReadOnlyList<String> AllowedApplications { get; set; } = Array.Empty<String>();
        public IReadOnlyList<String> PinnedApplicationCertificates { get; set; } = Array.Empty<String>();
        public IReadOnlyList<String> AllowedDomains { get; set; } = Array.Empty<String>();
    }
}
