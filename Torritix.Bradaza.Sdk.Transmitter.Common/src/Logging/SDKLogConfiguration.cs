using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Logging
{
    /// <summary>
    /// Defines the model for SDK logging configuration values
    /// </summary>
    public class SDKLogConfiguration
    {
        // Default max SDK log file size in Bytes
        internal const long DEFAULT_FILE_SIZE_LIMIT = 4194304; // 4 MB

        // Default SDK log file retains up to 4 files
        internal const int DEFAULT_RETAIN_FILE_COUNT_LIMIT = 4;

        /// <summary>
        /// Defines whether the Endpoint or Callback SDK logging
        /// should be enabled and to define the logging level supported.
        /// </summary>
        /// <remarks>
        /// All -> supports informational and error level logging.
        /// Info -> supports informational level logging.
        /// Error -> supports error level logging.
        /// None -> does not support logging (default).
        /// </remarks>
        public SDKLogLevel LogLevel { get; set; }

        /// <summary>
        /// Indicates the maximum file size of the SDK log file.
        /// This defaults to 4 MB if not specified for Transmitter component
        /// </summary>
        public long FileSizeLimitInBytes { get; set; } = DEFAULT_FILE_SIZE_LIMIT;

        /// <summary>
        /// Indicates the maximum number (limit) of files to be created
        /// by the logger component using the same base file name.
        /// Defaults to 4 if not specified.
        /// </summary>
        public int RetainedFileCountLimit { get; set; } = DEFAULT_RETAIN_FILE_COUNT_LIMIT;
    }
}
