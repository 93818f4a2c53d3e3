using Google.Protobuf.WellKnownTypes;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 048: the ePSA failure alerter, loaded beside the TechHub service's alert manager. It alerts on each failed test of the
/// most recent ePSA log that was logged after its last check.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class EpsaFailureAlerterTests
{
    private static SampleData Epsa(bool pass, int minutesAgo, RetrievalOptions flag = RetrievalOptions.MostRecentLog) =>
        new(new CollectionDatatypeItem<EpsaLog>(new EpsaLog
        {
            TestPass = pass, Timestamp = Timestamp.FromDateTimeOffset(DateTimeOffset.UtcNow.AddMinutes(-minutesAgo)), ErrorCode = 0x20010003, Description = "Memory",
        }, new ItemId($"ePSALog_{minutesAgo}"), DateTimeOffset.UtcNow), flag);

    [Fact]
    public void LoadedByItsAgentItAlertsOnceOnEachFailedTestOfTheMostRecentLog()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.EpsaFailureAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<EpsaFailureAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.EpsaFailureAlerter started", log);
            var client = ClientAppId.New();
            List<EpsaScanFailureAlert> Run(params SampleData[] logs) =>
                alerter.RunAlert(new EpsaScanFailureAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new EpsaScanFailureAlertParameters() },
                        new() { [typeof(EpsaLog)] = logs }, CancellationToken.None)[client]
                    .Select(a => EpsaScanFailureAlert.Parser.ParseFrom(a.Item2.SerializedBlob)).ToList();

            var logs = new[] { Epsa(false, 1), Epsa(true, 2), Epsa(false, 3, RetrievalOptions.HistoricalNonPeriodic) };
            var alert = Assert.Single(Run(logs));
            Assert.Equal(("Memory", 0x20010003u, "2001:0003"), (alert.Description, alert.ErrorCode!.Value, alert.ErrorCodeInHexadecimal));
            // It was logged before the last check.
            Assert.Empty(Run(logs));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
