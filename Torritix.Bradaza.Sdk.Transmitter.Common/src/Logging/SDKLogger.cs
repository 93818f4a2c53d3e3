using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Helper;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using System;
using System.IO;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Logging
{
    /// <summary>
    /// Defines the logger to be used inside the SDK for writing log messages into file
    /// </summary>
    public static class SDKLogger
    {
        /// <summary>
        /// These flags gate Info and Error; Debug ignores them and is only limited by the logger's
        /// minimum level.
        /// </summary>
        private static bool _canLogInfo;
        private static bool _canLogError;

        // Keys to be used when structured logging needs to be enabled
        public const string CORRELATIONID_KEY = "CorrelationId";
        internal const string TIMESTAMP_KEY = "TimeStamp";
        internal const string EXCEPTION_KEY = "Exception";
        internal const string MESSAGE_KEY = "Message";
        public const string EVENT_SENT_TYPE_KEY = "SentType";
        public const string COLLECTION_POLICY_ACTION_KEY = "CollectionPolicyAction";
        public const string POLICY_ID_KEY = "PolicyDocumentKey";

        public const string BRADAZA_TRANSMISSION_LOG_FOLDER = "DTM.Transmission";

        private static Logger? _sdkLogger;

        /// <summary>
        /// If SDK logging is enabled, builds the serilog logger and binds it to the SDK logger interface
        /// </summary>
        /// <param name="configuration">SDK Configuration (uses sdk log configuration from it)</param>
        public static  void ConfigureLogger(ClientConfiguration? configuration)
        {
            // Configures once per process: a second call is ignored even with different settings,
            // and a null configuration leaves logging off.
            if (configuration == null || _sdkLogger != null)
            {
                return;
            }

            if (configuration.SDKLogConfig == null)
            {
                configuration.SDKLogConfig = new SDKLogConfiguration();
            }

            if (configuration.SDKLogConfig.LogLevel != SDKLogLevel.None)
            {
                // Any limit below 500 KB (512000 bytes), including 0 or negative, is replaced by
                // the 4 MB default.
                if (configuration.SDKLogConfig.FileSizeLimitInBytes < 1024 * 500) // if file size limit not set, use 4Mb as default
                {
                    configuration.SDKLogConfig.FileSizeLimitInBytes = SDKLogConfiguration.DEFAULT_FILE_SIZE_LIMIT;
                }

                if (configuration.SDKLogConfig.RetainedFileCountLimit < 1)
                {
                    configuration.SDKLogConfig.RetainedFileCountLimit = SDKLogConfiguration.DEFAULT_RETAIN_FILE_COUNT_LIMIT;
                }

                // Strips a trailing log folder from the given path so it is not nested twice when
                // the folder is appended below.
                string folderName = Path.Combine("\\", BRADAZA_TRANSMISSION_LOG_FOLDER);
                if (configuration.FolderPath!=null && configuration.FolderPath.EndsWith(folderName))
                {
                    configuration.FolderPath = configuration.FolderPath.Replace(folderName, string.Empty);
                }

                SecureFileHelper.CreateSecureDirectory(configuration.FolderPath, BRADAZA_TRANSMISSION_LOG_FOLDER);

                string logFilePath = Path.Combine(
                        Path.Combine(configuration.FolderPath, BRADAZA_TRANSMISSION_LOG_FOLDER),
                        configuration.SdkLogFileName + ".log"
                    );

                // The minimum level is Information, so Debug calls are never written; Error(message,
                // ex) writes its exception details with the error entry.
                var levelSwitch = new LoggingLevelSwitch(LogEventLevel.Information);

                // setting the logging levels
                levelSwitch.MinimumLevel = LogEventLevel.Information;

                switch (configuration.SDKLogConfig.LogLevel)
                {
                    case SDKLogLevel.All:
                        _canLogInfo = true;
                        _canLogError = true;
                        break;
                    case SDKLogLevel.Info:
                        _canLogInfo = true;
                        _canLogError = false;
                        break;
                    case SDKLogLevel.Error:
                        _canLogInfo = false;
                        _canLogError = true;
                        break;
                    default:
                        _canLogInfo = false;
                        _canLogError = false;
                        break;
                }
                _sdkLogger = new LoggerConfiguration()
                    .MinimumLevel.ControlledBy(levelSwitch)
                    .Enrich.With(new ThreadIdEnricher())
                    .Enrich.With(new ProcessIdEnricher())
                    .WriteTo.File(logFilePath,
                            outputTemplate: "{Timestamp:yyyy.MM.dd HH:mm:ss.fff} [{ProcessId}] ({ThreadId}) {Level:u3} {SourceContext} : {Message:lj}{NewLine}{Exception}",
                            fileSizeLimitBytes: configuration.SDKLogConfig.FileSizeLimitInBytes,
                            rollOnFileSizeLimit: true,
                            shared: true,
                            retainedFileCountLimit: configuration.SDKLogConfig.RetainedFileCountLimit)
                    .CreateLogger();
            }
            else
            {
                _canLogInfo = false;
                _canLogError = false;
            }
        }

        /// <summary>
        /// Logs Debug information into the SDK log file
        /// </summary>
        /// <param name="message">Message to be logged</param>
        /// <param name="loggerComponentName">Framework Component name (ex. ASTRASDK, SUPPORTASSIST, MYTECHRESOURCES etc)</param>
        public static void Debug(string message, LoggerComponentName loggerComponentName = LoggerComponentName.TXSDK)
        {
            _sdkLogger?.ForContext("SourceContext", loggerComponentName.ToString())
                .Debug(message);
        }

        /// <summary>
        /// Logs Info information into the SDK log file
        /// </summary>
        /// <param name="message">Message to be logged</param>
        /// <param name="loggerComponentName">Framework Component name (ex. ASTRASDK, SUPPORTASSIST, MYTECHRESOURCES etc)</param>
        public static void Info(string message, LoggerComponentName loggerComponentName = LoggerComponentName.TXSDK)
        {
            if (_canLogInfo)
            {
                _sdkLogger?.ForContext("SourceContext", loggerComponentName.ToString())
                    .Information(message);
            }
        }

        /// <summary>
        /// Logs Error information into the SDK log file
        /// </summary>
        /// <param name="message">Message to be logged</param>
        /// <param name="loggerComponentName">Framework Component name (ex. ASTRASDK, SUPPORTASSIST, MYTECHRESOURCES etc)</param>
        public static void Error(string message, LoggerComponentName loggerComponentName = LoggerComponentName.TXSDK)
        {
            if (_canLogError)
            {
                _sdkLogger?.ForContext("SourceContext", loggerComponentName.ToString())
                    .Error(message);
            }
        }

        /// <summary>
        /// Logs Error information into the SDK log file
        /// </summary>
        /// <param name="message">Message to be logged</param>
        /// <param name="ex">Exception to be passed for which logging to happen</param>
        /// <param name="loggerComponentName">Framework Component name (ex. ASTRASDK, SUPPORTASSIST, MYTECHRESOURCES etc)</param>
        public static void Error(string message, Exception ex, LoggerComponentName loggerComponentName = LoggerComponentName.TXSDK)
        {
            if (ex != null)
            {
                if(_canLogError)
                    _sdkLogger?.ForContext("SourceContext", loggerComponentName.ToString())
                                    .Error(ex, message);

                // Log the exception detail as debug message
                _sdkLogger?.ForContext("SourceContext", loggerComponentName.ToString())
                    .Debug($"{message}. Error:{ex}");
            }
        }

        public static void Dispose()
        {
            // This flushes the global Serilog logger, not the private one built above, which is
            // never disposed here.
            Log.CloseAndFlush();
        }
    }
}
