/*
 * Gets a device JWT from the device manager plugin for outgoing messages and remembers which
 * server issued it. The plugin is looked up once, lazily and under a lock. That first lookup also
 * reads the last registration server from the persistent store, so PersistentStore must be
 * assigned before any token request. Token requests are serialized by a one-slot semaphore. When a
 * non-blank token comes from a DMF server other than the remembered one, the new server is saved
 * back to the store.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.TechHub.Plugins.Helper.Utility;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Plugins.Helper;

internal static class AuthHelper
{
    private static readonly object _dmLock = new();
    private static readonly SemaphoreSlim _initSync = new(1, 1);
    private static IEnhancedDeviceManagerSimple _instanceEnhancedDeviceManager;
    private const string DeviceRegistrationServerKey = "DeviceRegistrationServer";
    private static string _deviceRegistrationServer;
    private static DataPersistentStore _dataPersistentStore;

    internal static DataPersistentStore PersistentStore
    {
        set => _dataPersistentStore = value;
    }

    private static IEnhancedDeviceManagerSimple EnhancedDeviceManager
    {
        get
        {
            // Fast path without locking once the plugin is cached; the second check inside the
            // lock stops two threads from both doing the lookup.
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

                // If the plugin is not found the field stays null, so the next access repeats both
                // the lookup and the store read.
                _instanceEnhancedDeviceManager = AgentInstance.Current.PluginManager.FindPluginByType<IEnhancedDeviceManagerSimple>();
                _deviceRegistrationServer = _dataPersistentStore.GetData(DeviceRegistrationServerKey);

                return _instanceEnhancedDeviceManager;
            }
        }
    }

    /// <summary>
    /// Asynchronously get JSON Web Token (JWT) from IEnhancedDeviceManagerSimple
    /// </summary>
    public static async Task<string> GetTokenAsync(ProxySettings? proxy, TimeSpan? serverOffset, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();

        // Without the plugin an empty token is returned instead of an exception, and callers pass
        // it on into the message.
        if (EnhancedDeviceManager is null)
        {
            SDKLogger.Error("DeviceRegistration error: Unable to find plugin", LoggerComponentName.DataTransmission);
            return string.Empty;
        }

        var dmfServer = ServerConfigHelper.GetDMFServerURL();
        var generatedToken = string.Empty;

        using (await _initSync.DisposableWaitAsync(ct).ConfigureAwait(false))
        {
            // The offset overload is used only for a non-null, non-zero offset. For example, five
            // seconds picks it, while null or TimeSpan.Zero uses the two-argument call.
            generatedToken = serverOffset.HasValue && serverOffset != TimeSpan.Zero
                ? await EnhancedDeviceManager.GetJwt(dmfServer, proxy?.Proxy, serverOffset).ConfigureAwait(false)
                : await EnhancedDeviceManager.GetJwt(dmfServer, proxy?.Proxy).ConfigureAwait(false);

            // A blank token never updates the stored server, so a failed request against a new
            // server leaves the old value in place.
            if (_deviceRegistrationServer != dmfServer && !string.IsNullOrWhiteSpace(generatedToken))
            {
                _dataPersistentStore.UpdateData(DeviceRegistrationServerKey, dmfServer);
                _deviceRegistrationServer = dmfServer;
            }
        }

        return generatedToken;
    }
}
