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

        service.Terminate();
        log = service.WaitForLog(logs, "Agent stopped", TimeSpan.FromSeconds(10));
        Assert.Contains("SettingsPlugin stopped", log);
    }
}
