namespace Torritix.Tests.Programs;

public class TechHubServiceTests
{
    [Fact]
    public void ServiceStartsTheSettingsPluginAndStopsItOnSigterm()
    {
        var logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "Torritix TechHub", "Logs");
        using var service = new ProgramRunner("161_Torritix", "Torritix.TechHub");

        var log = service.WaitForLog(logs, "Agent started", TimeSpan.FromSeconds(30));
        Assert.Contains("SettingsPlugin - Constructed", log);
        Assert.Contains("Plugin Torritix.UnifiedAgent.TorritixTechHubSettings.SettingsPlugin started", log);
        foreach (var plugin in new[] { "Communication.RESTCommManager", "SecureStorage.SecureDataStoragePlugin", "PublicSecureStorage.PublicSecureDataStoragePlugin", "DeviceManager.DeviceManagerPlugin" })
        {
            Assert.Contains($"Plugin Torritix.Client.Framework.Plugin.{plugin} started", log);
        }

        // The scheduler needs Windows' system events to start, and the platform services WMI to be created.
        Assert.Contains("Plugin Torritix.Client.Framework.Plugin.Scheduler.SchedulerPlugin failed to start: System.PlatformNotSupportedException", log);
        Assert.Contains("(Torritix.TechHub.Plugins.CommonPlatformServices.CommonPlatformServices) failed to construct: System.PlatformNotSupportedException", log);

        service.Terminate();
        log = service.WaitForLog(logs, "Agent stopped", TimeSpan.FromSeconds(10));
        Assert.Contains("SettingsPlugin stopped", log);
    }
}
