using Torritix.Tests.Framework;
using Torritix.Tests.Programs;

namespace Torritix.Tests.Instrumentation;

public class DataManagerSubAgentTests
{
    [Fact]
    public void SubAgentStartsAndRefusesEachUnsignedPluginAssembly()
    {
        // The sub-agent logs to one file a day, so only what this run appends is read.
        var logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "DTP", "Logs", "DTP.DataManager.SubAgent");
        var file = Path.Combine(logs, $"DTP.DataManager.SubAgent_{DateTime.Now:yyyyMMdd}.log");
        var offset = File.Exists(file) ? new FileInfo(file).Length : 0;
        using var subAgent = new ProgramRunner("Torritix.TechHub.DataManager.SubAgent", "Torritix.TechHub.DataManager.SubAgent");

        var log = "";
        for (var until = DateTime.UtcNow.AddSeconds(30); !log.Contains("Agent started") && DateTime.UtcNow < until; Thread.Sleep(200))
        {
            if (!File.Exists(file)) continue;
            using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            stream.Seek(offset, SeekOrigin.Begin);
            log = new StreamReader(stream).ReadToEnd();
        }

        Assert.Contains("Agent started", log);
        Assert.Contains("Plugin assembly Torritix.Client.Framework.Plugin.SecureStorage.dll refused: no valid signature", log);
        Assert.DoesNotMatch(@"Plugin \S+ started", log);

        // It registers for the process-shutdown event, so SIGTERM stops its agent.
        subAgent.Terminate();
        using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            stream.Seek(offset, SeekOrigin.Begin);
            Assert.Contains("Agent stopped", new StreamReader(stream).ReadToEnd());
        }
    }

    [Fact]
    public void BehindTheCheckTheSubAgentsWildcardsLoadItsPlugins()
    {
        // The sub-agent's own wildcards, with no validation schema, on the plugins built beside the tests.
        var (agent, log) = AgentRunner.Run(
        [
            "Torritix.Client.Framework.Plugin.*.dll", "Torritix.UnifiedAgent.*.dll", "Torritix.TechHub.DataStorePlugin.dll",
            "Torritix.TechHub.SecureFileStorePlugin.dll", "Torritix.TechHub.Instrumentation.DataManager.dll",
            "Torritix.TechHub.Commodity.DataManager.dll", "Torritix.DTM.Messaging.Plugin.dll"
        ]);
        agent.StopThread();

        Assert.DoesNotContain("refused", log);
        Assert.Contains("Plugin Torritix.Client.Framework.Plugin.DeviceManager.DeviceManagerPlugin started", log);
        Assert.DoesNotContain("Torritix.TechHub.Plugins", log);
    }
}
