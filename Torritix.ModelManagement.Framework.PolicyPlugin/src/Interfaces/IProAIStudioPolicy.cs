using System;
using System.Collections.Generic;

namespace Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces
{
    /// <summary>
    /// API Interface
    /// </summary>
    public interface IProAIStudioPolicy
    {
        /// <summary>
        /// Raised after every policy read, including the first one, and delivered asynchronously
        /// without waiting for handlers.
        /// </summary>
        event EventHandler? PolicyChanged;

        /// <summary>
        /// Gets a value indicating whether the web server is enabled.
        /// </summary>
        bool WebServerEnabled { get; }

        /// <summary>
        /// Gets all allowed applications, including skipping validation of allowed applications via '*' all apps are allowed.
        /// </summary>
        IReadOnlyList<string> AllowedApplications { get; }

        /// <summary>
        /// Gets all allowed domains for the web server.
        /// </summary>
        IReadOnlyList<string> AllowedDomains { get; }

        /// <summary>
        /// Gets the server listener port for the web server.
        /// </summary>
        int ServerListenerPort { get; }

        /// <summary>
        /// Gets the rate limit (requests per second) for the web server.
        /// </summary>
        int WebServerRateLimit { get; }

        /// <summary>
        /// Gets the pinned application certificates (thumbprints).
        /// </summary>
        IReadOnlyList<string> PinnedApplicationCertificates { get; }

        /// <summary>
        /// Gets a list of market/Canonical names that can be used to reference this DPAISPrivateAPIs.
        /// </summary>
        IReadOnlyList<string> Tokens { get; }

        /// <summary>
        /// Gets a value indicating whether unsigned applications are allowed.
        /// </summary>
        bool AllowUnsignedApplications { get; }
    }
}
