using System;

namespace Torritix.Obviria.FrameworkCore.IO
{
    /// <summary>
    /// Builds a proxy's address from the server and port that the user set.
    /// </summary>
    public static class ProxyUriUtility
    {
        public enum ReturnCodes
        {
            SUCCESS,
            EMPTY_SERVER,
            INVALID_PORT,
            INVALID_URI,
        }

        public delegate void ExceptionReporter(Exception exception);

        /// <summary>
        /// A server without a scheme is taken as http; a port, where given, replaces the server's.
        /// The URI is null unless SUCCESS is returned.
        /// </summary>
        public static ReturnCodes MakeProxyUri(string server, int? port, ExceptionReporter reporter, out Uri proxyUri)
        {
            proxyUri = null;
            if (string.IsNullOrWhiteSpace(server))
            {
                return ReturnCodes.EMPTY_SERVER;
            }

            if (port.HasValue && (port.Value < 1 || port.Value > 65535))
            {
                return ReturnCodes.INVALID_PORT;
            }

            try
            {
                var builder = new UriBuilder(server.Contains("://") ? server.Trim() : "http://" + server.Trim());
                if (port.HasValue)
                {
                    builder.Port = port.Value;
                }

                proxyUri = builder.Uri;
                return ReturnCodes.SUCCESS;
            }
            catch (UriFormatException ex)
            {
                reporter?.Invoke(ex);
                return ReturnCodes.INVALID_URI;
            }
        }
    }
}
