using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks
{
    /// <summary>
    /// Mock implementation of the ProAIStudio policy
    /// </summary>
    public class AIProStudioPolicy : IProAIStudioPolicy
    {
        /// <summary>
        /// Backing field for PolicyChanged. Nothing in this class ever raises it, so subscribers
        /// are stored and removed but never called.
        /// </summary>
        private EventHandler _policyChanged;
        private bool _webServerEnabled;
        private List<string> _allowedApplications;
        private List<string> _allowedDomains;
        private int _serverListenerPort;
        private int _webServerRateLimit;
        private List<string> _pinnedApplicationCertificates;
        private List<string> _tokens;
        private bool _allowUnsignedApplications;


        /// <summary>
        /// Default constructor for the policy mock
        /// </summary>
        public AIProStudioPolicy()
        {
            _webServerEnabled = true;
            // A single "*" entry is the default application list. How the wildcard is matched is
            // left to the consumer of AllowedApplications.
            _allowedApplications = new List<string> { "*" };
            _allowedDomains = new List<string> { "domain1.com", "domain2.com" };
            // Port 8080 and a rate limit of 5 are fixed defaults. Tests that need other values
            // should use the PolicyOptions constructor instead.
            _serverListenerPort = 8080;
            _webServerRateLimit = 5;
            _pinnedApplicationCertificates = new List<string> { "cert1", "cert2" };
            _tokens = new List<string> { "token1", "token2" };
            _allowUnsignedApplications = true;
            // Both constructors start with no subscribers. A new instance never carries handlers
            // over from another one.
            _policyChanged = null;
        }
        
        /// <summary>
        /// Constructor for the policy mock that initializes from PolicyOptions
        /// </summary>
        public AIProStudioPolicy(global::Torritix.MMF.BraveLix.Server.Mocks.Options.PolicyOptions serverPolicyOptions)
        {
            _webServerEnabled = serverPolicyOptions.WebServerEnabled;
            // ToList copies each options collection into a new list. Later changes to the options
            // object do not reach this policy, and the reverse holds too. A null collection in the
            // options makes ToList throw ArgumentNullException.
            _allowedApplications = serverPolicyOptions.AllowedApplications.ToList();
            _allowedDomains = serverPolicyOptions.AllowedDomains.ToList();
            _serverListenerPort = serverPolicyOptions.ServerListenerPort;
            _webServerRateLimit = serverPolicyOptions.WebServerRateLimit;
            _pinnedApplicationCertificates = serverPolicyOptions.PinnedApplicationCertificates.ToList();
            _tokens = serverPolicyOptions.Tokens.ToList();
            _allowUnsignedApplications = serverPolicyOptions.AllowUnsignedApplications;
            _policyChanged = null;
        }

        /// <summary>
        /// Indicates whether the local REST API should be enabled.
        /// </summary>
        public bool WebServerEnabled => _webServerEnabled;

        /// <summary>
        /// List of applications that are allowed to connect to the server. If empty or null this list is not used.
        /// The certificate of the connected application is used to validate the subject Common Name.
        /// </summary>
        public IReadOnlyList<string> AllowedApplications => _allowedApplications;

        /// <summary>
        /// List of domains that are allowed to connect to the server. If empty or null this list is not used.
        /// The certificate of the connected application is used to validate the subject Common Name.
        /// </summary>
        public IReadOnlyList<string> AllowedDomains => _allowedDomains;

        /// <summary>
        /// The port to listen on for incoming web traffic.
        /// </summary>
        public int ServerListenerPort => _serverListenerPort;

        /// <summary>
        /// Rate limiting value for incoming rest server calls. This value represents the number of calls that are allowed in a given time frame in seconds.
        /// </summary>
        public int WebServerRateLimit => _webServerRateLimit;

        /// <summary>
        /// Whether to enforce certificate pinning for applications connecting over the local REST API. If empty or null this list is not used.
        /// If an application is denied access an App Exception will be triggered on the ProAIStudio portal, and can be fixed to trust the application via ProAIStudio.
        /// </summary>
        public IReadOnlyList<string> PinnedApplicationCertificates => _pinnedApplicationCertificates;

        /// <summary>
        /// List of secrets that's assigned to applications (i.e Anything LLM, Adobe, etc.) in the form of
        /// "Name of the App" + ":" + "Secret Token", E.g. Anything LLM:secret, meaning App name "Anything LLM" has a secret token of "secret" 
        /// </summary>
        public IReadOnlyList<string> Tokens => _tokens;

        /// <summary>
        /// During verification, when application signing fails, the ProAIStudio portal will show an App Exception (e.g. unsigned, expired certificate, etc.). Setting this value to true allows a user to bypass an App Exception in the portal.
        /// </summary>
        public bool AllowUnsignedApplications => _allowUnsignedApplications;

        /// <summary>
        /// Browser extensions are allowed to connect to the server. If empty or null, this list is not used.
        /// </summary>
        public IEnumerable<string> AllowedBrowsers
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Explicit add and remove accessors keep the delegate in _policyChanged. Removing a
        /// handler that was never added leaves the list unchanged.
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
}
