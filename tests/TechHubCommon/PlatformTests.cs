using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Tests.Framework;

namespace Torritix.Tests.TechHubCommon;

/// <summary>
/// 031: the helpers by which the collection manager finds its plugin assemblies and collectors read the power state
/// and switch their log by the caller's context.
/// </summary>
public class PlatformTests
{
    [Fact]
    public void PluginSourceListsTheAssembliesItsWildcardNamesAndNothingForAMissingFolder()
    {
        var folder = Directory.CreateTempSubdirectory("plugin-source-").FullName;
        foreach (var name in new[] { "Torritix.TechHub.Plugins.MonitorCollector.dll", "Torritix.TechHub.Plugins.BatteryCollector.dll", "Torritix.TechHub.Plugins.Alerter.dll" })
        {
            File.WriteAllText(Path.Combine(folder, name), "");
        }

        var (agent, _) = AgentRunner.Run(["none.dll"]);
        try
        {
            var log = DtpLog.Create(agent.CreateLogger("plugin-source", null), null);
            Assert.Equal(["Torritix.TechHub.Plugins.BatteryCollector.dll", "Torritix.TechHub.Plugins.MonitorCollector.dll"],
                new Source(log, Path.Combine(folder, "Torritix.TechHub.Plugins.*Collector.dll")).Assemblies.Select(f => f.Name).Order());
            // A wildcard without a folder looks beside the program, here the tests.
            Assert.Contains(new Source(log, "Torritix.Tests.dll").Assemblies, f => f.FullName == Path.Combine(Directory.GetCurrentDirectory(), "Torritix.Tests.dll"));
            Assert.Empty(new Source(log, Path.Combine(folder, "absent", "*.dll")).Assemblies);
            Assert.Contains("Exception parsing wildcard " + Path.Combine(folder, "absent", "*.dll"), AgentRunner.ReadLog(agent));
            Assert.Throws<ArgumentException>(() => new Source(log, ""));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void PowerStatusIsUnknownWhereWindowsCannotReportIt()
    {
        Assert.Equal(PowerStatus.UnknownPowerStatus, PowerStatusHelper.GetCurrentPowerStatus());
        Assert.Equal(PowerStatusHelper.UnknownErrorOrACConnected, PowerStatusHelper.GetBatteryLifeTime());
    }

    [Fact]
    public void SwitchableLogWritesEachThreadsMessagesThroughTheLoggerItsOwnContextPicks()
    {
        var (agent, _) = AgentRunner.Run(["none.dll"]);
        try
        {
            var dcfLog = agent.CreateLogger("switchable", null);
            dcfLog.Verbosity = LogMsgType.Fatal;
            var sink = DtpLog.Create(dcfLog, null);
            var asUser = new ThreadLocal<bool>();
            var misrouted = 0;
            // Each logger that the switch picks is a switch too, whose predicate runs as a message
            // reaches it, on the thread that wrote the message.
            IDtpLog Target(bool forUser) => new SwitchableLog(sink, sink, () =>
            {
                if (asUser.Value != forUser)
                {
                    Interlocked.Increment(ref misrouted);
                }

                return false;
            });
            var log = new SwitchableLog(Target(false), Target(true), () => asUser.Value);
            var threads = new[] { false, true }.Select(user => new Thread(() =>
            {
                asUser.Value = user;
                for (var i = 0; i < 200000; i++)
                {
                    log.Info("message");
                }
            })).ToList();
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());

            Assert.Equal(0, misrouted);
        }
        finally
        {
            agent.StopThread();
        }
    }

    private sealed class Source(IDtpLog log, string wildcard) : AgentPluginSourceHelper(log, wildcard)
    {
        public IEnumerable<FileInfo> Assemblies => GetAssemblies();
    }
}
