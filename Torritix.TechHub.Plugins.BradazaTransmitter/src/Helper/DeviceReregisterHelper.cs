/*
 * Asks the device manager plugin to re-register the device, but only when the caller's last
 * re-registration time is more than 24 hours old. The plugin is found once and cached with the
 * same double-checked lock as AuthHelper, but in its own field. The method returns true whenever a
 * request was sent, whatever status comes back. It returns false when the plugin is missing, when
 * the window has not passed, or when an exception occurs.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Plugins.Helper;

/// <summary>
/// Provides functionality to re-register the device is required.
/// </summary>
internal static class DeviceReregisterHelper
{
    private static readonly object _dmLock = new();
    private static readonly SemaphoreSlim _initSync = new(1, 1);
    private static IEnhancedDeviceManagerSimple _instanceEnhancedDeviceManager;

    private static IEnhancedDeviceManagerSimple EnhancedDeviceManager
    {
        get
        {
            if (_instanceEnhancedDeviceManager is not null)
            {
                return _instanceEnhancedDeviceManager;
            }

            lock (_dmLock)
            {
                if (_instanceEnhancedDeviceManager is not null)
                {
                    return _instanceEnhancedDeviceManager;
                }

                _instanceEnhancedDeviceManager = AgentInstance.Current.PluginManager.FindPluginByType<IEnhancedDeviceManagerSimple>();
                
                return _instanceEnhancedDeviceManager;
            }
        }
    }

    /// <summary>
    /// Asynchronously re-register the device
    /// </summary>
    public static async Task<bool> ReregisterAsync(DateTime deviceReregisteredTime, ProxySettings? proxy, CancellationToken ct = default)
    {
        // Cancellation before the try escapes as an exception; a cancellation or other error
        // inside the try is logged and turned into false.
        ct.ThrowIfCancellationRequested();

        try
        {
            if (EnhancedDeviceManager is null)
            {
                SDKLogger.Error("Failed to re-register the device: Unable to find Device Manager Plugin", LoggerComponentName.DataTransmission);
                return false;
            }

            // A time whose time of day is exactly midnight, such as default(DateTime), counts as
            // never re-registered. Otherwise the gap to UtcNow decides: 30 hours ago passes, and
            // 10 hours ago falls to the limit branch. The value is subtracted from UtcNow, so it
            // is treated as a UTC time.
            if (deviceReregisteredTime.TimeOfDay.Ticks == 0 || DateTime.UtcNow - deviceReregisteredTime > TimeSpan.FromHours(24))
            {
                // The one-slot semaphore keeps concurrent callers from sending overlapping
                // re-registration requests.
                using (await _initSync.DisposableWaitAsync(ct).ConfigureAwait(false))
                {
                    SDKLogger.Info("A request has been made to the device manager for device re-registration.", LoggerComponentName.DataTransmission);

                    // The DMF server URL is read from ServerConfigHelper on each request, as in
                    // AuthHelper.
                    ReregisterStatus status = await EnhancedDeviceManager.Reregister(ServerConfigHelper.GetDMFServerURL(), proxy?.Proxy);

                    SDKLogger.Info($"Device re-registration response status: {status}", LoggerComponentName.DataTransmission);
                }

                return true;
            }
            else
            {
                SDKLogger.Info("Device re-registration request: Limit exceeded for the day", LoggerComponentName.DataTransmission);
            }
        }
        catch (Exception)
        {
            SDKLogger.Error("Device re-registration error: An exception occurred", LoggerComponentName.DataTransmission);
        }

        return false;
    }
}
