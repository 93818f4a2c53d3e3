using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using static Torritix.TechHub.Datatypes.WindowsServiceInfo.Types;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 065: the software inventory plugin, loaded by the collection manager's wildcard and by the user process (030). It
/// reads the services and hotfixes from WMI (the stand-in's file here); the drivers, browsers and applications come
/// from SetupAPI and the registry, which this machine lacks.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SoftwareInventoryPluginTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItCollectsTheServicesAndHotfixesOfWmi()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.SoftwareInventoryPlugin.dll"]);
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<SoftwareInventoryPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.SoftwareInventoryPlugin started", log);
            var services = new WindowsServiceInfo().Metadata.DatatypeId;
            var updates = new UpdateInfo().Metadata.DatatypeId;
            File.WriteAllText(wmi, """
                { "root\\cimv2": {
                    "Win32_Service": [
                      { "Name": "disk", "DisplayName": "Disk Driver", "ServiceType": "Kernel Driver", "State": "Running", "StartMode": "Boot", "PathName": "disk.sys" },
                      { "Name": "spooler", "DisplayName": "Print Spooler", "ServiceType": "Own Process", "State": "Start Pending", "StartMode": "Later" } ],
                    "Win32_QuickFixEngineering": [
                      { "HotFixID": "KB5000001", "Caption": "https://support.example/kb", "InstalledOn": "3/9/2024" },
                      { "HotFixID": "", "InstalledOn": "3/9/2024" } ] } }
                """);
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);

            var all = collector.CollectData(services, ItemId.All, CancellationToken.None).Select(i => (i.ItemId.ToString(), WindowsServiceInfo.Parser.ParseFrom(i.SerializedBlob))).ToList();
            Assert.Equal(["WindowsService_disk", "WindowsService_spooler"], all.Select(s => s.Item1));
            Assert.Equal(new WindowsServiceInfo { ServiceName = "disk", Name = "Disk Driver", Type = WindowsServiceType.KernelDriver, Status = WindowsServiceStatus.Running, StartMode = WindowsServiceStartMode.Boot, Path = "disk.sys", Capability = { "Software", "Service" } },
                all[0].Item2);
            // A state or start mode that names no member reads as unknown.
            Assert.Equal((WindowsServiceType.OwnProcess, WindowsServiceStatus.UnknownStatus, WindowsServiceStartMode.UnknownStartMode), (all[1].Item2.Type, all[1].Item2.Status, all[1].Item2.StartMode));
            Assert.Single(collector.CollectData(services, new ItemId("WindowsService_spooler"), CancellationToken.None));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(services, new ItemId("WindowsService_absent"), CancellationToken.None));

            // A hotfix without an id is left out.
            var update = UpdateInfo.Parser.ParseFrom(Assert.Single(collector.CollectData(updates, ItemId.All, CancellationToken.None)).SerializedBlob);
            Assert.Equal(("KB5000001", "https://support.example/kb", new DateTime(2024, 3, 9, 0, 0, 0, DateTimeKind.Utc)), (update.Name, update.Publisher, update.InstallDate.ToDateTime()));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
            agent.StopThread();
        }
    }
}
