/*
 * Carries one server response's HTTP status, a numeric internal error code, a description and
 * optional raw error bytes; each constructor fills whichever of these the caller knows.
 */
using System.IO;
using System.Net;

namespace Torritix.Client.Framework.Plugin.Communication
{
    public class ServerResponseError : Interfaces.IServerResponse
    {
        #region members
        public HttpStatusCode StatusCode { get; set; }
        public long InternalError { get; set; }
        public string Description { get; set; }
        public MemoryStream RawErrorData { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Defaults to OK with internal code zero and an empty description; no constructor sets
        /// RawErrorData, so it stays null until assigned.
        /// </summary>
        public ServerResponseError()
        {
            StatusCode = HttpStatusCode.OK;
            InternalError = 0;
            Description = string.Empty;
        }
        public ServerResponseError(HttpStatusCode statusCode, string message)
        {
            StatusCode = statusCode;
            InternalError = 0;
            Description = message;
        }
        public ServerResponseError(HttpStatusCode statusCode, long code, string message)
        {
            StatusCode = statusCode;
            InternalError = code;
            Description = message;
        }
        #endregion
    }
}
