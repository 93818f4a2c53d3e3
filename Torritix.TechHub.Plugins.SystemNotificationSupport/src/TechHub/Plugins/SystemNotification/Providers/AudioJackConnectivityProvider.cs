namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi;
using Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static Torritix.TechHub.Plugins.SystemNotification.Events.AudioJackConnectivityEvent;
using ComInterfaces = Torritix.TechHub.Plugins.SystemNotification.Providers.CoreAudioApi.ComInterfaces;
using DeviceState = Torritix.TechHub.Plugins.SystemNotification.Events.AudioJackConnectivityEvent.DeviceState;

/// <summary>
/// This class is the provider class that handles audio connectivity notification processing.
/// <br />
/// This class uses MMDeviceEnumerator (<see cref="IMMDeviceEnumerator"/>) to retrieve device information, and use IMMNotificationClient
/// to recevie notification when changes are made on audio devices.
/// </summary>
[DefaultProvider]
internal class AudioJackConnectivityProvider : BaseEventNotificationProvider<AudioJackConnectivityEvent>, IMMNotificationClient
{
    private readonly IDtpLog _log = Shared.Log;

    /// <summary>
    /// Cached devices plug/unplug data. Maps device id to its cached plug data.
    /// </summary>
    private readonly Dictionary<string, AudioJackConnectivityEvent> _cachedEventData = new();

    /// <summary>
    /// Maps user guid to its data. 
    /// </summary>
    private readonly Dictionary<Guid, UserData> _userMap = new();

    private object? _deviceEnumerator = null;

    private ICoreAudioDeviceEnumeratorWrapper? _enumeratorWrapper = null;

    //
    // Public functions
    //

    /// <summary>
    /// Create an instance of <see cref="AudioJackConnectivityProvider"/>
    /// </summary>
    public AudioJackConnectivityProvider()
    {
    }

    /// <summary>
    /// This method is called when the provider is activated due to registration of the first subscription handler.
    /// </summary>    
    public override void Activate()
    {
        // Recreates the enumerator only when either half is missing, so a repeated activation
        // keeps the existing COM object and wrapper.
        if (_deviceEnumerator is null || _enumeratorWrapper is null)
        {
            // Releases any half-built enumerator left over when only the wrapper was null, before
            // it is replaced.
            ReleaseComObject(_deviceEnumerator);
            _deviceEnumerator = new MMDeviceEnumerator();
            _enumeratorWrapper = new CoreAudioDeviceEnumeratorWrapper(_deviceEnumerator as IMMDeviceEnumerator);
        }

        // The cache is filled before the callback is registered, so state changes arriving
        // afterwards overwrite the snapshot rather than being overwritten by it.
        InitCachedEventData();
        // A failed registration throws, leaving the enumerator and the filled cache in place.
        if (!_enumeratorWrapper.RegisterEndpointNotificationCallback(this))
        {
            throw new InvalidOperationException("failed to register audio jack notification");
        }
    }

    /// <summary>
    /// This method is called when the provider is deactivated due to removal of the last subscription handler.
    /// </summary>    
    public override void Deactivate()
    {
        // Assumes Activate ran first; calling this without an active wrapper throws a
        // NullReferenceException.
        _enumeratorWrapper!.UnregisterEndpointNotificationCallback(this);

        // The cached event data is cleared, so the next activation rebuilds it through
        // InitCachedEventData.
        lock (_cachedEventData) { _cachedEventData.Clear(); }
        ReleaseComObject(_deviceEnumerator);
        _deviceEnumerator = null;

        _enumeratorWrapper = null;
    }

    //
    // Private functions
    //
    #region Event Generation

    private DeviceForm ToEventDeviceForm(EndpointFormFactor formFactor)
    {
        return formFactor switch
        {
            EndpointFormFactor.RemoteNetworkDevice => DeviceForm.RemoteNetworkDevice,
            EndpointFormFactor.Speakers => DeviceForm.Speakers,
            EndpointFormFactor.LineLevel => DeviceForm.LineLevel,
            EndpointFormFactor.Headphones => DeviceForm.Headphones,
            EndpointFormFactor.Microphone => DeviceForm.Microphone,
            EndpointFormFactor.Headset => DeviceForm.Headset,
            EndpointFormFactor.Handset => DeviceForm.Handset,
            EndpointFormFactor.UnknownDigitalPassthrough => DeviceForm.UnknownDigitalPassthrough,
            EndpointFormFactor.SPDIF => DeviceForm.SPDIF,
            EndpointFormFactor.DigitalAudioDisplayDevice => DeviceForm.DigitalAudioDisplayDevice,
            _ => DeviceForm.Unknown,
        };
    }

    private DeviceState ToEventDeviceState(ComInterfaces.DeviceState state)
    {
        return state switch
        {
            ComInterfaces.DeviceState.Active => DeviceState.Active,
            ComInterfaces.DeviceState.Disabled => DeviceState.Disabled,
            ComInterfaces.DeviceState.NotPresent => DeviceState.NotPresent,
            ComInterfaces.DeviceState.Unplugged => DeviceState.Unplugged,
            _ => DeviceState.Unknown,
        };
    }

    private ConnectionType ToEventConnectionType(EPcxConnectionType connectionType)
    {
        switch (connectionType)
        {
            case EPcxConnectionType.Analog3Point5mm: return ConnectionType.Analog3Point5mm;
            case EPcxConnectionType.Quarter: return ConnectionType.Quarter;
            case EPcxConnectionType.AtapiInternal: return ConnectionType.AtapiInternal;
            case EPcxConnectionType.RCA: return ConnectionType.RCA;
            case EPcxConnectionType.Optical: return ConnectionType.Optical;
            case EPcxConnectionType.OtherDigital: return ConnectionType.OtherDigital;
            case EPcxConnectionType.OtherAnalog: return ConnectionType.OtherAnalog;
            case EPcxConnectionType.MultichannelAnalogDIN: return ConnectionType.MultichannelAnalogDIN;
            case EPcxConnectionType.XlrProfessional: return ConnectionType.XlrProfessional;
            case EPcxConnectionType.RJ11Modem: return ConnectionType.RJ11Modem;
            case EPcxConnectionType.Combination: return ConnectionType.Combination;
        }

        return ConnectionType.Unknown;
    }

    /// <summary>
    /// Returns null when any property read fails, so a device whose properties cannot be read is
    /// logged and skipped rather than stopping the caller.
    /// </summary>
    private AudioJackConnectivityEvent? CreateEventFromDevice(IMMDevice device)
    {
        try
        {
            // The wrapper is disposed when this method returns; the device itself is still
            // released by the caller.
            using var deviceWrapper = new CoreAudioDeviceWrapper(device);
            List<EPcxConnectionType> connectionTypes = deviceWrapper.GetConnectionTypes();

            return new AudioJackConnectivityEvent(
                id: deviceWrapper.GetId(),
                name: deviceWrapper.GetFriendlyName(),
                f: ToEventDeviceForm(deviceWrapper.GetFormFactor()),
                c: connectionTypes.Select(c => ToEventConnectionType(c)).ToList(),
                s: ToEventDeviceState(deviceWrapper.GetState()));
        }
        catch (Exception ex)
        {
            _log.Warning("Error while creating connectivity event: " + ex.Message);
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Collects the user ids under the lock and delivers after releasing it, so DeliverEvent never
    /// runs while _userMap is locked.
    /// </summary>
    private void BroadcastEvent(AudioJackConnectivityEvent e)
    {
        List<Guid> activatedUsers = new();
        lock (_userMap)
        {
            foreach ((Guid id, UserData userData) in _userMap)
            {
                if (userData.IsActivated)
                {
                    activatedUsers.Add(id);
                    // Marking the user here stops OnUserActivation from replaying the cache later
                    // on top of a live event already sent.
                    userData.IsAnyEventReceived = true;
                }
            }
        }

        activatedUsers.ForEach((id) => DeliverEvent(e, id));
    }

    #region IMMNotificationClient members

    /// <inheritdoc/>
    public int OnDeviceStateChanged(string deviceId, ComInterfaces.DeviceState newState)
    {
        // Every state change is cached and broadcast, including NotPresent and Unknown, which the
        // initial snapshot leaves out.
        IMMDevice? device = null;
        try
        {
            device = _enumeratorWrapper!.GetDevice(deviceId);
            AudioJackConnectivityEvent? e = CreateEventFromDevice(device!);
            if (e is not null)
            {
                lock (_cachedEventData) { _cachedEventData[deviceId] = e; }
                BroadcastEvent(e);
            }
        }
        finally
        {
            // Runs even when the lookup or event creation throws, so the device reference is
            // always released.
            ReleaseComObject(device);
        }

        // Returns 0 (S_OK) to the audio service on every path that does not throw.
        return 0;
    }

    /// <inheritdoc/>
    public int OnDeviceAdded(string deviceId)
    {
        return 0;
    }

    /// <inheritdoc/>
    public int OnDeviceRemoved(string deviceId)
    {
        return 0;
    }

    /// <inheritdoc/>
    public int OnDefaultDeviceChanged(EDataFlow flow, ERole role, string deviceId)
    {
        return 0;
    }

    /// <inheritdoc/>
    public int OnPropertyValueChanged(string deviceId, PropertyKey key)
    {
        return 0;
    }

    #endregion

    /// <summary>
    /// Read all device data and caching
    /// </summary>
    private void InitCachedEventData()
    {
        // MaskAll includes devices in every state; those not wanted are filtered below.
        List<IMMDevice> devices = _enumeratorWrapper!.GetDevices(EDataFlow.All, ComInterfaces.DeviceState.MaskAll);

        lock (_cachedEventData)
        {
            foreach (IMMDevice device in devices)
            {
                try
                {
                    var e = CreateEventFromDevice(device);

                    // skip unknown and not present
                    if (e is not null && e.State != DeviceState.Unknown && e.State != DeviceState.NotPresent)
                    {
                        _cachedEventData[e.DeviceId] = e;
                    }
                }
                finally
                {
                    // Each enumerated device is released by this loop, whether or not an event was
                    // created for it.
                    ReleaseComObject(device);
                }
            }
        }
    }

    #region Overrides of BaseEventNotificationProvider

    private class UserData
    {
        public UserData(bool isRequested)
        {
            IsInitialEventRequested = isRequested;
            IsAnyEventReceived = false;
            IsActivated = false;
        }

        public bool IsActivated;

        public bool IsInitialEventRequested;

        public bool IsAnyEventReceived;
    }

    /// <inheritdoc/>
    public override void OnUserHandlerRegistration(Guid userId, object[]? options)
    {
        lock (_userMap)
        {
            // Add throws if the same user id registers twice.
            _userMap.Add(userId, new UserData(true));
        }
    }

    /// <inheritdoc/>
    public override void OnUserHandlerDeregistration(Guid userId, object[]? options)
    {
        lock (_userMap)
        {
            _userMap.Remove(userId);
        }
    }

    /// <inheritdoc/>
    public override void OnUserActivation(Guid userId, object[]? options)
    {
        lock (_userMap)
        {
            if (!_userMap.TryGetValue(userId, out UserData? userData) || userData == null)
            {
                // if no user found, exit
                return;
            }

            userData.IsActivated = true;

            // deliver cached events if:
            // - cached events are available
            // - requested to deliver cached events
            // - no event was delivered to the user
            if (_cachedEventData.Count == 0 || !userData.IsInitialEventRequested || userData.IsAnyEventReceived)
            {
                return;
            }

            // Set while _userMap is still locked so that a second activation running at the same
            // time cannot also replay the cache.
            userData.IsAnyEventReceived = true;
        }

        // Deliver cached events to the user
        lock (_cachedEventData)
        {
            // The replay reaches only this user, whereas BroadcastEvent sends to every activated
            // user.
            foreach (KeyValuePair<string, AudioJackConnectivityEvent> kvp in _cachedEventData)
            {
                DeliverEvent(kvp.Value, userId);
            }
        }
    }

    /// <inheritdoc/>
    public override void OnUserDeactivation(Guid userId, object[]? options)
    {
        lock (_userMap)
        {
            if ( !_userMap.TryGetValue(userId, out UserData? userData) || userData == null )
            {
                // if no user found, exit
                return;
            }

            // The user stays registered; while inactive it is skipped by BroadcastEvent and will
            // not be replayed again, since IsAnyEventReceived stays set.
            userData.IsActivated = false;
        }
    }

    #endregion

    private void ReleaseComObject(object? obj)
    {
        // The IsComObject check makes null and managed objects safe to pass, which Activate relies
        // on when no enumerator exists yet.
        if (obj is not null && Marshal.IsComObject(obj))
        {
            Marshal.ReleaseComObject(obj);
        }
    }
}
