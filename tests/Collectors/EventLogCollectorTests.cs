using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using static Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 050: the event log collector, loaded by the collection manager's wildcard after the system notification plugin that
/// it requires. It reads the unexpected shutdowns (Kernel-Power 41) of the System log (the stand-in's file here) and
/// tells a bug check from a held power button and from a lost power supply.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class EventLogCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItReadsTheUnexpectedShutdownsOfTheSystemLogWithTheirCause()
    {
        using var process = new ProcessAgent();
        var events = Path.Combine(Path.GetTempPath(), "events-" + Guid.NewGuid() + ".json");
        var previous = Environment.GetEnvironmentVariable("TORRITIX_EVENT_LOG_FILE");
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.EventLogCollector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"]);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<EventLogCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.EventLogCollector started", log);
            string Record(int recordId, int minutesAgo, uint bugcheck, ulong powerButton, string provider = "Microsoft-Windows-Kernel-Power") => $$"""
                { "Id": 41, "ProviderName": "{{provider}}", "Level": 1, "RecordId": {{recordId}},
                  "TimeCreated": "{{DateTime.UtcNow.AddMinutes(-minutesAgo):O}}",
                  "Properties": [{{bugcheck}}, 3, 0, 0, 0, 0, {{powerButton}}, 3221225477, 0, "False", 0, 0, "False", 0] }
                """;
            File.WriteAllText(events, $$"""
                { "System": [ {{Record(1, 30, 0x9F, 0)}}, {{Record(2, 20, 0, 133000000000000000)}}, {{Record(3, 10, 0, 0)}},
                              {{Record(4, 5, 0, 0, "Other-Provider")}} ] }
                """);
            Environment.SetEnvironmentVariable("TORRITIX_EVENT_LOG_FILE", events);

            var shutdowns = collector.CollectData(new UnexpectedShutdownEvent().Metadata.DatatypeId, ItemId.All, CancellationToken.None)
                .Select(i => UnexpectedShutdownEvent.Parser.ParseFrom(i.SerializedBlob)).OrderBy(e => e.OriginalRecordId).ToList();

            Assert.Equal([(1L, ShutdownType.Bugcheck), (2L, ShutdownType.HardReset), (3L, ShutdownType.RandomRestart)],
                shutdowns.Select(e => (e.OriginalRecordId ?? 0, e.UnexpectedShutdownType)));
            var bugcheck = shutdowns[0];
            Assert.Equal((159u, "DRIVER_POWER_STATE_FAILURE", "0x00000003", "STATUS_ACCESS_VIOLATION", EventSeverityLevel.Critical),
                (bugcheck.BugcheckCode ?? 0, bugcheck.BugcheckCodeString, bugcheck.BugcheckParameter1, bugcheck.BootAppStatusString, bugcheck.Severity));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_EVENT_LOG_FILE", previous);
            File.Delete(events);
            agent.StopThread();
        }
    }
}
