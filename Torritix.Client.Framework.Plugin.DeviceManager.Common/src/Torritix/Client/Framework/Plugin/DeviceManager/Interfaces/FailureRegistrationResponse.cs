using System.Net;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A registration step that failed: the error category, a message, a sub-error that tells the
    /// failing check or TPM step apart, the HTTP status when a server call failed, and whether the
    /// caller may retry.
    /// </summary>
    public class FailureRegistrationResponse : IRegistrationResponse
    {
        public FailureRegistrationResponse(string server, DeviceManagerError error, string message, long subError)
            : this(server, error, message, subError, default, false)
        {
        }

        public FailureRegistrationResponse(string server, DeviceManagerError error, string message, bool retry)
            : this(server, error, message, 0, default, retry)
        {
        }

        public FailureRegistrationResponse(string server, DeviceManagerError error, string message, long subError, bool retry)
            : this(server, error, message, subError, default, retry)
        {
        }

        public FailureRegistrationResponse(string server, DeviceManagerError error, string message, long subError, HttpStatusCode statusCode, bool retry)
        {
            Server = server;
            Error = error;
            Message = message;
            SubError = subError;
            StatusCode = statusCode;
            Retry = retry;
        }

        public string Server { get; }

        public DeviceManagerError Error { get; }

        public string Message { get; }

        public long SubError { get; }

        public HttpStatusCode StatusCode { get; }

        public bool Retry { get; }
    }
}
