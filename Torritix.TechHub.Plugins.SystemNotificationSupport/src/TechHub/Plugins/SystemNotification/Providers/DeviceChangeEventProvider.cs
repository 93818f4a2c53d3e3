/*
 * Turns Windows WM_DEVICECHANGE messages from the shared Win32EventCore into DeviceChangeEvent
 * objects and delivers each one only to the users whose registered filters match it. Activate and
 * Deactivate attach and detach the message handler on the shared core under its Sync lock.
 * Registration stores each user's UserArgument in _userMap and asks the core for device interface
 * notifications for every class GUID in its list, and deregistration undoes both steps. The
 * handler reads the broadcast header, then the interface structure and the name from the same
 * pointer, and checks each user's filter while holding the _userMap lock.
 */
using System.Runtime.InteropServices;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using PInvoke;
using static PInvoke.User32;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

/// <summary>
/// @brief   Plug and Play (PnP) device change event delivery implementation
/// @details Plug and play (PnP) device change event provider implementation.
///          This provider will be loaded by default.
/// </summary>
[DefaultProvider]
internal class DeviceChangeEventProvider : BaseEventNotificationProvider<DeviceChangeEvent>
{
    private readonly IDtpLog _log = Shared.Log;

    // Key as the registered user id.
    private Dictionary<Guid, DeviceChangeEvent.UserArgument> _userMap = new();

    /// <summary>
    /// Returns the process-wide singleton on each access, so every provider that uses it shares one
    /// message stream and one Sync lock.
    /// </summary>
    private Win32EventCore _win32EventCore
    {
        get { return Win32EventCore.Instance; }
    }

    private void OnMessageReceived(object? sender, Win32MessageArgument msg)
    {
        _log.Trace($"received window message, message = 0x{msg.Message:x}, WParam = 0x{msg.WParam}, LParam = 0x{msg.LParam}");

        // For WM_DEVICECHANGE the WParam carries the DBT event code.
        var DbtType = msg.WParam;

        // The core raises every window message to every subscriber, so other messages and any
        // other device-change codes are ignored without logging.
        if (msg.Message != (uint)WindowMessage.WM_DEVICECHANGE || (DbtType != (uint)DBT.DBT_DEVICEARRIVAL && DbtType != (uint)DBT.DBT_DEVICEREMOVECOMPLETE))
        {
            return;
        }

        if (msg.LParam == 0)
        {
            _log.Error($"{nameof(DeviceChangeEventProvider)}: LParam should not be null");
            return;
        }

        nint lParam = (nint)msg.LParam!;
        // The header is read first because only its DeviceType tells which larger structure LParam
        // points to.
        var hdr = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_HDR))!;

        if (hdr.DeviceType != (uint)DBT.DEVTYP_DEVICEINTERFACE)
        {
            _log.Error($"{nameof(DeviceChangeEventProvider)}: incorrect device type: {hdr.DeviceType}");
            return;
        }

        var intf = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_DEVICEINTERFACE))!;
        // The name is a variable-length character array that starts at the Name field, so it is
        // read from the raw pointer plus that field's offset as a null-terminated string, not from
        // the marshalled struct.
        int offsetOfName = (int)Marshal.OffsetOf<DEV_BROADCAST_DEVICEINTERFACE>("Name");
        // we use ansi version, see https://stackoverflow.com/questions/7173615/marshal-unmanaged-char-array-to-managed-string for more details
        string name = Marshal.PtrToStringAnsi(lParam + offsetOfName)!;

        // Arrival maps to EventType value 0 and remove-complete maps to 1.
        var evt = new DeviceChangeEvent((DeviceChangeEvent.EventType)(DbtType == (uint)DBT.DBT_DEVICEARRIVAL ? 0 : 1), intf.ClassGuid, name, msg.Time);

        lock (_userMap)
        {
            foreach ((Guid userId, var arg) in _userMap)
            {
                // A user matches when any DeviceList entry has the event's class GUID as Item1 and
                // its Item2 predicate accepts the device name; for example, an entry (G, name =>
                // true) receives every arrival and removal for class G. Each matching user gets
                // one DeliverEvent call, made inside the lock.
                if (arg.DeviceList.Where(i => (i.Item1 == evt.ClassId) && i.Item2(evt.DeviceName)).Any())
                {
                    DeliverEvent(evt, userId);
                    _log.Trace($"{nameof(DeviceChangeEvent)} is filed: {evt}");
                }
            }
        }
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{DeviceChangeEvent}.Activate"/>
    /// </summary>
    public override void Activate()
    {
        lock (_win32EventCore.Sync)
        {
            _win32EventCore.OnWin32MessagesReceived += OnMessageReceived;
        }
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{DeviceChangeEvent}.Deactivate"/>
    /// </summary>
    public override void Deactivate()
    {
        lock (_win32EventCore.Sync)
        {
            _win32EventCore.OnWin32MessagesReceived -= OnMessageReceived;
        }
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{DeviceChangeEvent}.OnUserHandlerRegistration(System.Guid, object?[])"/>
    /// </summary>
    /// <remarks>There is one argument</remarks>
    public override void OnUserHandlerRegistration(Guid userId, object?[]? args)
    {
        // Null, empty, two items or a value of another type all throw before any state changes.
        if (args is not { Length: 1 } || args[0] is not DeviceChangeEvent.UserArgument userArg)
        {
            throw new ArgumentException($"register {nameof(DeviceChangeEvent)} requires exact one argument of type {nameof(DeviceChangeEvent.UserArgument)}>");
        }

        lock (_userMap)
        {
            // Assigning through the indexer lets a repeated registration of the same userId
            // replace the earlier argument instead of throwing.
            _userMap[userId] = userArg;
        }

        lock (_win32EventCore.Sync)
        {
            // Every class GUID in the list is passed to the core, including one that another user
            // has already registered.
            userArg.DeviceList.ForEach(dev =>
            {
                // Later one will override earlier one (if same GUID, i.e.class id)
                _win32EventCore.RegisterDeviceNotification(dev.Item1);
            });
        }
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{DeviceChangeEvent}.OnUserHandlerDeregistration(Guid, object?[])"/>
    /// </summary>
    public override void OnUserHandlerDeregistration(Guid userId, object?[]? args)
    {
        lock (_userMap)
        {
            _userMap.Remove(userId);
        }

        // The device list is taken from args and not from the stored entry, so the caller must
        // pass the same UserArgument it registered with for the matching class GUIDs to be
        // deregistered.
        lock (_win32EventCore.Sync)
        {
            ((DeviceChangeEvent.UserArgument)args![0]!).DeviceList.ForEach(dev =>
            {
                _win32EventCore.DeregisterDeviceNotification(dev.Item1);
            });
        }
    }

    public override void OnStop()
    {
        base.OnStop();

        // The shared core is told to exit after the base class stop has run.
        _win32EventCore.Exit();
    }
}
