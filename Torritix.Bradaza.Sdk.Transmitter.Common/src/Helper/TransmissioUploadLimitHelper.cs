using System;
using System.Collections.Concurrent;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// Counts the day's uploads and failed uploads of each schema, application and priority, and
    /// tells when a payload was retried too often.
    /// </summary>
    public static class TransmissioUploadLimitHelper
    {
        private static readonly ConcurrentDictionary<string, (DateTime Day, int Count)> Uploads = new();
        private static readonly ConcurrentDictionary<string, (DateTime Day, int Count)> FailedUploads = new();

        /// <summary>
        /// The day's limits: the SDK sets none.
        /// </summary>
        private const int MaxUploadsPerDay = int.MaxValue;
        private const int MaxFailedUploadsPerDay = int.MaxValue;

        private static string Key(int schemaId, string applicationId, int priority) => $"{schemaId}/{applicationId}/{priority}";

        public static (bool Exceeded, int RetryCount) RetryAttemptExceeded(MessageBase message, int schemaId, string applicationId, int priority)
        {
            return (message.RetryCount > TransmissionConfigurationFactory.MaxRetryAttempts, message.RetryCount);
        }

        /// <summary>
        /// When exceeded, the hours left until the day's count starts again.
        /// </summary>
        public static (bool Exceeded, int RetryHours, int Total) UploadLimitExceeded(int schemaId, string applicationId, int priority)
        {
            var total = Count(Uploads, Key(schemaId, applicationId, priority));
            return (total >= MaxUploadsPerDay, HoursToNextDay(), total);
        }

        public static (bool Exceeded, int RetryHours, int Total) UploadFailedLimitExceeded(int schemaId, string applicationId, int priority)
        {
            var total = Count(FailedUploads, Key(schemaId, applicationId, priority));
            return (total >= MaxFailedUploadsPerDay, HoursToNextDay(), total);
        }

        public static int IncrementUploadCount(int schemaId, string applicationId, int priority) => Increment(Uploads, Key(schemaId, applicationId, priority));

        public static int IncrementFailedUploadCount(int schemaId, string applicationId, int priority) => Increment(FailedUploads, Key(schemaId, applicationId, priority));

        public static int GetFailedUploadCount(int schemaId, string applicationId, int priority) => Count(FailedUploads, Key(schemaId, applicationId, priority));

        private static int HoursToNextDay() => (int)Math.Ceiling((DateTime.Now.Date.AddDays(1) - DateTime.Now).TotalHours);

        private static int Count(ConcurrentDictionary<string, (DateTime Day, int Count)> counts, string key)
        {
            return counts.TryGetValue(key, out var current) && current.Day == DateTime.Now.Date ? current.Count : 0;
        }

        private static int Increment(ConcurrentDictionary<string, (DateTime Day, int Count)> counts, string key)
        {
            return counts.AddOrUpdate(key, _ => (DateTime.Now.Date, 1),
                (_, current) => current.Day == DateTime.Now.Date ? (current.Day, current.Count + 1) : (DateTime.Now.Date, 1)).Count;
        }
    }
}
