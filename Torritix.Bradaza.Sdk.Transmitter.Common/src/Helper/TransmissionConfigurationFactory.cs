using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    /// <summary>
    /// Answers, for a schema and application, how its payloads are serialized, routed and limited.
    /// The serialization type comes from the transmission configuration the service gave; the rest
    /// are the SDK's defaults.
    /// </summary>
    public sealed class TransmissionConfigurationFactory
    {
        public static TransmissionConfigurationFactory Instance { get; } = new TransmissionConfigurationFactory();

        /// <summary>
        /// The largest message the event intake takes.
        /// </summary>
        public const long MaxEventSizeInBytes = 1024 * 1024;

        /// <summary>
        /// How often a payload may be requeued before it is failed.
        /// </summary>
        public const int MaxRetryAttempts = 10;

        private const int MaxRetryDurationInMinutes = 24 * 60;
        private const int BaseRetryDurationInMinutes = 15;

        private static readonly BlobIntakePayloadPolicy DefaultBlobPolicy = new BlobIntakePayloadPolicy
        {
            MaxFileSizeInBytes = 100L * 1024 * 1024,
            MaxFileCountPerBatch = 100,
            SupportedFileTypes = "zip,gz,json,txt,log,xml,csv"
        };

        private readonly Random _random = new Random();

        /// <summary>
        /// The serialization type of the schema for the application ("schemaId:appId"), else of the
        /// whole configuration; 0 without one.
        /// </summary>
        public int GetSerializationType(int schemaId, string applicationId)
        {
            var schemaConfiguration = TransmissionConfigCacheHelper.localTransmissionConfigCache?.SerializationConfig?.SchemaConfiguration;
            if (schemaConfiguration == null)
            {
                return 0;
            }
            var id = $"{schemaId}:{applicationId}";
            var entry = schemaConfiguration.Configurations?.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.OrdinalIgnoreCase));
            return entry?.SerializationType ?? schemaConfiguration.SerializationType;
        }

        public UploadTypeID GetUploadTypeID(int schemaId, string applicationId) => UploadTypeID.SmallPayload;

        public bool IsLargePayloadCompressionEnabled(int schemaId, string applicationId) => true;

        public long GetMaxEventSizeInBytes(int schemaId, string applicationId) => MaxEventSizeInBytes;

        public BlobIntakePayloadPolicy GetBlobIntakePayloadPolicy(int schemaId, string applicationId) => DefaultBlobPolicy;

        public bool SAOndemandUploadRequested(int schemaId, string applicationId) => false;

        public bool DisableRequestLimitValidation(int schemaId, string applicationId) => false;

        public IEnumerable<string> GetSAAppIds(int schemaId, string applicationId) => Enumerable.Empty<string>();

        /// <summary>
        /// Waits double with each retry from 15 minutes up to a day, spread by up to a fifth more so
        /// that devices don't retry together.
        /// </summary>
        public int GetRandomizedRetryDurationInMinutes(int schemaId, string applicationId, int priority, int retryCount)
        {
            var duration = Math.Min(MaxRetryDurationInMinutes, BaseRetryDurationInMinutes * Math.Pow(2, Math.Clamp(retryCount, 0, 16)));
            return (int)Math.Min(MaxRetryDurationInMinutes, duration + _random.Next(0, (int)(duration / 5) + 1));
        }
    }
}
