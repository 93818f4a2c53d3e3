using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using MonitorAnalyzer = Torritix.GalveVex.Plugins.MonitorAnalyzer;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 165: the monitor analyzer, loaded beside the TechHub service's analysis manager. Per monitor it sums up the
/// resolution and size of the complete samples of the analysed range, and averages the built-in panel's brightness
/// per power source.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class MonitorAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpEachMonitorAndThePanelBrightnessPerPowerSource()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.MonitorAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<MonitorAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.GalveVex.Plugins.MonitorAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Monitor(int minute, uint? width, string item = "Monitor_A") =>
                new(new CollectionDatatypeItem<MonitorInfo>(new MonitorInfo
                {
                    ModelName = "P24", SerialNumber = "S1", IsInternalMonitor = false,
                    HorizontalResolution = width, VerticalResolution = 1080, DiagonalInInches = 23.8,
                }, new ItemId(item), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            // Without a width or out of the range: left out.
            var monitors = new[] { Monitor(2, 2560), Monitor(1, 1920), Monitor(3, null), Monitor(90, 800), Monitor(1, 1280, "Monitor_B") };
            var monitorResults = analyzer.RunAnalysis(new MonitorAnalysis().Metadata.DatatypeId, new ItemId("Monitor_A"), from, from.AddMinutes(30),
                new() { [typeof(MonitorInfo)] = monitors }, CancellationToken.None);
            var monitor = MonitorAnalysis.Parser.ParseFrom(Assert.Single(monitorResults).SerializedBlob);
            Assert.Equal(("P24", "S1", false), (monitor.ModelName, monitor.SerialNumber, monitor.IsInternalMonitor));
            Assert.Equal(new float?[] { 1920, 2560, 2240, 2560 }, new[] { monitor.HorizontalResolution.Minimum, monitor.HorizontalResolution.Maximum,
                monitor.HorizontalResolution.Average, monitor.HorizontalResolution.Latest });
            Assert.Equal([1080f], monitor.VerticalResolution.Mode.Select(m => m!.Value));

            SampleData Panel(int minute, uint brightness, PowerStatus power) =>
                new(new CollectionDatatypeItem<BuiltInDisplayInfo>(new BuiltInDisplayInfo { Brightness = brightness, PowerStatus = power },
                    new ItemId("Monitor"), from.AddMinutes(minute)), RetrievalOptions.LastNSamples);
            var brightness = BrightnessAnalysis.Parser.ParseFrom(Assert.Single(analyzer.RunAnalysis(new BrightnessAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(30),
                new() { [typeof(BuiltInDisplayInfo)] = [Panel(1, 40, PowerStatus.AdapterConnected), Panel(2, 60, PowerStatus.AdapterConnected), Panel(3, 5, PowerStatus.UnknownPowerStatus)] },
                CancellationToken.None)).SerializedBlob);
            Assert.Equal(50f, brightness.BrightnessAvgOnAdapter);
            Assert.Null(brightness.BrightnessAvgOnBattery);

            Assert.Contains("Not enough BuiltInDisplayInfo", Assert.ThrowsAny<DtpException>(() => analyzer.RunAnalysis(new BrightnessAnalysis().Metadata.DatatypeId,
                ItemId.All, from, from.AddMinutes(30), new() { [typeof(BuiltInDisplayInfo)] = [] }, CancellationToken.None)).ToString());
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
