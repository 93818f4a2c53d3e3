using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Security;
using System.Runtime.Versioning;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// This module checks for a path redirection and logs an error / throws an exception if one occurs
    /// </summary>
    public static class PathRedirectionHelper
    {
        /// <summary>
        /// This function uses the security package to check if there is a path redirection.
        /// If a redirection is detected, it throws an appropriate exception.
        /// </summary>
        /// <param name="path">path to check for redirection</param>
        public static void CheckForPathRedirection(string path)
        {
            // Success and AccessDenied both count as acceptable. Every other return code throws
            // RedirectionDetectionException.
            PathRedirectionReturn ret = PathHelper.CheckPathRedirection(path);
            switch (ret)
            {
                case PathRedirectionReturn.PathRedirectionSuccess:
                case PathRedirectionReturn.PathRedirectionAccessDenied:
                    return;
                default:
                    throw new RedirectionDetectionException(
                        $"Redirection detected along the path {path}. " +
                        $"Received the following return code: {ret}. Redirection is a potential security" +
                        " risk and must be mitigated before being able to read or write to this path."
                    );
            }
        }

    }
}
