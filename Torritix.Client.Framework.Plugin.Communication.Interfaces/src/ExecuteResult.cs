using System;
using System.Net;

namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// A simple structure containing the result of the executed service operation. The structure contains 2 response objects, one for success and one for failure.
    /// </summary>
    /// <typeparam name="TResponse">Response type for Success response.</typeparam>
    /// <typeparam name="TError">Response type for handled failure response.</typeparam>
    public class ExecuteResult<TResponse, TError>
    {
        /// <summary>
        /// Response object for Success calls.
        /// </summary>
        public TResponse Response { get; set; }

        /// <summary>
        /// Error object for handled failure response.
        /// </summary>
        public TError Error { get; set; }


        /// <summary>
        /// HttpStatusCode for the response.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; } = (HttpStatusCode)(-1);

        /// <summary>
        /// Returns true only when the status has been set to a defined HttpStatusCode and at least
        /// one of Response or Error is non-null. The default of -1 is not a defined value, so an
        /// untouched result is never valid.
        /// </summary>
        public bool IsValid()
        {
            return Enum.IsDefined(typeof(HttpStatusCode), StatusCode) && (Response != null || Error != null);
        }
    }

}
