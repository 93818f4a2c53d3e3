using System.Management;
using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 045: the device-state collector, loaded by the collection manager's wildcard beside the system notification plugin
/// that it requires. It turns each inserted or removed PnP entity of WMI (the stand-in's file here) into a queued
/// device state, typed by its PnP class and connection.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class DeviceStateCollectorTests
{
    private static readonly DatatypeId StateId = new DeviceState().Metadata.DatatypeId;

    // The system notification plugin's device provider builds these events from the PnP entity of a WMI instance
    // event; the constructor is internal.
    private static DeviceStateChangedEvent Event(DeviceStateChangedEvent.DeviceState state, ManagementBaseObject entity) =>
        (DeviceStateChangedEvent)Activator.CreateInstance(typeof(DeviceStateChangedEvent), BindingFlags.NonPublic | BindingFlags.Instance, null,
            [state, entity.Properties], null)!;

    private static ManagementBaseObject Keyboard()
    {
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        File.WriteAllText(wmi, """
            { "root\\cimv2": { "Win32_PnPEntity": [
                { "DeviceID": "HID\\VID_046D&PID_C52B&MI_00\\7&2A1B&0&0000", "PNPClass": "Keyboard", "Manufacturer": "Maker", "Caption": "HID Keyboard Device", "Present": true } ] } }
            """);
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");
            return searcher.Get().Cast<ManagementBaseObject>().Single();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
        }
    }

    [Fact]
    public void LoadedByTheCollectorWildcardItTypesAnInsertedDeviceAndDropsItWhereTheWindowsDeviceListFails()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<DeviceStateCollector>();
            Assert.NotNull(plugin);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.DeviceStateCollector started", log);
            // The notification plugin has no default provider of device state events: the registration is refused and logged.
            Assert.Contains("DeviceStateCollector: failed to register DeviceStateChangedEvent", log);
            var collector = (ICollector)plugin;
            var changes = 0;
            collector.DatatypeValueChanged += (_, _) => changes++;

            // The connection type is looked up among the Bluetooth devices of Windows' device setup, which this machine
            // lacks: the event is dropped after its state is mapped, and nothing is signalled or queued.
            plugin.OnDeviceStateChangeEventHandler(Event(DeviceStateChangedEvent.DeviceState.Insertion, Keyboard()));
            log = AgentRunner.ReadLog(agent);
            Assert.Contains("DevState: [D] device state: Insertion", log);
            Assert.Contains("ERROR DevState: Failed to create DeviceDataEx", log);
            Assert.Equal(0, changes);
            Assert.Empty(collector.CollectData(StateId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
