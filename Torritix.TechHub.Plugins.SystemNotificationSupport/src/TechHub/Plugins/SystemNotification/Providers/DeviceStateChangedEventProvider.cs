/*
 * Watches WMI for creation and deletion of Win32_PnPEntity instances and delivers them to users as
 * DeviceStateChangedEvent insertion or removal events. Activate builds a new watcher on root\CIMV2
 * and starts it. Deactivate and OnStop both unhook, stop and dispose that watcher through
 * DisposeWatcher.
 */
using System.Management;

using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

/// <summary>
/// @brief   Device state change event delivery implementation
/// </summary>
internal class DeviceStateChangedEventProvider : BaseEventNotificationProvider<DeviceStateChangedEvent>
{
    protected readonly IDtpLog _log = Shared.Log;
    private ManagementEventWatcher? _moWatcher;


    #region BaseEventNotificationProvider<DeviceStateChangedEvent> override
    /// <summary>
    /// Activate the provider. Make notification capable.
    /// </summary>
    public override void Activate()
    {
        // __InstanceOperationEvent matches creation, deletion and modification events. The
        // one-second WITHIN interval makes WMI poll for changes, so an event can arrive up to
        // about a second after the device changes.
        var wqlEvtQuery = new WqlEventQuery
        {
            EventClassName = "__InstanceOperationEvent",
            WithinInterval = TimeSpan.FromSeconds(1),
            Condition = "TargetInstance ISA 'Win32_PnPEntity'"
        };

        var scope = new ManagementScope("root\\CIMV2");

        _moWatcher = new ManagementEventWatcher(scope, wqlEvtQuery);
        _moWatcher.EventArrived += OnEventArrivedHandler;
        _moWatcher.Start();
    }

    /// <summary>
    /// Deactivate the provider. Make notification incapable.
    /// </summary>
    public override void Deactivate()
    {
        DisposeWatcher();
    }

    public override void OnStop()
    {
        DisposeWatcher();
    }

    private void OnEventArrivedHandler(object sender, EventArrivedEventArgs e)
    {
        // Errors while reading the event are logged here and do not propagate out of the WMI
        // callback.
        try
        {
            ManagementBaseObject targetInstance = (ManagementBaseObject)e.NewEvent.Properties["TargetInstance"].Value;

            // Modification events match no case and are dropped.
            switch (e.NewEvent.ClassPath.ClassName)
            {
                case "__InstanceDeletionEvent":
                    DeliverEvent(new DeviceStateChangedEvent(DeviceStateChangedEvent.DeviceState.Removal, targetInstance.Properties));
                    break;

                case "__InstanceCreationEvent":
                    DeliverEvent(new DeviceStateChangedEvent(DeviceStateChangedEvent.DeviceState.Insertion, targetInstance.Properties));
                    break;
            }
        }
        catch (Exception exp)
        {
            _log.Error("Failed to capture DeviceStateChangedEvent")
                .Debug(exp, "An exception occurred while capturing DeviceStateChangedEvent");
        }
    }

    /// <summary>
    /// The handler is removed before Stop and Dispose so that no further EventArrived reaches this
    /// provider.
    /// </summary>
    private void DisposeWatcher()
    {
        _moWatcher!.EventArrived -= OnEventArrivedHandler;
        _moWatcher.Stop();
        _moWatcher.Dispose();
    }
    #endregion
}
