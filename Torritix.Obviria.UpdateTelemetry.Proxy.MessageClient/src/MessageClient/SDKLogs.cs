/*
 * Wraps the client library's SDK log configuration object through reflection, following the same
 * pattern as the other wrappers. The static constructor relies on MessageClientConfiguration
 * having loaded the library, then caches three property handles. Each instance creates one
 * back-end object, which the properties read and write directly.
 * MessageClientConfiguration._sdkLogConfig hands this object's Original to the library's
 * SDKLogConfig property.
 */
using System;
using System.Reflection;

namespace Torritix.Obviria.UpdateTelemetry.Proxy.MessageClient
{
    /// <summary>
    /// <a href="Torritix.Pla.P1.MessageClient.SDKLogConfiguration.html">SDKLogConfiguration</a>
    /// </summary>
    public sealed class SDKLogs
    {
        /// <summary>
        /// These fields hold property handles, not values; a handle is null if the back-end type
        /// lacks that name.
        /// </summary>
        private static readonly Type _OriginalType;
        private static readonly PropertyInfo _SDKFileSizeLimitInBytes;
        private static readonly PropertyInfo _SDKRetainedFileCountLimit;
        private static readonly PropertyInfo _SDKLogLevel;

        static SDKLogs()
        {           
            _OriginalType = MessageClientConfiguration.MessageClientAssembly.GetType("Torritix.Pla.P1.MessageClient.SDKLogConfiguration");
            _SDKFileSizeLimitInBytes = _OriginalType.GetProperty("FileSizeLimitInBytes");
            _SDKRetainedFileCountLimit = _OriginalType.GetProperty("RetainedFileCountLimit");
            _SDKLogLevel = _OriginalType.GetProperty("LogLevel");
        }
        private readonly object _Original;

        /// <summary>
        /// Gets the actual back-end instance.
        /// </summary>
        public object Original => _Original;

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.SDKLogConfiguration.html#FileSizeLimitInBytes">FileSizeLimitInBytes</a>
        /// </summary>
        public long FileSizeLimitInBytes
        {
            // Unboxing casts: the back-end value must be exactly long here, and exactly int for
            // the two properties below, or InvalidCastException is thrown.
            get { return (long)_SDKFileSizeLimitInBytes.GetValue(_Original); }
            set { _SDKFileSizeLimitInBytes.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.SDKLogConfiguration.html#RetainedFileCountLimit">RetainedFileCountLimit</a>
        /// </summary>
        public int RetainedFileCountLimit
        {
            get { return (int)_SDKRetainedFileCountLimit.GetValue(_Original); }
            set { _SDKRetainedFileCountLimit.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.SDKLogConfiguration.html#LogLevel">LogLevel</a>
        /// </summary>
        public int LogLevel
        {
            get { return (int)_SDKLogLevel.GetValue(_Original); }
            set { _SDKLogLevel.SetValue(_Original, value); }
        }

        /// <summary>
        /// <a href="Torritix.Pla.P1.MessageClient.SDKLogConfiguration.html#ctor">SDKLogConfiguration Constructor</a>
        /// </summary>
        public SDKLogs()
        {
            // Needs a public parameterless constructor on the back-end type. Properties that are
            // never set keep that type's defaults.
            _Original = Activator.CreateInstance(_OriginalType);
        }
    }
}
