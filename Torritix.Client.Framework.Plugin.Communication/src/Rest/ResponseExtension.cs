/*
 * Extension checks that treat a response as successful only when its status is in 200–299; the
 * response overloads also need RestSharp's ResponseStatus to be Completed and return false for a
 * null response.
 */
using System.Net;
using RestSharp;

namespace Torritix.Client.Framework.Plugin.Communication.Rest
{
    public static class ResponseExtension
    {
        public static bool IsSuccessful<T>(this IRestResponse<T> response) where T : class ,new()
        {
            if (response == null)
            {
                return false;
            }
            // HttpStatusCode.Ambiguous is 300, so 204 passes and 304 fails, and a 200 with a
            // ResponseStatus other than Completed also returns false.
            return response.StatusCode >= HttpStatusCode.OK && response.StatusCode < HttpStatusCode.Ambiguous && response.ResponseStatus == ResponseStatus.Completed;
        }

        public static bool IsSuccessful(this IRestResponse response)
        {
            if (response == null)
            {
                return false;
            }
            return response.StatusCode >= HttpStatusCode.OK && response.StatusCode < HttpStatusCode.Ambiguous && response.ResponseStatus == ResponseStatus.Completed;
        }

        public static bool IsSuccessful(this HttpStatusCode statusCode)
        {
            return statusCode >= HttpStatusCode.OK && statusCode < HttpStatusCode.Ambiguous;
        }
    }
}
