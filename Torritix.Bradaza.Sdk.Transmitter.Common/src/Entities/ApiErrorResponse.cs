using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Entities
{
    /// <summary>
    /// The error body of a failed service call: one error, a list of errors, and a pause the
    /// service may ask for.
    /// </summary>
    public class ApiErrorResponse
    {
        [JsonProperty("error")]
        public Error Error { get; set; }

        [JsonProperty("errors")]
        public List<Error> Errors { get; set; }

        [JsonProperty(Constant.DisableTransmissionDurationInMinute)]
        public int? DisableTransmissionDurationInMinute { get; set; }
    }

    public class Error
    {
        [JsonProperty("code")]
        public long? Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty(Constant.DisableTransmissionDurationInMinute)]
        public int? DisableTransmissionDurationInMinute { get; set; }
    }

    /// <summary>
    /// The body of a 401 answer.
    /// </summary>
    public class AuthErrorResponse
    {
        [JsonProperty("error")]
        public Error Error { get; set; }
    }
}
