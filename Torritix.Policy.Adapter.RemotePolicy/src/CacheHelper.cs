using System;
using System.IO;
using System.Runtime.Versioning;
using System.Security.Principal;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Security;

namespace Torritix.Policy.Adapter.RemotePolicy
{
    /// <summary>
    /// Defines the CacheHelper class.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class CacheHelper : ICacheHelper
    {
        /// <summary>
        /// Defines the _Log.
        /// </summary>
        private readonly ILog _Log;

        /// <summary>
        /// Defines the USER_MODE_POSTFIX.
        /// </summary>
        private const string USER_MODE_POSTFIX = ".UserMode";

        /// <summary>
        /// Defines the CACHE_FOLDER.
        /// </summary>
        private const string CACHE_FOLDER = "PolicyCache";

        /// <summary>
        /// Defines the _IsElevated.
        /// </summary>
        private readonly bool _IsElevated;

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheHelper"/> class.
        /// </summary>
        /// <param name="log">The log<see cref="ILog"/>.</param>
        public CacheHelper(ILog log)
        {
            // A null log is accepted; every later use of the log is null-checked.
            _Log = log;
            // If the elevation check throws, the process is treated as not elevated, which feeds
            // the running-mode decision below.
            try
            {
                _IsElevated = ProcessSecurityHelperWrapper.IsCurrentProcessRunningElevated();
            }
            catch (Exception)
            {
                _IsElevated = false;
            }
        }

        /// <summary>
        /// Get logger cache folder.
        /// </summary>
        /// <param name="agentConfig">The agentConfig<see cref="IAgentConfig"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        /// <exception cref="RedirectionDetectionException">Redirection detecction.</exception>
        public string GetCacheFolder(IAgentConfig agentConfig)
        {
            // Calculating current running mode
            RunningMode runningMode = new RunningModeResolver().Resolve(agentConfig, _IsElevated);

            // Folder when not given
            bool useDefaultLogFolder = string.IsNullOrWhiteSpace(agentConfig.LogDirectory);
            // LogDirectory wins when it is set, and is then used exactly as given, with no company
            // or product folders and no user-mode suffix.
            string whereToRoot = useDefaultLogFolder ? agentConfig.LogRootFolder : agentConfig.LogDirectory;

            string companyName = agentConfig.CompanyName;

            if (useDefaultLogFolder)
            {
                // Add the UserMode postfix
                if (runningMode == RunningMode.User)
                {
                    // The suffix keeps user-mode data out of the device-mode tree. For example,
                    // company "Acme" becomes "Acme.UserMode".
                    companyName += USER_MODE_POSTFIX;
                }

                // The product name must not be null or empty, or this throws
                // ArgumentNullException.
                whereToRoot = GenerateRootFolderName(agentConfig.ProductName, companyName, whereToRoot);
            }

            if (runningMode == RunningMode.User)
            {
#pragma warning disable CA1416
                var currentUserName = Platform.Instance.CurrentUserName; // Must run on windows
                string userNameHash = Platform.Instance.GetLocalAccountSid(currentUserName)?.Value ?? (DeterministicGuid.Create(Guid.Empty, Path.Combine(Environment.UserDomainName, Environment.UserName))).ToString();
#pragma warning restore CA1416
                whereToRoot = Path.Combine(whereToRoot, userNameHash);
            }

            string cacheFolder = Path.Combine(whereToRoot, CACHE_FOLDER);

            // Any failure is logged and rethrown; this covers a redirection found along the path
            // and a folder that cannot be created, because the securing step catches its own errors.
            try
            {
                CreateFolderWithIntegrity(cacheFolder, runningMode, _Log);
            }
            catch (Exception ex)
            {
                _Log?.Error(ex, "GetCacheFolder failed to create cache folder with integrity.");
                throw;
            }

            return cacheFolder;
        }

        /// <summary>
        /// The GenerateRootFolderName.
        /// </summary>
        /// <param name="productName">The productName<see cref="string"/>.</param>
        /// <param name="companyName">The companyName<see cref="string"/>.</param>
        /// <param name="logRootFolder">The logRootFolder<see cref="string"/>.</param>
        /// <param name="platform">The platform<see cref="IPlatform"/>.</param>
        /// <param name="useCompanyAndProductName">The useCompanyAndProductName<see cref="bool"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        /// <exception cref="ArgumentNullException">The argument is <c>null</c>.</exception>
        private string GenerateRootFolderName(string productName, string companyName = null, string logRootFolder = null, IPlatform platform = null, bool useCompanyAndProductName = true)
        {
            // An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(productName))
            {
                throw new ArgumentNullException(nameof(productName));
            }

            IPlatform platformToUse = platform ?? Platform.Instance;
            // A blank root falls back to the platform common application data folder. A null
            // company name becomes "Torritix", so the result is root\company\product.
            var logRootFolderToUse = string.IsNullOrWhiteSpace(logRootFolder) ? platformToUse.CommonAppDataFolder : logRootFolder;

            if (useCompanyAndProductName)
            {
                logRootFolderToUse = Path.Combine(logRootFolderToUse, companyName ?? "Torritix", productName);
            }

            return logRootFolderToUse;
        }

        /// <summary>
        /// Create cache folder with integriy
        /// </summary>
        /// <param name="cacheFolder">Folder path</param>
        /// <param name="runningMode">Running mode</param>
        /// <param name="log">Log object</param>
        /// <exception cref="RedirectionDetectionException">Redirection detecction.</exception>
        private void CreateFolderWithIntegrity(string cacheFolder, RunningMode runningMode, ILog log)
        {
            // Check for path redirection
            PathRedirectionReturn redirection = PathHelper.CheckPathRedirection(cacheFolder);
            // The path is checked before the existence test, so an existing folder reached through
            // a redirect is still rejected.
            if (redirection != PathRedirectionReturn.Ok)
            {
                throw new RedirectionDetectionException($"Redirection detected along the path {cacheFolder}. Received the " +
                    $"following return code: {redirection}. Redirection is a potential security risk. You will not be able to " +
                    $"log anything until the redirection is mitigated and you restart your process.");
            }

            // An existing folder is returned unchanged; its ACL is not reapplied.
            if (Filesystem.Instance.DirectoryExists(cacheFolder))
            {
                // Folder already exists.
                return;
            }

            // Build the folder
            Filesystem.Instance.DirectoryCreate(cacheFolder);

            try
            {
                // Request the ACL for the folder
                DirectoryInfo windowsDirectory = new DirectoryInfo(cacheFolder);
                // The ACL that comes back is not used; it is replaced by the one built below.
                windowsDirectory.GetAccessControl();

                // Recreates the windows folder ACL
                ICacheFolderSecurityBuilder cacheFolderSecurityManager = new CacheFolderSecurityBuilder();
                var directorySecurity = cacheFolderSecurityManager.Build(runningMode);

                // Applying ACL
                windowsDirectory.SetAccessControl(directorySecurity);
            }
            catch (Exception ex)
            {
                // ACL errors are only traced and not rethrown, so the caller still gets the
                // created path even if it was not secured.
                if (log != null)
                {
                    log.Trace(ex, "CreateFolderWithIntegrity Exception thrown when cache creating directory.");
                }
            }
        }
    }
}
