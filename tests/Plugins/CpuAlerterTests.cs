using Google.Protobuf;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 191: the CPU alerter, loaded beside the TechHub service's alert manager. It alerts when the latest battery session
/// was on for longer than its threshold and the latest overall CPU analysis spent at least its share at 81-100% usage.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CpuAlerterTests
{
    [Fact]
    public void LoadedByItsAgentItAlertsOnLongHoursOnWithHighOverallUsage()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.CpuAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<CpuAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.CpuAlerter started", log);
            var now = DateTimeOffset.UtcNow;
            SampleData Sample(IMessage data, int hour, string item) => data switch
            {
                BatterySessionAnalysis b => new(new AnalysisDatatypeItem<BatterySessionAnalysis>(b, new ItemId(item), now.AddHours(hour)), RetrievalOptions.LastSampleLastNDays),
                CpuAnalysis c => new(new AnalysisDatatypeItem<CpuAnalysis>(c, new ItemId(item), now.AddHours(hour)), RetrievalOptions.LastSampleLastNDays),
                _ => throw new ArgumentException(),
            };
            var client = ClientAppId.New();
            List<(CpuHighActivityAlert, ItemId)> Run(float hours, float usage, Dictionary<Type, IEnumerable<SampleData>> dependencies) =>
                alerter.RunAlert(new CpuHighActivityAlert().Metadata.DatatypeId, ItemId.All, new() { [client] = new CpuHighActivityAlertParameters(hours, usage) }, dependencies, CancellationToken.None)[client]
                    .Select(a => (CpuHighActivityAlert.Parser.ParseFrom(a.Item2.SerializedBlob), a.Item2.ItemId)).ToList();

            var dependencies = new Dictionary<Type, IEnumerable<SampleData>>
            {
                [typeof(BatterySessionAnalysis)] = [Sample(new BatterySessionAnalysis { HoursOn = 12 }, -1, "Battery"), Sample(new BatterySessionAnalysis { HoursOn = 3 }, -2, "Battery")],
                // Only the overall item counts, even where a single CPU's analysis is newer.
                [typeof(CpuAnalysis)] =
                [
                    Sample(new CpuAnalysis { TotalPhysicalProcessor = new TotalPhysicalProcessor { Usage81To100InPct = 40 } }, -2, "Cpu_total"),
                    Sample(new CpuAnalysis { TotalPhysicalProcessor = new TotalPhysicalProcessor { Usage81To100InPct = 90 } }, -1, "Cpu_0"),
                ],
            };
            Assert.Equal([(new CpuHighActivityAlert { HoursOn = 12, Usage81To100InPct = 40 }, new ItemId("Cpu_total"))], Run(10, 40, dependencies));
            // Twelve hours on do not pass a threshold of twelve; 40% does not reach 41%.
            Assert.Empty(Run(12, 40, dependencies));
            Assert.Empty(Run(10, 41, dependencies));

            dependencies[typeof(CpuAnalysis)] = [];
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run(10, 40, dependencies));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
