/*
 * Forwards SystemEvents.PowerModeChanged notifications to all users as PowerModeChangedEvent,
 * attaching the handler in Activate and detaching it in Deactivate.
 */
using Microsoft.Win32;
using Torritix.TechHub.Plugins.SystemNotification.Events;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

[DefaultProvider]
internal class PowerModeChangedEventProvider : BaseEventNotificationProvider<PowerModeChangedEvent>
{
    private void OnPowerModeChanged(object? sender, PowerModeChangedEventArgs e)
    {
        // PowerModes defines Resume = 1, StatusChange = 2 and Suspend = 3, so only these three
        // pass. Any other value is logged and dropped, and the cast below reuses the same number.
        if (e.Mode < PowerModes.Resume || e.Mode > PowerModes.Suspend)
        {
            Shared.Log.Error($"invalid mode: {e.Mode}");
            return;
        }

        var evt = new PowerModeChangedEvent((PowerModeChangedEvent.PowerMode)e.Mode);
        // No user id is given, unlike the filtering providers that deliver to one user at a time.
        DeliverEvent(evt);
    }

    #region BaseEventNotificationProvider<PowerModeChangedEvent> implementation
    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{PowerModeChangedEvent}.Activate"/>
    /// </summary>
    public override void Activate()
    {
        SystemEvents.PowerModeChanged += OnPowerModeChanged;
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{PowerModeChangedEvent}.Deactivate"/>
    /// </summary>
    public override void Deactivate()
    {
        SystemEvents.PowerModeChanged -= OnPowerModeChanged;
    }
#endregion
}
