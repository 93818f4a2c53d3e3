/*
 * Registers with Windows for effective power mode notifications and passes each valid mode to
 * OnEventDelivery, which stores it as the current state and delivers it to activated users. Every
 * user is added with the initial state event requested, so a user who activates after a mode is
 * known receives the last mode once. Activate registers and keeps the handle, and Deactivate
 * unregisters it and resets the handle to zero.
 */
using Torritix.TechHub.Plugins.SystemNotification.Events;

using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using PInvoke;
using static PInvoke.PowerProfile;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

/// <summary>
/// @brief   Effective power mode event delivery implementation
/// @details Effective power mode event provider implementation.
/// This provider will be loaded by default.
/// </summary>
[DefaultProvider]
internal class EffectivePowerModeEventProvider : InitialEventProvider<EffectivePowerModeEvent>
{
    private readonly IDtpLog _log                     = Shared.Log;
    /// <summary>
    /// The delegate is kept in a field so the callback target stays reachable by the garbage
    /// collector while the native registration holds it; ??= reuses the same delegate across
    /// reactivations.
    /// </summary>
    private          EFFECTIVE_POWER_MODE_CALLBACK? _callbackDelegate = null;
    /// <summary>
    /// nint.Zero means no registration is held.
    /// </summary>
    private          nint                         _registrationHandle = nint.Zero;

    private void EffectivePowerModeCallback(int mode, nint _)
    {
        var powerMode = (EFFECTIVE_POWER_MODE)mode;

        // Enum.IsDefined rejects integers that have no named member, and such values are logged
        // and dropped instead of delivered.
        if (!Enum.IsDefined(typeof(EFFECTIVE_POWER_MODE), powerMode))
        {
            _log.Error($"received value of effective power mode is invalid: {mode}");
            return;
        }

        OnEventDelivery(new EffectivePowerModeEvent(powerMode));
    }


#region BaseEventNotificationProvider<EffectivePowerModeEvent> implementation
    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{EffectivePowerModeEvent}.Activate"/>
    /// </summary>
    public override void Activate()
    {
        _callbackDelegate ??= new EFFECTIVE_POWER_MODE_CALLBACK(EffectivePowerModeCallback);

        // version 1 of the effective power mode notifications
        int hr = PowerProfile.PowerRegisterForEffectivePowerModeNotifications(1u, _callbackDelegate, nint.Zero, out var h);

        // Any HRESULT other than S_OK throws with that code. A success result with a zero handle
        // also throws. In both cases _registrationHandle keeps its old value.
        if (hr != (int)HRESULT.S_OK)
        {
            throw new DtpException("unable to register for effective power mode notifications") { HResult = hr };
        }

        if (h == nint.Zero)
        {
            throw new DtpException("got null handle from the registration of effective power mode notifications");
        }

        _registrationHandle = h;
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{EffectivePowerModeEvent}.Deactivate"/>
    /// </summary>
    public override void Deactivate()
    {
        PowerProfile.PowerUnregisterFromEffectivePowerModeNotifications(_registrationHandle);
        _registrationHandle = nint.Zero;
    }

    public override void OnUserHandlerRegistration(Guid userId, object?[]? _)
    {
        // Passing true makes every user request the current state on activation.
        OnUserAdded(userId, true);
    }

    public override void OnUserHandlerDeregistration(Guid userId, object?[]? _)
    {
        OnUserRemoved(userId);
    }
#endregion
}
