using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic;
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// The HTTP Client extension class
    /// </summary>
    /// <seealso cref="System.Net.Http.HttpClient" />
    public static class HttpClientExtension
    {
        /// <summary>
        /// One shared retry helper for all posts through these extensions.
        /// </summary>
        private static readonly Retry _retry = new Retry();

        /// <summary>
        /// Extension method on PostAsJsonAsync to call from the customised HTTP client extension
        /// </summary>
        /// <typeparam name="T">Typeparameter for the the model</typeparam>
        /// <param name="client">Customised HTTP client</param>
        /// <param name="uri">Uri to call the endpoint.</param>
        /// <param name="value">Actual data type to be send- string in this context</param>
        /// <param name="retry">Retry settings</param>
        /// <returns>
        /// Returns a Http task.
        /// </returns>
        public static async Task<HttpResponseMessage> PostAsJsonAsync<T>(this HttpClient client, string uri, T value, RetryEntities retry)
        {
            // Always serialized first; for a string value this result is replaced below.
            var requestContent = new StringContent(JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.None), Encoding.UTF8, "application/json");

            // A string is sent as is, not as a JSON string literal, with StringContent's default
            // text/plain type. A null value throws here.
            if (value.GetType() == typeof(string))
                requestContent = new StringContent(value.ToString());

            // The same content instance is reused on each retry attempt.
            return await _retry.HttpInvoker(async () => await client.PostAsync(uri, requestContent).ConfigureAwait(false), RetryOptionEnumeration.ExponentialWaitandretry, retry).ConfigureAwait(false);
        }

        public static async Task<HttpResponseMessage> PostAsStreamAsync<T>(this HttpClient client, string uri, T value, RetryEntities retry)
        {
            // A value that is not StreamContent becomes null, so the post is sent with no body.
            return await _retry.HttpInvoker(async () => await client.PostAsync(uri, value as StreamContent).ConfigureAwait(false), RetryOptionEnumeration.ExponentialWaitandretry, retry).ConfigureAwait(false);
        }
    }
}
