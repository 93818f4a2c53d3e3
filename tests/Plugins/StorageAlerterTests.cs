using Google.Protobuf;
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

namespace Torritix.Tests.Plugins;

/// <summary>
/// 066: the storage alerter, loaded beside the TechHub service's alert manager. It raises the disk alerts from the SMART,
/// NVMe and physical disk samples, and the high temperature alert from the storage analyzer's SMART analysis.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class StorageAlerterTests
{
    [Fact]
    public void LoadedByItsAgentItRegistersEachDiskAlertAndRaisesThemFromTheSamplesAndTheSmartAnalysis()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.StorageAlerter.dll"], current: true);
        try
        {
            var alerter = (IAlerter)agent.PluginManager.FindPluginByType<StorageAlerter>();
            Assert.NotNull(alerter);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.StorageAlerter started", log);
            // One method for each of the fifteen storage alerts, none refused by the alerter base.
            Assert.Equal(15, alerter.GetDatatypeMetadata().Count());

            var now = DateTimeOffset.UtcNow;
            var client = ClientAppId.New();
            SampleData Collected<T>(T data, string item, int minute = 0) where T : class, IMessage<T>, TechHub.Sdk.Metadata.IMetadataProvider<TechHub.Metadata.CollectionDatatypeMetadata>, new() =>
                new(new CollectionDatatypeItem<T>(data, new ItemId(item), now.AddMinutes(minute)), RetrievalOptions.LastNSamples);
            SampleData Analysed<T>(T data, string item) where T : class, IMessage<T>, TechHub.Sdk.Metadata.IMetadataProvider<TechHub.Metadata.AnalysisDatatypeMetadata>, new() =>
                new(new AnalysisDatatypeItem<T>(data, new ItemId(item), now), RetrievalOptions.LastSampleLastNDays);
            List<T> Run<T>(IAlertParameters parameters, Dictionary<Type, IEnumerable<SampleData>> dependencies) where T : class, IMessage<T>, TechHub.Sdk.Metadata.IMetadataProvider<TechHub.Metadata.AlertDatatypeMetadata>, new() =>
                alerter.RunAlert(new T().Metadata.DatatypeId, ItemId.All, new() { [client] = parameters }, dependencies, CancellationToken.None)[client]
                    .Select(a => new MessageParser<T>(() => new T()).ParseFrom(a.Item2.SerializedBlob)).ToList();
            var disks = new[] { Collected(new SmartStaticInfo { Eppid = "EPPID0" }, "Disk_0"), Collected(new SmartStaticInfo { Eppid = "EPPID1" }, "Disk_1") };

            // Only the NVMe disk that spent more than 40% of its time above 50 degrees alerts, once the machine ran an hour.
            SmartAnalysis Hot(DiskType type) => new() { Type = type, Temperature51To60InPct = 30, Temperature61To70InPct = 15, Temperature71To80InPct = 0, TemperatureGreaterThan80InPct = 0 };
            Dictionary<Type, IEnumerable<SampleData>> Temperatures(float hoursOn) => new()
            {
                [typeof(BatterySessionAnalysis)] = [Analysed(new BatterySessionAnalysis { HoursOn = hoursOn }, "Battery")],
                [typeof(SmartAnalysis)] = [Analysed(Hot(DiskType.Nvme), "Disk_0"), Analysed(Hot(DiskType.Sata), "Disk_1")],
                [typeof(SmartStaticInfo)] = disks,
            };
            Assert.Equal("EPPID0", Assert.Single(Run<StorageHighTemperatureAlert>(new HighTemperatureAlertParameters(), Temperatures(2))).Eppid);
            Assert.Empty(Run<StorageHighTemperatureAlert>(new HighTemperatureAlertParameters(), Temperatures(1)));

            // A hard disk whose reallocated sectors rose by the threshold or more alerts with the earlier and the later count.
            SmartDynamicInfo Sectors(ulong count) => new() { Name = "HDD", ReallocSectorCount = new SmartAttributeDetail { RawValue = count } };
            var increased = Run<StorageReallocatedSectorCountIncreasedAlert>(new ReallocatedSectorCountIncreasedAlertParameters(5, 100), new()
            {
                [typeof(SmartDynamicInfo)] = [Collected(Sectors(6), "Disk_0", -10), Collected(Sectors(12), "Disk_0"), Collected(Sectors(9), "Disk_1", -10), Collected(Sectors(12), "Disk_1")],
                [typeof(SmartStaticInfo)] = disks,
            });
            Assert.Equal(("EPPID0", 6ul, 12ul), increased.Select(a => (a.Eppid, a.PreviousReallocSectorCount, a.CurrentReallocSectorCount)).Single());

            // Asked for one drive, the thermal alert looks at that drive alone: both drives run at 87 degrees (360 K).
            SmartNvmeInfo Hot87() => new() { HealthInfo = new NvmeHealthInfo { CompositeTemperature = 360 } };
            var thermal = alerter.RunAlert(new StorageThermalHealthStatusAlert().Metadata.DatatypeId, new ItemId("Disk_1"), new() { [client] = new ThermalHealthStatusAlertParameters() },
                new() { [typeof(SmartNvmeInfo)] = [Collected(Hot87(), "Disk_0"), Collected(Hot87(), "Disk_1")], [typeof(SmartStaticInfo)] = disks }, CancellationToken.None)[client];
            Assert.Equal(["Disk_1"], thermal.Select(a => a.Item2.ItemId.ToString()));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
