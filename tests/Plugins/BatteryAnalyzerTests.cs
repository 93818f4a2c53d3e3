using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using static Torritix.TechHub.Datatypes.BatteryDynamicData.Types;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 172: the battery analyzer, loaded beside the TechHub service's analysis manager. It follows the charging mode of
/// each battery's dynamic samples in the analysed range, in time order, and sums up its charge, dwell and discharge
/// sessions, with the distribution of discharge depths, start levels and powers.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class BatteryAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpTheChargeDwellAndDischargeSessionsOfTheRange()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.BatteryAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<BatteryAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.BatteryAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Sample(int minute, ChargingModes mode, int rsoc, int currentInmA, int voltageInmV) =>
                new(new CollectionDatatypeItem<BatteryDynamicData>(new BatteryDynamicData
                {
                    ChargingMode = mode, CurrentChargePercentage = rsoc, CurrentInmA = currentInmA, VoltageInmV = voltageInmV, TemperatureInKelvin = 300, CycleCount = 5,
                }, new ItemId("Battery_0"), from.AddMinutes(minute)), RetrievalOptions.HistoricalNonPeriodic);

            var samples = new[]
            {
                // Out of the range: were it counted, its dwell would last until the first discharge.
                Sample(-30, ChargingModes.Dwell, 100, 0, 12000),
                Sample(30, ChargingModes.Dwell, 100, 0, 12000),
                Sample(0, ChargingModes.Discharging, 90, 1500, 11400),
                Sample(10, ChargingModes.Discharging, 80, 2000, 11000),
                // No charging mode: left out.
                Sample(15, ChargingModes.None, 78, 0, 11000),
                Sample(20, ChargingModes.Charging, 75, 2000, 12000),
            };

            var result = analyzer.RunAnalysis(new BatteryAnalysis().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(40),
                new() { [typeof(BatteryDynamicData)] = samples }, CancellationToken.None).Single();
            var analysis = BatteryAnalysis.Parser.ParseFrom(result.SerializedBlob);

            Assert.Equal(new ItemId("Battery_0"), result.ItemId);
            Assert.Equal(5, analysis.CycleCount);
            Assert.Equal((10f, 1u, 0u, 2f), (analysis.ChargeData.ChargeTimeInMinutes, analysis.ChargeData.FullChargeSessionNumber, analysis.ChargeData.PartialChargeSessionNumber, analysis.ChargeData.ChargeCurrent.Average));
            Assert.Equal((0f, 100f), (analysis.DwellData.DwellTimeInMinutes, analysis.DwellData.DwellRSOCLevelAverage));
            var discharge = analysis.DischargeData;
            Assert.Equal(20f, discharge.DischargeTimeInMinutes);
            // 17.1 W and 22 W; a run from 90% to 75% starts in (70, 94] and is 15 deep.
            Assert.Equal((17.1f, 22f), (discharge.DischargePower.Minimum, discharge.DischargePower.Maximum));
            Assert.Equal((50f, 50f, 0f), (discharge.DischargePowerPercentage15To20, discharge.DischargePowerPercentage20To25, discharge.DischargePowerPercentageLt5));
            Assert.Equal((1u, 0u, 1u, 0u), (discharge.DischargeStartLevelSessionGt70To94, discharge.DischargeStartLevelSessionGt94, discharge.DischargeDepthSession10To20, discharge.DischargeDepthSession5To10));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
