using PInvoke;
using System.Runtime.InteropServices;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using static PInvoke.User32;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

/// <summary>
/// @brief   LidStateChanged event delivery implementation
/// @details The provider is derived from <see cref="InitialEventProvider{LidStateChangedEvent}"/>, designed for delivering the initial event upon
///          activation, if user requests the event.
/// 
///           - The provider is loaded by default, LidStateChanged plugin is loaded on demand.
/// 
///           - Upon activation, a user could specify if it needs the current state event upon
///             activation (see <see cref="LidStateChangedEvent.UserArgument"/>), provider will determine if the event needs to delivery event for the user.
/// </summary>
[DefaultProvider]
internal class LidStateChangedEventProvider : InitialEventProvider<LidStateChangedEvent>
{
    private readonly IDtpLog _log = Shared.Log;
    protected Guid PowerSettingGuid
    {
        get { return PowerSettingGuids.LidStateChangedGuid; }
    }

    private Win32EventCore _win32EventCore
    {
        get { return Win32EventCore.Instance; }
    }

    /// <summary>
    /// Message handler, using a general (raw) handle signature: msg and parameter are processed based on the spec.
    /// of the windows message.
    /// </summary>
    private void MessageProcessor(object? sender, Win32MessageArgument msg, Guid psId, byte[] psData)
    {
        // Only power-setting changes are handled; other WM_POWERBROADCAST events such as suspend
        // and resume are ignored.
        if (msg.WParam != (ulong)PowerSetting.PBT_POWERSETTINGCHANGE)
        {
            return;
        }

        if (psId != PowerSettingGuid)
        {
            _log.Trace($"the power-setting GUID is not the interested one: {psId}");
            return;
        }

        // The first data byte holds the state: 0 means closed and any other value means open.
        if (psData.Length == 0)
        {
            _log.Error("the power-setting data is missing");
            return;
        }

        _log.Debug(
            $"LidStateChangeEvent is to be delivered: raw state = {psData[0]}");
        var evt = new LidStateChangedEvent(
            (psData[0] == 0) ? LidStateChangedEvent.LidState.Closed : LidStateChangedEvent.LidState.Opened,
            msg, psData);
        OnEventDelivery(evt);
    }
    
    #region InitialEventProvider<LidStateChangedEvent> override 
    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{LidStateChangedEvent}.OnUserHandlerRegistration(System.Guid, object?[])"/>
    /// </summary>
    /// <remarks>There is no argument or there is one argument of type <see cref="LidStateChangedEvent.UserArgument"/></remarks>
    public override void OnUserHandlerRegistration(Guid userId, object?[]? args)
    {
        bool isInitialEventRequested;

        // Args may be null or empty (no initial event) or hold one UserArgument; anything else is
        // rejected.
        if (args is {Length:1} && args[0] is LidStateChangedEvent.UserArgument ua)
        {
            isInitialEventRequested = ua.RequestCurrentStateEvent;
        }
        else if (args is null || args.Length == 0)
        {
            isInitialEventRequested = false;
        }
        else
        {
            throw new ArgumentException($"register {nameof(LidStateChangedEvent)} requires none or one argument of type {nameof(LidStateChangedEvent.UserArgument)}>");
        }
             
        OnUserAdded(userId, isInitialEventRequested);
    }

    public override void OnUserHandlerDeregistration(Guid userId, object?[]? _)
    {
        OnUserRemoved(userId);
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{LidStateChangedEvent}.Activate"/>
    /// </summary>
    public override void Activate()
    {
        lock (_win32EventCore.Sync)
        {
            _win32EventCore.OnWin32MessagesReceived += BaseMessageProcessor;
            // Handler and registration change together under Sync, so they are attached and
            // detached as a pair.
            _win32EventCore.RegisterPowerSettingNotification(PowerSettingGuid);
        }
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{LidStateChangedEvent}.Deactivate"/>
    /// </summary>
    public override void Deactivate()
    {
        lock (_win32EventCore.Sync)
        {
            _win32EventCore.OnWin32MessagesReceived -= BaseMessageProcessor;
            _win32EventCore.DeregisterPowerSettingNotification(PowerSettingGuid);
        }
    }
#endregion

    /// <summary>
    /// Filters for WM_POWERBROADCAST before the lParam is read as a power-setting structure.
    /// </summary>
    private void BaseMessageProcessor(object? sender, Win32MessageArgument msg)
    {
        if (msg.Message != (uint)WindowMessage.WM_POWERBROADCAST
            || msg.WParam != (ulong)PowerSetting.PBT_POWERSETTINGCHANGE)
        {
            return;
        }

        Win32EventCore.ExtractPowerSettingData((nint)msg.LParam!, out var setting, out byte[] data);
        MessageProcessor(sender, msg, setting.PowerSetting, data);
    }

    public override void OnStop()
    {
        base.OnStop();

        // Exits the shared core; other Win32EventCore providers do the same from their OnStop.
        _win32EventCore.Exit();
    }
}
