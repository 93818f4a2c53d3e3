using System;
using System.Collections.Concurrent;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// Logs each upload's request and answer, and counts the sends of a kind (heartbeat, one-time
    /// ping) per day.
    /// </summary>
    public static class PayloadUploadHelper
    {
        private static readonly ConcurrentDictionary<string, (DateTime Day, int Count)> DailyCounts = new();

        /// <summary>
        /// True while fewer than maxCount sends under the key were counted today.
        /// </summary>
        public static bool ShouldRetryToUploadPayload(string key, int maxCount)
        {
            return CountToday(key) < maxCount;
        }

        /// <summary>
        /// Counts one send under the key for today; a new day starts from zero.
        /// </summary>
        public static void UpdateRetryCountForPayloadUpload(string key, int maxCount)
        {
            DailyCounts.AddOrUpdate(key, _ => (DateTime.Now.Date, 1),
                (_, current) => current.Day == DateTime.Now.Date ? (current.Day, Math.Min(current.Count + 1, maxCount)) : (DateTime.Now.Date, 1));
        }

        private static int CountToday(string key)
        {
            return DailyCounts.TryGetValue(key, out var current) && current.Day == DateTime.Now.Date ? current.Count : 0;
        }

        public static void LogPayloadRequestMessage(PayloadType payloadType, MessageBase message, EventProfile eventProfile, ApplicationProfile appProfile, string correlationId, string extraInfo = "")
        {
            SDKLogger.Info($"Act:Request, Type:{payloadType}, Route:{message?.ToRouteInfo()}, AppId:{appProfile?.ApplicationId}, " +
                $"TID:{eventProfile?.TelemetryID}, CID:{correlationId}{extraInfo}");
        }

        public static void LogPayloadResponseMessage(string payloadType, MessageBase message, EventProfile eventProfile, ApplicationProfile appProfile, UploadResult uploadResult, int totalUploadCount, int totalFailedUploadCount)
        {
            SDKLogger.Info($"Act:Response, Type:{payloadType}, Route:{message?.ToRouteInfo()}, AppId:{appProfile?.ApplicationId}, " +
                $"TID:{eventProfile?.TelemetryID}, Success:{uploadResult?.Success}, Action:{uploadResult?.TransmissionAction}, " +
                $"Error:{uploadResult?.TransmissionErrorType}, Uploads:{totalUploadCount}, Failed:{totalFailedUploadCount}, Msg:{uploadResult?.Message}");
        }
    }
}
