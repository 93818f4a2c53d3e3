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
using static Torritix.TechHub.Datatypes.SystemInformation.Types;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 151: the fan analyzer, loaded beside the TechHub service's analysis manager. For each fan it sums up the valid RPM
/// samples of the analysed range: their statistics, the share of samples above zero and the share in each RPM band of
/// the chassis (desktop or laptop); any other chassis is refused.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class FanAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpEachFansValidSamplesInTheBandsOfTheChassis()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.FanAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<FanAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.FanAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Fan(int minute, int? rpm) =>
                new(new CollectionDatatypeItem<FanData>(new FanData { Name = "CPU Fan", Type = FanSensorType.CpuFan, CurrentSpeedInRPM = rpm },
                    new ItemId("Fan_0"), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            // Out of the range, negative or without a speed: left out.
            var fans = new[] { Fan(1, 0), Fan(2, 3000), Fan(3, -1), Fan(4, null), Fan(5, 6000), Fan(6, 6500), Fan(90, 100) };
            List<FanAnalysis> Run(SystemChassisCatalogue chassis) =>
                analyzer.RunAnalysis(new FanAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(30), new()
                {
                    [typeof(FanData)] = fans,
                    [typeof(SystemInformation)] = [new(new CollectionDatatypeItem<SystemInformation>(new SystemInformation { ChassisCatalogue = chassis },
                        new ItemId("System"), from), RetrievalOptions.LastNSamples)],
                }, CancellationToken.None).Select(r => FanAnalysis.Parser.ParseFrom(r.SerializedBlob)).ToList();

            var desktop = Run(SystemChassisCatalogue.DesktopCatalogue).Single();
            Assert.Equal(("CPU Fan", FanSensorType.CpuFan), (desktop.Name, desktop.Type));
            Assert.Equal((0f, 6500f, 6500f, 75f), (desktop.FanRPM.Minimum, desktop.FanRPM.Maximum, desktop.FanRPM.Latest, desktop.FanDutyCyclePercentage));
            // A sample of exactly 6000 falls in (5500, 6000].
            Assert.Equal((25f, 25f, 25f, 25f), (desktop.DesktopFanRpm.Rpm0Percentage, desktop.DesktopFanRpm.Rpm2700To3100Percentage,
                desktop.DesktopFanRpm.Rpm5500To6000Percentage, desktop.DesktopFanRpm.RpmGt6000Percentage));
            Assert.Null(desktop.LaptopFanRpm);

            var laptop = Run(SystemChassisCatalogue.LaptopCatalogue).Single();
            Assert.Equal((25f, 25f, 25f), (laptop.LaptopFanRpm.Rpm0Percentage, laptop.LaptopFanRpm.Rpm2900To3100Percentage, laptop.LaptopFanRpm.Rpm5600To6200Percentage));
            Assert.Null(laptop.DesktopFanRpm);

            Assert.Contains("invalid chassis catalog", Assert.ThrowsAny<DtpException>(() => Run(SystemChassisCatalogue.UnknownCatalogue)).Message);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
