using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Torritix.Client.Framework.Common;

namespace Torritix.ModelManagement.Framework.TelemetryPlugin.Utilities
{
    /// <summary>
    /// Utility class for telemetry operations including OOBE time retrieval and first service start time tracking.
    /// </summary>
    internal class TelemetryUtility
    {
        private readonly ILog _log;

        /// <summary>
        /// Initializes a new instance of the TelemetryUtility class.
        /// </summary>
        /// <param name="log">The logging interface to use for error reporting.</param>
        /// <exception cref="ArgumentNullException">Thrown when log parameter is null.</exception>
        public TelemetryUtility(ILog log)
        {
            // Failing here keeps every later catch block able to log without a null check.
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        /// <summary>
        /// Retrieves the OOBE (Out-of-Box Experience) time from the Windows registry.
        /// </summary>
        /// <returns>
        /// The OOBE time as a UTC DateTime if found and valid, otherwise DateTime.MinValue.
        /// </returns>
        public DateTime GetOobeTimeForTelemetry()
        {
            // OOBE time is Windows-specific, return default on other platforms
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // DateTime.MinValue is the "unknown" marker; HeartBeat maps it to null.
                return DateTime.MinValue;
            }

            try
            {
                // The key is opened writable although it is only read, so an account without write
                // access to it throws and lands in the catch.
                using var baseKey = Registry.LocalMachine.OpenSubKey(TelemetryConstants.OobeStatsKeyPath, writable: true);
                if (baseKey != null)
                {
                    // Read EndTimeStamp as a REG_BINARY SYSTEMTIME structure (16 bytes) and convert to DateTime
                    if (baseKey.GetValue(TelemetryConstants.EndTimeStampValueName) is byte[] systemTimeBytes && systemTimeBytes.Length == 16)
                    {
                        // SYSTEMTIME structure: wYear(2), wMonth(2), wDayOfWeek(2), wDay(2), wHour(2), wMinute(2), wSecond(2), wMilliseconds(2)
                        int year = BitConverter.ToInt16(systemTimeBytes, 0);
                        // Fields are little-endian 16-bit values, e.g. bytes E8 07 give 2024.
                        int month = BitConverter.ToInt16(systemTimeBytes, 2);
                        // wDayOfWeek is at bytes 4-5, skip it
                        int day = BitConverter.ToInt16(systemTimeBytes, 6);
                        int hour = BitConverter.ToInt16(systemTimeBytes, 8);
                        int minute = BitConverter.ToInt16(systemTimeBytes, 10);
                        int second = BitConverter.ToInt16(systemTimeBytes, 12);
                        int millisecond = BitConverter.ToInt16(systemTimeBytes, 14);

                        // An out-of-range field, such as month 0 or 13, throws here and is caught,
                        // yielding MinValue.
                        return new DateTime(year, month, day, hour, minute, second, millisecond, DateTimeKind.Utc);
                    }
                }
            }
            catch (Exception e)
            {
                // Registry access failed, return default value
                _log.Warning($"Failed to retrieve OOBE time from registry: {e.Message}", e);
                // Any other layout or length falls through to the final MinValue without a
                // warning.
                return DateTime.MinValue;
            }
            
            return DateTime.MinValue;
        }

        /// <summary>
        /// Retrieves the first service start time from the Windows registry.
        /// </summary>
        /// <returns>
        /// The first service start time as a UTC DateTime if found and valid, otherwise null.
        /// </returns>
        public DateTime? GetFirstServiceStartTime()
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return null;
            }

            try
            {
                using var key = Registry.LocalMachine.OpenSubKey(TelemetryConstants.FirstServiceRegisterPath);
                if (key?.GetValue(TelemetryConstants.FirstServiceStartUTCTime) is long binary)
                {
                    // FromBinary restores the Kind encoded in the value, which is UTC when written
                    // by SetFirstServiceStartTime.
                    return DateTime.FromBinary(binary);
                }
            }
            catch (Exception e)
            {
                _log.Warning($"Failed to retrieve first service start time from registry: {e.Message}", e);
            }

            // Null covers a missing key, a missing value, a value of another type and a read
            // failure alike.
            return null;
        }

        /// <summary>
        /// Sets the first service start time in the Windows registry.
        /// </summary>
        public void SetFirstServiceStartTime()
        {
            // This overwrites unconditionally; callers must check GetFirstServiceStartTime first
            // to keep the first start time.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return;
            }

            try
            {
                // CreateSubKey opens the key if it exists, so repeated calls are harmless apart
                // from rewriting the value.
                using var key = Registry.LocalMachine.CreateSubKey(TelemetryConstants.FirstServiceRegisterPath, writable: true);
                if (key != null)
                {
                    // Store as Int64 (Binary format) for faster read (No need to convert from string to DateTime)
                    key.SetValue(TelemetryConstants.FirstServiceStartUTCTime, DateTime.UtcNow.ToBinary(), RegistryValueKind.QWord);
                }
            }
            catch (Exception e)
            {
                // Errors are logged, not thrown, so a failed write leaves the heartbeat reporting
                // no first start time.
                _log.Error($"Failed to set first service start time in registry: {e.Message}", e);
            }
        }
    }
}
