/*
 * Maps an error response from the service to the scope and length of a transmission pause, and
 * checks a message against pauses already cached. Codes fall into three bands: 20200–20224 plus
 * 10003 pause all uploads ("glb"), 20225–20249 pause the route key, and 20250–20274 pause that
 * route for one application. ValidateForDisableTransmission then reads the result back through
 * CachePolicy by route key and application key.
 */
using System.Collections.Generic;
using System.Linq;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    internal class DisableAPIErrorCodesMapper
    {
        /// <summary>
        /// Select(x =&gt; x++) hands back each value before incrementing it, so the band stays
        /// 20200 through 20224, and 10003 is appended as one more global code.
        /// </summary>
        private static IEnumerable<int> glbErrorCodes = Enumerable.Range(20200, 25).Select(x => x++).Append(10003);
        private static IEnumerable<int> schErrorCodes = Enumerable.Range(20225, 25).Select(x => x++);
        private static IEnumerable<int> AppErrorCodes = Enumerable.Range(20250, 25).Select(x => x++);

        /// <summary>
        /// Returns the cache key and pause minutes, or (null, null) when nothing calls for a pause.
        /// Checks run in a fixed order, so a wider scope wins regardless of list order: Errors
        /// holding 20230 (30 min) and 20210 (5 min) yield ("glb", 5).
        /// </summary>
        public static (string? Key, int? DurationInMin) ErrorCodeToDisableTransmissionLookup(string key, string applicationKey, ApiErrorResponse apiErrorResponse)
        {
            if (apiErrorResponse == null)
                return (null, null);

            // The single Error counts only for global codes that carry a duration; a schema or app
            // code here falls through to the response-level duration below.
            if (apiErrorResponse.Error != null && apiErrorResponse.Error.DisableTransmissionDurationInMinute.HasValue && glbErrorCodes.Contains((int)apiErrorResponse.Error.Code))
                return ("glb", apiErrorResponse.Error.DisableTransmissionDurationInMinute.Value);

            if (apiErrorResponse.Errors != null)
            {
                foreach (var code in glbErrorCodes)
                {
                    // Find returns the first error with this code, and a match without a duration
                    // is skipped so a later code in the band can still match.
                    var error = apiErrorResponse.Errors.Find((Error x) => x.Code.Value == code);
                    if (error == null)
                        continue;

                    if (error.DisableTransmissionDurationInMinute.HasValue)
                        return ("glb", error.DisableTransmissionDurationInMinute.Value);
                }

                foreach (var code in schErrorCodes)
                {
                    var error = apiErrorResponse.Errors.Find((Error x) => x.Code.Value == code);
                    if (error == null)
                        continue;

                    if (error.DisableTransmissionDurationInMinute.HasValue)
                        return (key, error.DisableTransmissionDurationInMinute.Value);
                }

                foreach (var code in AppErrorCodes)
                {
                    var error = apiErrorResponse.Errors.Find((Error x) => x.Code.Value == code);
                    if (error == null)
                        continue;

                    if (error.DisableTransmissionDurationInMinute.HasValue)
                        return (key + "/" + applicationKey, error.DisableTransmissionDurationInMinute.Value);
                }
            }

            // Fallback when no banded code carried a duration: the pause covers the route for this
            // application, e.g. key "s1/2/0" and application "app" give "s1/2/0/app".
            if (apiErrorResponse.DisableTransmissionDurationInMinute.HasValue)
                return ($"{key}/{applicationKey}", apiErrorResponse.DisableTransmissionDurationInMinute);

            return (null, null);
        }

        /// <summary>
        /// Throws DisableTelemetryException while the service's pause holds for every upload
        /// ("glb"), for the message's route ("schemaId/version/priority") or for that route of the
        /// application.
        /// </summary>
        public static void ValidateForDisableTransmission(MessageBase message, string applicationKey)
        {
            var key = $"{message.SchemaId}/{message.SchemaVersion}/{message.Priority}";
            var endPointInfo = CachePolicy.Instance.GetCachedEndPointInfo(key, applicationKey);
            // A null lookup, or an entry not flagged as paused, lets the upload go ahead.
            if (endPointInfo != null && endPointInfo.IsDisableNextAPICall)
            {
                throw new DisableTelemetryException($"Transmission is disabled for {endPointInfo.DisableNextAPICallDurationInMin} minutes for the requested app {message.ToRouteInfo()}.");
            }
        }
    }
}
