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
/// 054: the high SMI duration alerter, loaded beside the TechHub service's alert manager. It alerts on each SMI
/// occurrence longer than the mean median plus the outlier factor times the mean interquartile range of the earlier
/// daily analyses; the newest analysis gives the signature.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class HighSmiDurationAlerterTests
{
    private static Duration Ms(double milliseconds) => Duration.FromTimeSpan(TimeSpan.FromMilliseconds(milliseconds));

    private static SampleData Analysis(int daysAgo, double q1, double median, double q3, int key = 7) =>
        new(new AnalysisDatatypeItem<SmiDurationAnalysis>(new SmiDurationAnalysis
        {
            Signature = new SmiSignature { Key = key },
            Quartile1 = Ms(q1),
            Median = Ms(median),
            Quartile3 = Ms(q3),
        }, new ItemId("Smi_0"), DateTimeOffset.UtcNow.AddDays(-daysAgo)), RetrievalOptions.LastSampleLastNDays);

    [Fact]
    public void LoadedByItsAgentItAlertsOnOccurrencesAboveTheBaselineOfTheEarlierAnalyses()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.HighSmiDurationAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<HighSmiDurationAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.HighSmiDurationAlerter started", log);
            var client = ClientAppId.New();
            List<HighSmiDurationAlert> Run(double factor, params SampleData[] analyses) =>
                alerter.RunAlert(new HighSmiDurationAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new HighSmiDurationAlertParameters(factor) }, new()
                {
                    [typeof(SmiDurationAnalysis)] = analyses,
                    [typeof(SmiOccurrence)] = [SmiAnalyzerTests.Occurrence(7, 5.9), SmiAnalyzerTests.Occurrence(7, 6.5), SmiAnalyzerTests.Occurrence(7, 9, item: "Smi_1")],
                }, CancellationToken.None)[client].Select(a => HighSmiDurationAlert.Parser.ParseFrom(a.Item2.SerializedBlob)).ToList();

            // The newest analysis (0 days ago) is left out of the baseline: medians 2 and 4 and ranges 1 and 3 give 3 + 1.5 * 2 = 6 ms.
            var alert = Assert.Single(Run(1.5, Analysis(0, 0, 100, 200, key: 9), Analysis(1, 1, 2, 2), Analysis(2, 2, 4, 5)));
            Assert.Equal((9, 6.0, 6.5), (alert.Signature.Key!.Value, alert.Boundary.ToTimeSpan().TotalMilliseconds, alert.OutlierValue.ToTimeSpan().TotalMilliseconds));
            // One analysis is no baseline, and the check's failure gives no alert.
            Assert.Empty(Run(1.5, Analysis(0, 1, 2, 3)));
            Assert.Throws<ArgumentException>(() => Run(0, Analysis(0, 1, 2, 3)));
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(1.5));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
