using Torritix.MMF.BraveLix.Server.Infrastructure.Options;
using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Torritix.MMF.BraveLix.Server.Infrastructure;

[ExcludeFromCodeCoverage]
public class AIProStudioPolicy : IProAIStudioPolicy
{
    /// <summary>
    /// Backing delegate for the explicit PolicyChanged accessors below.
    /// </summary>
    private EventHandler _policyChanged;

    private bool _webServerEnabled;

    /// <summary>
    /// Gets a value indicating whether Web Server is enabled.
    /// </summary>
    public bool WebServerEnabled => _webServerEnabled;


    /// <summary>
    /// The list properties expose these as IReadOnlyList, and nothing in this class changes them
    /// after construction.
    /// </summary>
    private List<string> _allowedApplications;
    /// <summary>
    /// Gets the list of applications authorized to use AI PRO Studio.
    /// </summary>
    public IReadOnlyList<string> AllowedApplications => _allowedApplications;

    private List<string> _allowedDomains;
    /// <summary>
    /// Gets the list of allowed domains.
    /// </summary>
    public IReadOnlyList<string> AllowedDomains => _allowedDomains;

    /// <summary>
    /// Always empty, whichever constructor built the policy; it is not taken from PolicyOptions.
    /// </summary>
    public IEnumerable<string> AllowedBrowsers => Enumerable.Empty<string>();

    private int _serverListenerPort;
    /// <summary>
    /// Gets the port number for the server listener.
    /// </summary>
    public int ServerListenerPort => _serverListenerPort;

    private int _webServerRateLimit;
    /// <summary>
    /// Gets the rate limit for the web server.
    /// </summary>
    public int WebServerRateLimit => _webServerRateLimit;

    private List<string> _pinnedApplicationCertificates;
    /// <summary>
    /// Gets the list of pinned application certificates. AIProStudio will check that the application user its certificate allow by this server is one of these certificates
    /// </summary>
    public IReadOnlyList<string> PinnedApplicationCertificates => _pinnedApplicationCertificates;

    private List<string> _tokens;
    /// <summary>
    /// Gets the list of tokens. AIPro will decline any http requests that does not have a valid token in header
    /// </summary>
    public IReadOnlyList<string> Tokens => _tokens;

    private bool _allowUnsignedApplications;
    /// <summary>
    /// Gets a value indicating whether the server will allow unsigned applications to call AI Pro Local Server.
    /// </summary>
    public bool AllowUnsignedApplications => _allowUnsignedApplications;

    /// <summary>
    /// Initializes a new instance of the <see cref="AIProStudioPolicy"/> class with default values.
    /// </summary>
    public AIProStudioPolicy()
    {
        // Parameterless defaults are fixed literals: port 8080, rate limit 5, unsigned
        // applications allowed and a single "*" application entry.
        _webServerEnabled = true;
        _allowedApplications = new List<string>() { "*" };
        _allowedDomains = new List<string>() { "domain1.com", "domain2.com" };
        _serverListenerPort = 8080;
        _webServerRateLimit = 5;
        _pinnedApplicationCertificates = new List<string>() { "cert1", "cert2" };
        _tokens = new List<string>() { "token1", "token2" };
        _allowUnsignedApplications = true;

        _policyChanged = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AIProStudioPolicy"/> class with the specified server policy options.
    /// </summary>
    /// <param name="serverPolicyOptions">The server policy options to configure the AIProStudioPolicy.</param>
    public AIProStudioPolicy(PolicyOptions serverPolicyOptions)
    {
        // No null check on serverPolicyOptions, so a null argument throws NullReferenceException
        // on this first read.
        _webServerEnabled = serverPolicyOptions.EnableWebServer;
        // ToList copies each sequence, so later changes to the options collections do not reach
        // this policy; a null collection throws ArgumentNullException.
        _allowedApplications = serverPolicyOptions.AllowedApplications.ToList();
        _allowedDomains = serverPolicyOptions.AllowedDomains.ToList();
        // Port and rate limit are copied as given, with no range check here.
        _serverListenerPort = serverPolicyOptions.Port;
        _webServerRateLimit = serverPolicyOptions.WebServerRateLimit;
        _pinnedApplicationCertificates = serverPolicyOptions.PinnedApplicationCertificates.ToList();
        _tokens = serverPolicyOptions.Tokens.ToList();
        _allowUnsignedApplications = serverPolicyOptions.AllowUnsignedApplications;

        _policyChanged = null;
    }

    /// <summary>
    /// Event that is raised when the policy changes.
    /// </summary>
    public event EventHandler PolicyChanged
    {
        add
        {
            _policyChanged += value;
        }
        remove
        {
            _policyChanged -= value;
        }
    }
}
