using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic
{
    /// <summary>
    /// Runs an HTTP call again while it answers with a status worth retrying.
    /// </summary>
    public class Retry
    {
        /// <summary>
        /// Answers that a later try may get past.
        /// </summary>
        public static readonly HttpStatusCode[] httpStatusCodes =
        {
            HttpStatusCode.RequestTimeout,
            HttpStatusCode.TooManyRequests,
            HttpStatusCode.InternalServerError,
            HttpStatusCode.BadGateway,
            HttpStatusCode.ServiceUnavailable,
            HttpStatusCode.GatewayTimeout
        };

        public async Task<HttpResponseMessage> HttpInvoker(Func<Task<HttpResponseMessage>> call, RetryOptionEnumeration option, RetryEntities retry)
        {
            retry ??= RetryEntities.GetInstance();
            var tries = option == RetryOptionEnumeration.NoRetry ? 0 : retry.MaxRetryCount;
            var delay = retry.InitialDelayInMilliseconds;
            var response = await call().ConfigureAwait(false);
            for (var attempt = 0; attempt < tries && Array.IndexOf(httpStatusCodes, response.StatusCode) >= 0; attempt++)
            {
                await Task.Delay(delay).ConfigureAwait(false);
                delay *= 2;
                response = await call().ConfigureAwait(false);
            }
            return response;
        }
    }
}
