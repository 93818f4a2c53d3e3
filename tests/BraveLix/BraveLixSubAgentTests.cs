using Torritix.Tests.Programs;

namespace Torritix.Tests.BraveLix;

/// <summary>
/// 016 (Torritix.MMF): the BraveLix sub-agent, started as its README does. Its config asks for the Windows plugin
/// validation, which no assembly of the build passes here, so it refuses each that its wildcards name and starts.
/// </summary>
public class BraveLixSubAgentTests
{
    private static readonly string Log = Path.Combine("/usr/share/Torritix", "BraveLix.SubAgent", "Logs", $"BraveLix.SubAgent_{DateTime.Now:yyyyMMdd}.log");

    [Fact]
    public void SubAgentRefusesTheUnsignedPluginsOfItsWildcardsAndStarts()
    {
        var offset = File.Exists(Log) ? new FileInfo(Log).Length : 0;
        using var subAgent = new ProgramRunner("Torritix.MMF", "Torritix.MMF");

        var log = "";
        for (var until = DateTime.UtcNow.AddSeconds(30); !log.Contains("Agent started") && DateTime.UtcNow < until; Thread.Sleep(200))
        {
            log = ReadFrom(offset);
        }

        subAgent.Terminate();
        Assert.Contains("Agent started", log);
        foreach (var assembly in new[] { "Torritix.Client.Framework.Plugin.Scheduler", "Torritix.ModelManagement.Framework.Sdk", "Torritix.TechHub.Instrumentation.Sdk", "Torritix.Policy.Manager.Client", "Torritix.Policy.Adapter.Intune", "Torritix.ModelManagement.Framework.PolicyPlugin" })
        {
            Assert.Contains($"Plugin assembly {assembly}.dll refused: no valid signature", log);
        }

        Assert.DoesNotContain("Torritix.TechHub.Datatypes.dll", log);
    }

    private static string ReadFrom(long offset)
    {
        if (!File.Exists(Log))
        {
            return "";
        }

        using var stream = new FileStream(Log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        stream.Seek(offset, SeekOrigin.Begin);
        return new StreamReader(stream).ReadToEnd();
    }
}
