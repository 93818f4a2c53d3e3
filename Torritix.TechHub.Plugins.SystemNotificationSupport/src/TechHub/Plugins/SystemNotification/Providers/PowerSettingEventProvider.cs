using Torritix.TechHub.Plugins.SystemNotification.Events;
using static PInvoke.User32;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

/// <summary>
/// @brief  Power setting event delivery implementation
/// @details This provider will be loaded by default
/// </summary>
[DefaultProvider]
internal class PowerSettingEventProvider : BaseEventNotificationProvider<PowerSettingEvent>
{
    // Key as the registered user ID, Value as the registered event GUID, currently there is only one registered event per user is supported.
    private Dictionary<Guid, Guid> _userMap = new();
    /// <summary>
    /// Every WM_POWERBROADCAST reaching the shared core comes through here, including messages for
    /// GUIDs registered by other providers.
    /// </summary>
    private static Win32EventCore _win32EventCore
    {
        get { return Win32EventCore.Instance; }
    }

    private void OnMessageReceived(object? sender, Win32MessageArgument msg)
    {
        if (msg.Message != (uint)WindowMessage.WM_POWERBROADCAST
            || msg.WParam != (ulong)PowerSetting.PBT_POWERSETTINGCHANGE)
        {
            return;
        }

        byte[] data;
        Win32EventCore.ExtractPowerSettingData((nint)msg.LParam!, out POWERBROADCAST_SETTING setting, out data);
        var evt = new PowerSettingEvent(msg, data, setting.PowerSetting);

        List<(Guid, Guid)> targets;

        lock (_userMap)
        {
            // Takes a snapshot so delivery runs outside the lock.
            targets = _userMap.Select(x => (x.Key, x.Value)).ToList();
        }
        //
        // For this version, only one event is registered per user, need to extend for future requirement.
        //
        foreach ((Guid userId, Guid guid) in targets)
        {
            if (evt.PowerSettingGuid == guid)
            {
                DeliverEvent(evt, userId);
            }
        }
    }

#region BaseEventNotificationProvider<PowerSettingEvent> implementation
    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{PowerSettingEvent}.Activate"/>
    /// </summary>
    public override void Activate()
    {
        lock (_win32EventCore.Sync)
        {
            _win32EventCore.OnWin32MessagesReceived += OnMessageReceived;
        }
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{PowerSettingEvent}.Deactivate"/>
    /// </summary>
    public override void Deactivate()
    {
        lock (_win32EventCore.Sync)
        {
            _win32EventCore.OnWin32MessagesReceived -= OnMessageReceived;
        }
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{PowerSettingEvent}.OnUserHandlerRegistration(System.Guid, object?[])"/>
    /// </summary>
    /// <remarks>There is one argument, which is the power setting guid</remarks>
    public override void OnUserHandlerRegistration(Guid userId, object?[]? args)
    {
        Guid g;
        if (args is not { Length: 1 } || args[0] is not Guid powerSettingGuid)
        {
            throw new ArgumentException("must be exact one argument of type Guid");
        }
        g = powerSettingGuid;

        lock (_userMap)
        {
            // Registering again under the same user id replaces that user's GUID, and the GUID's
            // earlier registration on the core is left in place.
            _userMap[userId] = g;
        }

        lock (_win32EventCore.Sync)
        {
            _win32EventCore.RegisterPowerSettingNotification(g);
        }
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{PowerSettingEvent}.OnUserHandlerDeregistration(Guid, object?[])"/>
    /// </summary>
    public override void OnUserHandlerDeregistration(Guid userId, object?[]? args)
    {
        // The GUID is taken from args and not from the map, so it has to match the one given at
        // registration.
        Guid g = (Guid)args![0]!;

        lock (_userMap)
        {
            _userMap.Remove(userId);
        }

        lock (_win32EventCore.Sync)
        {
            _win32EventCore.DeregisterPowerSettingNotification(g);
        }
    }
#endregion

    public override void OnStop()
    {
        base.OnStop();

        _win32EventCore.Exit();
    }
}
