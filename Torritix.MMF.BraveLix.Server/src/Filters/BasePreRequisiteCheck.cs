using Torritix.MMF.BraveLix.Server.Helpers.ClientInformation;
using Torritix.MMF.BraveLix.Server.Infrastructure;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System.Net;

namespace Torritix.MMF.BraveLix.Server.Filters
{
    /// <summary>
    /// Middleware that gates every request; any failed check writes a 403 with a plain-text reason
    /// and stops the pipeline without calling the next delegate.
    /// </summary>
    public class BasePreRequisiteCheck
    {
        private readonly RequestDelegate _next;
        private readonly ITcpConnectionInfoHelper _tcpConnectionInfoHelper;
        private readonly IApplicationSignatureHelper _applicationSignatureHelper;
        private readonly Microsoft.Extensions.Logging.ILogger<BasePreRequisiteCheck> _Log;
        private readonly IProAIStudioPolicyManager _policyManager;
        public BasePreRequisiteCheck(RequestDelegate next, IProAIStudioPolicyManager aiProStudioPolicyManager, ITcpConnectionInfoHelper tcpConnectionInfoHelper, IApplicationSignatureHelper applicationSignatureHelper, Microsoft.Extensions.Logging.ILogger<BasePreRequisiteCheck> logger)
        {
            _next                      = next                         ?? throw new ArgumentNullException(nameof(next));
            _policyManager             = aiProStudioPolicyManager     ?? throw new ArgumentNullException(nameof(aiProStudioPolicyManager));
            _tcpConnectionInfoHelper   = tcpConnectionInfoHelper      ?? throw new ArgumentNullException(nameof(tcpConnectionInfoHelper));
            _applicationSignatureHelper= applicationSignatureHelper   ?? throw new ArgumentNullException(nameof(applicationSignatureHelper));
            _Log                       = logger                       ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task InvokeAsync(HttpContext context)
        {
            // 1) Localhost check: only allow if remote address is the IPv4 or IPv6 loopback
            var remoteIp = context.Connection.RemoteIpAddress;
            // A missing remote address counts as non-local, so it is rejected whenever the
            // localhost-only policy is on.
            if (remoteIp == null || !IPAddress.IsLoopback(remoteIp))
            {
                if (_policyManager.IsLocalhostOnly)
                {
                    context.Response.StatusCode = StatusCodes.Status403Forbidden;
                    await context.Response.WriteAsync("Forbidden: Only local requests are allowed.");
                    return;
                }
            }

            // Check if the service is configured to allow web domains
            if (!(_policyManager.Current.AllowedDomains?.Any() ?? false))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                await context.Response.WriteAsync("Forbidden: No allowed web domains configured.");
                return;
            }

            // Check if the service is configured to allow applications
            if (!(_policyManager.Current.AllowedApplications?.Any() ?? false))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                await context.Response.WriteAsync("Forbidden: No allowed applications configured.");
                return;
            }

            // 2) Vet the application
            if (!IsApplicationAllowed(context))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                await context.Response.WriteAsync("Forbidden: Requester is not in list of valid applications.");
                return;
            }

            // 2) Origin check: only allow if the Origin header is in the list of allowed origins
            string origin = context.Request.Headers["Origin"].ToString();

            // Requests without an Origin header, such as those from local programs, skip the
            // domain check entirely.
            if (!string.IsNullOrEmpty(origin))
            {
                if (!IsOriginAllowed(origin))
                {
                    context.Response.StatusCode = StatusCodes.Status403Forbidden;
                    await context.Response.WriteAsync("Forbidden: Domain not allowed.");
                    return;
                }
            }

            // Pass the request along
            await _next(context);
        }

        /// <summary>
        /// Checks whether the requesting domain, as indicated by the request's "Origin" header, is on the allowed list.
        /// For file (server downloads) and social (website access) integrations, this will be checked via the browser origin header. It will not be capable of vetting "local" applications
        /// accessing the SDK. 
        /// </summary>
        /// <param name="origin"></param>
        /// <returns></returns>
        public bool IsOriginAllowed(string origin)
        {
            try
            {
                // A "*" entry, with surrounding whitespace ignored, admits any origin, even one
                // that is not a valid URI.
                if (_policyManager.Current.AllowedDomains.Any(s => s.Trim() == "*"))
                    return true;

                // Try to parse the string into a Uri
                if (!Uri.TryCreate(origin, UriKind.Absolute, out var originUri))
                    return false;

                // Compare against each allowed domain
                foreach (var domain in _policyManager.Current.AllowedDomains)
                {
                    var candidates = new[] { domain, $"http://{domain}", $"https://{domain}" };

                    foreach (var candidate in candidates)
                    {
                        if (Uri.TryCreate(candidate, UriKind.Absolute, out var allowedUri) &&
                            allowedUri.Host.Equals(originUri.Host, StringComparison.OrdinalIgnoreCase) )
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                _Log.LogError(ex, "Error while checking for origin of request.");
                // Any exception denies the origin instead of letting the request through.
                return false;
            }
        }

        /// <summary>
        /// Vets the application that made this request to the service based on:
        /// 1) If the application is signed by an allowed publisher 
        /// 2) If the application is in the list of allowed applications
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public bool IsApplicationAllowed(HttpContext context)
        {
            // if all applications are allowed, then return true
            if (_policyManager.Current.AllowedApplications.Any(s => s.Trim() == "*"))
                return true;

            // Everything below fails closed: an exception, a missing connection record or a failed
            // signature all yield false.
            try
            {
                // Obtain the pid/process/owning application via the port number and the IPv4 global socket info table
                TcpConnectionInfo? tcpConnectionInfo = _tcpConnectionInfoHelper.GetRequestConnectionInfo(context);

                if (tcpConnectionInfo is null)
                {
                    _Log.LogError("Unable to obtain process info from http request context");
                    return false;
                }

                // Is this program in the list of allowed applications?
                if (!_policyManager.Current.AllowedApplications.Contains(tcpConnectionInfo.OwningProcessName, StringComparer.OrdinalIgnoreCase))
                {
                    _Log.LogError($"Executable {tcpConnectionInfo.OwningProcessName} is not in the list of allowed applications.");
                    return false;
                }

                // If unsigned applications aren't allowed, verify signature
                if (!_policyManager.Current.AllowUnsignedApplications)
                {
                    // Signature checks run only on Windows; on other platforms a listed process
                    // passes even when unsigned applications are disallowed.
                    if(System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                    {
                        if (!_applicationSignatureHelper.IsApplicationSignatureValid(tcpConnectionInfo.OwningProcessPath))
                        {
                            return false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                _Log.LogError(ex, "Error while vetting requester application");
                return false;
            }

            return true;
        }
    }
}
