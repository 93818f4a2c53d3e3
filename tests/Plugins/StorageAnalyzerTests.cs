using Google.Protobuf;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 067: the storage analyzer, loaded beside the TechHub service's analysis manager. It sums up the idle, busy and free
/// figures of each logical drive, and the temperatures of each disk from its SATA SMART samples, or from its NVMe
/// health (in kelvin) where SMART has none, over the analysed range.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class StorageAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpEachDriveAndTheTemperaturesOfEachDisk()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.StorageAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<StorageAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.StorageAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Sample<T>(T data, int minute, string item) where T : class, IMessage<T>, IMetadataProvider<CollectionDatatypeMetadata>, new() =>
                new(new CollectionDatatypeItem<T>(data, new ItemId(item), from.AddMinutes(minute)), RetrievalOptions.HistoricalPeriodic);
            List<(ItemId, T)> Run<T>(Dictionary<Type, IEnumerable<SampleData>> dependencies) where T : class, IMessage<T>, IMetadataProvider<AnalysisDatatypeMetadata>, new() =>
                analyzer.RunAnalysis(new T().Metadata.DatatypeId, ItemId.All, from, from.AddMinutes(40), dependencies, CancellationToken.None)
                    .Select(r => (r.ItemId, new MessageParser<T>(() => new T()).ParseFrom(r.SerializedBlob))).OrderBy(r => r.ItemId.ToString()).ToList();

            var drive = Assert.Single(Run<LogicalDriveAnalysis>(new()
            {
                [typeof(LogicalDriveDynamicInfo)] =
                [
                    Sample(new LogicalDriveDynamicInfo { PercentIdleTime = 70, PercentBusyTime = 30, FreeSpaceInMB = 900 }, 20, "LogicalDrive_C"),
                    Sample(new LogicalDriveDynamicInfo { PercentIdleTime = 90, PercentBusyTime = 10, FreeSpaceInMB = 1000 }, 10, "LogicalDrive_C"),
                    Sample(new LogicalDriveDynamicInfo { FreeSpaceInMB = 5 }, 50, "LogicalDrive_C"),
                ],
            }));
            Assert.Equal(new ItemId("LogicalDrive_C"), drive.Item1);
            // The free percentage is the idle time's.
            Assert.Equal(new NumericalStatistics { Average = 80, Maximum = 90, Minimum = 70 }, drive.Item2.FreePercent);
            Assert.Equal(new NumericalStatistics { Average = 20, Maximum = 30, Minimum = 10 }, drive.Item2.BusyPercent);
            Assert.Equal(new NumericalStatistics { Average = 950, Maximum = 1000, Minimum = 900, Latest = 900 }, drive.Item2.FreeSpaceInMB);
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => Run<LogicalDriveAnalysis>(new() { [typeof(LogicalDriveDynamicInfo)] = [] }));

            SmartDynamicInfo Sata(ulong? celsius) => new() { Temperature = new SmartAttributeDetail { RawValue = celsius } };
            var disks = Run<SmartAnalysis>(new()
            {
                [typeof(SmartDynamicInfo)] = [Sample(Sata(35), 10, "Disk_0"), Sample(Sata(45), 20, "Disk_0"), Sample(Sata(null), 10, "Disk_2")],
                [typeof(SmartNvmeInfo)] = [Sample(new SmartNvmeInfo { HealthInfo = new NvmeHealthInfo { CompositeTemperature = 318 } }, 10, "Disk_1")],
            });
            // Disk_2 has no temperature at all and is left out.
            Assert.Equal([new ItemId("Disk_0"), new ItemId("Disk_1")], disks.Select(d => d.Item1));
            var sata = disks[0].Item2;
            Assert.Equal((DiskType.Sata, 40f, 45, 35, 50f, 50f, 0f), (sata.Type, sata.TemperatureAverage, sata.TemperatureMax, sata.TemperatureMin, sata.Temperature31To40InPct, sata.Temperature41To50InPct, sata.Temperature0To30InPct));
            Assert.Equal(Sata(45), sata.SataSmartLatestInfo);
            var nvme = disks[1].Item2;
            Assert.Equal((DiskType.Nvme, 45f, 100f), (nvme.Type, nvme.TemperatureAverage, nvme.Temperature41To50InPct));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
