/*
 * Holds the shared string keys, messages, a date-time format and a few numeric and array values
 * that the rest of the SDK refers to by name instead of repeating literals. Every string and int
 * member is const, so the compiler copies its value into each calling assembly; changing a value
 * only takes effect in callers that are rebuilt. The regions only group members for reading and
 * have no effect at run time.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common
{
    public class Constant
    {
        #region Apis

        // Heart Beat
        public const string Authorization = "Authorization";
        public const string CorrelationID = "Correlation-ID";
        public const string AuthType = "AuthType";
        /// <summary>
        /// Unlike most members of this class, these are readable failure texts rather than short
        /// key tokens.
        /// </summary>
        public const string UploadFailedMessage = "Failed to upload payload";
        public const string UploadFileFailedMessage = "Failed to upload file";
        public const string HeartBeatFailedMessage = "Failed to send heart beat.";
        public const string OtpFailedMessage = "Failed to send otp.";
        public const string BlobUploadFailedMessage = "Failed to upload blob.";
        public const string EventUploadFailedMessage = "Failed to upload event.";

        #endregion

        #region ORC
        /// <summary>
        /// From here on the values are short tokens, and the member name is their only readable
        /// label. Renaming a member changes nothing at run time, but changing a value changes every
        /// comparison or output that uses it.
        /// </summary>
        public const string UploadType = "upt";
        public const string RouteType = "rot";
        public const string DEIP = "deip";
        public const string DBIP = "dbip";
        public const string URL = "url";
        public const string SMP = "smp";
        public const string SmallPayloadSizeLimitInBytes = "spb";
        public const string LargePayloadUploadPolicy = "lpp";
        public const string SmallPayloadUploadPolicies = "spp";
        public const string TokenCacheTimeInSeconds = "tcs";
        #endregion 

        #region  EndPoint Config File
        public const string MaxOriginalFileSizeInBytes = "mofb";
        public const string MaxCompressedFileSizeInBytes = "mfb";
        public const string SupportedFileTypes = "sft";
        public const string FileNameType = "fnt";
        public const string StorageBaseAddress = "saa";
        public const string AccountNameProName = "acn";
        public const string SasToken = "sto";
        public const string ChunkSizeInBytes = "csb";
        public const string TimeOutInSeconds = "tos";
        public const string RetryCount = "rcn";
        public const string BlobThresholdInBytes= "btb";
        public const string ParallelThreadCount = "ptc";
        public const string ContainerName = "cnp";
        public const string BlobPath = "abp";
        #endregion

        #region Serialiazation Config File
        public const string StorageLibraryOptions = "slo";
        public const string SplitMergeOptions = "smo";
        public const string EnabledUploadType = "eut";
        public const string LargePayloadTransmissionType = "lptt";
        #endregion 

        #region Newly Added as part of 19427

        public const string GeoId = "gid";
        public const string LastUpdatedConfigTime = "lct";
        /// <summary>
        /// This value is mixed-case while most keys in this class are all lowercase, so any
        /// case-sensitive lookup must use exactly this spelling.
        /// </summary>
        public const string ConfigType = "cnfType";
        public const string CnfGrpId = "cnfGrpKey";
        public const string CnfRuleKey = "cnfRuleKey";
        #endregion

        #region  Device Profile

        public const string ServiceTag = "st";
        #endregion 

        #region Message Type Profile

        public const string SchemaId = "sid";
        public const string SchemaVersion = "svid";

        #endregion

        #region Application Profile

        public const string SourceAppName = "san";
        public const string SourceAppVersion = "sav";

        public const string TransmitterAppName = "tan";
        public const string TransmitterAppVersion = "tav";

        public const string CollectorAppName = "can";
        public const string CollectorAppVersion = "cav";

        public const string ApplicationId = "appId";

        #endregion

        #region Message Profile

        public const string DeviceActiveID = "daid";
        public const string Priority = "pid";
        #endregion

        #region Event Profile

        public const string DataClassificationId = "dcid";
        public const string PayloadSizeInBytes = "psb";
        public const string TelemetryID = "tid";
        public const string EventDateTime = "edt";
        public const string BundleId = "bid";

        #endregion 

        #region Heart Beat / Transmission Configuration Key
        public const string DisableTransmissionDurationInMinute = "distransdurinmin";
        #endregion

        #region Transmission Configuration Key config file
        public const string GlobalTransmissionConfigKey = "glb";
        public const string CacheTimeInMinutesKey = "ctm";
        #endregion

        #region Common for all configuration key
        /// <summary>
        /// This value differs from CnfGrpId only in letter case. Under ordinal, case-sensitive
        /// comparison the two never match each other, so the two constants cannot be used in place
        /// of each other.
        /// </summary>
        public const string ConfigurationGroupKey = "cnfgrpkey";
        public const string EnableKey = "enab";
        #endregion


        #region Vision Constant

        public const string SerializationConfigKey = "sercnf";
        public const string OrchestrationConfigKey = "orccnf";
        public const string EndpointConfigKey = "roucnf";
        public const string SchemasKey = "schms";
        public const string UseCacheKey = "usecache";
        public const string RukeKey = "rulekey";
        public const string SerializationTypeKey = "sertype";
        /// <summary>
        /// This is one of the few keys here that starts with a capital letter.
        /// </summary>
        public const string CompositeIdKey = "Id";
        public const string ConfigurationKey = "cnfs";
        public const string DurationTypeKey = "durtype";
        public const string TimeKey = "time";
        public const string DataTypeIdsKey = "did";
        public const string DUUrlKey = "duurl";
        public const string TXUrlKey = "txurl";
        public const string FileName = "fname";
        /// <summary>
        /// In .NET custom formatting, FFFFFFF prints up to seven fraction digits and drops trailing
        /// zeros. If the fraction is zero, the decimal point is dropped as well. The trailing Z is
        /// not a format specifier and is copied literally. A time of 10:05:03.120 prints as
        /// 10:05:03.12Z, and a whole second prints as 10:05:03Z. Because the Z is fixed text, the
        /// value being formatted must already be in UTC; the format itself converts nothing.
        /// </summary>
        public const string TimeUtcFormat = "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFZ";
        public const string ControlTransmissionConfigurationKey = "txctrlcnfg";
        public const int DefaultTransmissionTypeLargePayload = 1;
        public const int SchemaIdCountToDesInJson = 1;

        /// <summary>
        /// These are static fields rather than const because C# does not allow const arrays. Each
        /// one is created once, when the class is first used, and every reader shares that same
        /// array instance.
        /// </summary>
        public static int[] SchemaIdsForHWPayload = { 1000, 1003, 1004, 1010, 1012, 1020 };
        public static int[] SchemaIdsForPlatinum = { 2000, 20000, 21000 };

        /// <summary>
        /// These are failure texts for fetching the three configurations, in the same style as the
        /// messages in the Apis region.
        /// </summary>
        public const string SerializationConfigFailedMessage = "Failed to get serialization config.";
        public const string OrchestrationConfigFailedMessage = "Failed to get orchestration config.";
        public const string EndpointConfigFailedMessage = "Failed to get endpoint config.";
        public const string CacheJWTToken = "CJWTToken";
        #endregion
    }

}
