using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.DeviceManager;

public class DeviceManagerPluginTests
{
    [Fact]
    public async Task PluginRunsOnThePublicStorageAndRefusesAJwtWithoutATpm()
    {
        // The plugins of the TechHub service that the device manager works with.
        var (agent, _) = AgentRunner.Run([
            "Torritix.Client.Framework.Plugin.DeviceManager.dll",
            "Torritix.Client.Framework.Plugin.PublicSecureStorage.dll",
            "Torritix.Client.Framework.Plugin.SecureStorage.dll"]);
        var manager = agent.FindPluginByType<IEnhancedDeviceManagerSimple>();
        var until = DateTime.UtcNow.AddSeconds(10);
        while (!AgentRunner.ReadLog(agent).Contains("setting DeviceManagerPlugin to running condition") && DateTime.UtcNow < until)
        {
            Thread.Sleep(50);
        }

        // It starts before the storage plugins, and runs once the public one that started later reports running.
        Assert.IsType<PluginRunningCondition>(await ((IFrameworkPluginConditionNotification)manager).CurrentConditionAsync());

        // Gathering the device's properties ends in WMI and SMBIOS calls, which fail here: the
        // properties come back empty (not as a failure) and there is no service tag.
        var log = AgentRunner.ReadLog(agent);
        Assert.DoesNotContain("Failure gathering device properties", log);
        Assert.Contains("Failed to retrieve SMBIOS service tag due to exception: System.Management.ManagementException: Invalid namespace", log);
        Assert.Contains("Failed to retrieve the service tag", log);
        Assert.True(string.IsNullOrEmpty(((IDeviceManagerBase)manager).ServiceTag));

        // A JWT needs the TPM, which this machine lacks: the caller gets an empty token and a failure event.
        var responses = new List<IRegistrationResponse>();
        manager.RegistrationResponse += (_, e) => responses.Add(e.Response);
        Assert.Equal("", await manager.GetJwt("https://devicesvcs.example"));
        agent.StopThread();

        var failure = Assert.IsType<FailureRegistrationResponse>(Assert.Single(responses));
        Assert.Equal(DeviceManagerError.FailedTpmConnection, failure.Error);
        Assert.Equal("https://devicesvcs.example", failure.Server);
    }

    [Fact]
    public async Task AnAgentIdWithoutATpmIsEmpty()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Client.Framework.Plugin.DeviceManager.dll"]);
        try
        {
            var manager = agent.FindPluginByType<IEnhancedDeviceManagerCustom>();
            Assert.Equal("", await manager.GetAgentId("https://devicesvcs.example", new EnhancedRegistrationResourcePaths(), null));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
