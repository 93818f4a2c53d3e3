using System.Reflection;
using PInvoke;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 121: the CPU collector, loaded by the collection manager's wildcard beside the CommonPlatformServices plugin that it
/// requires. It reads each processor "CPUn" of WMI (the stand-in's file here) with the caches that follow it, the
/// kernel32 processor features and the microcode revisions of the registry; its counters come from PDH and its
/// power figures from the platform's SoC, both of which this machine lacks.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class CpuCollectorTests
{
    private sealed class Features : IKernel32Service
    {
        public bool IsProcessorFeaturePresent(Kernel32.ProcessorFeature feature) => feature == Kernel32.ProcessorFeature.PF_SSE3_INSTRUCTIONS_AVAILABLE;
    }

    private sealed class Registry : IRegistryService
    {
        public TResult GetValue<TResult>(string strKey, string name) => name == "Update Revision" ? (TResult)(object)new byte[] { 0, 0x2C, 0x01, 0, 0, 0, 0, 0 } : default;
    }

    [Fact]
    public void LoadedByTheCollectorWildcardItCollectsEachProcessorWithItsCachesFeaturesAndMicrocode()
    {
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        File.WriteAllText(wmi, """
            { "root\\cimv2": {
                "Win32_Processor": [ { "DeviceID": "CPU0", "Name": "Intel(R) Core(TM) i7-8650U CPU @ 1.90GHz", "Manufacturer": "GenuineIntel", "SocketDesignation": "U3E1",
                                       "ProcessorId": "BFEBFBFF000806EA", "MaxClockSpeed:uint32": 2112, "NumberOfCores:uint32": 4, "NumberOfEnabledCore:uint32": 4,
                                       "NumberOfLogicalProcessors:uint32": 8 },
                                     { "DeviceID": "GPU1", "Name": "Not a processor" } ],
                "Win32_CacheMemory": [ { "Purpose": "L1 Cache", "InstalledSize:uint32": 32 }, { "Purpose": "L1 Cache", "InstalledSize:uint32": 32 },
                                       { "Purpose": "L2 Cache", "InstalledSize:uint32": 256 }, { "Purpose": "L3 Cache", "InstalledSize:uint32": 8192 } ] } }
            """);
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);
        using var process = new ProcessAgent();
        var previousAgent = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.CpuCollector.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<CpuCollector>();
            var collector = (ICollector)plugin;
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.CpuCollector started", log);
            var staticId = new CpuStaticInfo().Metadata.DatatypeId;

            // The processor features come from kernel32, which is not on this machine.
            Assert.Throws<DllNotFoundException>(() => collector.CollectData(staticId, ItemId.All, CancellationToken.None));

            var retriever = typeof(CpuCollector).GetField("_staticRetriever", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(plugin);
            retriever!.GetType().GetField("_kernel32", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(retriever, new Features());
            retriever.GetType().GetField("_registry", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(retriever, new Registry());
            var item = Assert.Single(collector.CollectData(staticId, ItemId.All, CancellationToken.None));
            Assert.Equal(new ItemId("Cpu_0"), item.ItemId);
            var cpu = CpuStaticInfo.Parser.ParseFrom(item.SerializedBlob);
            // "i7-8650U" is of the 8th generation; the revision bytes 00 2C 01 read little-endian as 0x012C00 = 76800; nothing reads a previous revision.
            Assert.Equal(new CpuStaticInfo
            {
                Description = "CPU", Name = "Intel(R) Core(TM) i7-8650U CPU @ 1.90GHz", Manufacturer = "GenuineIntel", SocketDesignation = "U3E1", ProcessorId = "BFEBFBFF000806EA",
                Generation = 8, MaxClockSpeedMHz = 2112, NumberOfCores = 4, NumberOfEnabledCores = 4, NumberOfLogicalProcessors = 8, CPUVProSupport = false,
                Capability = { "PF_SSE3_INSTRUCTIONS_AVAILABLE" }, Level1CacheSizeInKb = { 32, 32 }, Level2CacheSizeInKb = 256, Level3CacheSizeInKb = 8192, CurrentMicrocodeRevision = 76800,
            }, cpu);
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(staticId, new ItemId("Cpu_1"), CancellationToken.None));

            // Counters and power figures: PDH and the platform's SoC are not here.
            Assert.Empty(collector.CollectData(new CpuDynamicData().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Empty(collector.CollectData(new CpuDynamicPowerDataLite().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(new CpuDynamicPowerDataLite().Metadata.DatatypeId, new ItemId("Cpu_0"), CancellationToken.None));
            // A start whose platform services step failed leaves the SoC list unset: then there are no power figures either.
            typeof(CpuCollector).GetField("_socPower", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(plugin, null);
            Assert.Empty(collector.CollectData(new CpuStaticPowerData().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Throws<DtpException>(() => collector.CollectData(new OSSystemPerf().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
            agent.StopThread();
            AgentInstance.Current = previousAgent;
        }
    }
}
