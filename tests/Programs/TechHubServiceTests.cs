namespace Torritix.Tests.Programs;

public class TechHubServiceTests
{
    private static readonly string Logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "Torritix TechHub", "Logs");

    [Fact]
    public void ServiceStartsTheSettingsPluginAndStopsItOnSigterm()
    {
        using var service = new ProgramRunner("Torritix.TechHub", "Torritix.TechHub");

        var log = service.WaitForLog(Logs, "Agent started", TimeSpan.FromSeconds(30));
        Assert.Contains("SettingsPlugin - Constructed", log);
        Assert.Contains("Plugin Torritix.UnifiedAgent.TorritixTechHubSettings.SettingsPlugin started", log);
        foreach (var plugin in new[] { "Communication.RESTCommManager", "SecureStorage.SecureDataStoragePlugin", "PublicSecureStorage.PublicSecureDataStoragePlugin", "DeviceManager.DeviceManagerPlugin", "Scheduler.SchedulerPlugin" })
        {
            Assert.Contains($"Plugin Torritix.Client.Framework.Plugin.{plugin} started", log);
        }

        // The platform services are created with no WMI namespace on this machine, and start.
        Assert.Contains("(Torritix.TechHub.Plugins.CommonPlatformServices.CommonPlatformServices) constructed", log);
        Assert.Contains("Plugin Torritix.TechHub.Plugins.CommonPlatformServices.CommonPlatformServices started", log);

        service.Terminate();
        log = service.WaitForLog(Logs, "Agent stopped", TimeSpan.FromSeconds(10));
        Assert.Contains("SettingsPlugin stopped", log);
    }

    [Fact]
    public void DeviceManagerTakesTheServiceTagFromTheWmiBios()
    {
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        File.WriteAllText(wmi, """
            { "root\\cimv2": { "Win32_BIOS": [ { "Name": "BIOS", "Manufacturer": "Maker", "SerialNumber": "7XK2Q93", "Version": "1", "SMBIOSBIOSVersion": "1.2.3" } ] } }
            """);
        using var service = new ProgramRunner("Torritix.TechHub", "Torritix.TechHub", new Dictionary<string, string> { ["TORRITIX_WMI_FILE"] = wmi });

        var log = service.WaitForLog(Logs, "setting DeviceManagerPlugin to running condition", TimeSpan.FromSeconds(30));
        Assert.Contains("Service Tag from WMI (7XK2Q93) is valid", log);
        service.Terminate();
    }
}
