using System.Text;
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
/// 152: the memory collector, loaded by the collection manager's wildcard beside the CommonPlatformServices plugin
/// that it requires. The memory size comes from WMI, each DIMM from the SMBIOS memory device structures that the
/// platform reads from WMI (the stand-in's file here), and the dynamic figures from PDH, which this machine lacks.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class MemoryCollectorTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItCollectsTheMemorySizeAndEachDimmOfTheSmBiosTable()
    {
        // One memory device (type 17): 8192 MB SODIMM of type 0x1A at 3200 MT/s and 1.2 V; its tag holds year 23, week 15, revision 07.
        byte[] dimm =
        [
            17, 0x28, 0x00, 0x11, 0, 0, 0, 0, 64, 0, 64, 0, 0x00, 0x20, 0x0D, 0, 1, 2, 0x1A, 0, 0, 0x80, 0x0C, 3, 4, 5, 6, 0,
            0, 0, 0, 0, 0x80, 0x0C, 0xB0, 0x04, 0xB0, 0x04, 0xB0, 0x04,
            .. Encoding.ASCII.GetBytes("DIMM A\0BANK 0\0Maker\0SN1\000231507\0PN-1\0\0"),
            127, 4, 0xFF, 0xFF, 0, 0,
        ];
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        File.WriteAllText(wmi, $$"""
            { "root\\wmi": { "MSSmBios_RawSMBiosTables": [ { "DmiRevision:uint8": 0, "Size:uint32": {{dimm.Length}}, "SmbiosMajorVersion:uint8": 3,
                                                             "SmbiosMinorVersion:uint8": 2, "SMBiosData:uint8[]": [{{string.Join(",", dimm)}}] } ] },
              "root\\cimv2": { "Win32_PhysicalMemory": [ { "Capacity:uint64": 8589934592 }, { "Capacity:uint64": 4294967296 } ],
                               "Win32_PhysicalMemoryArray": [ { "MaxCapacity:uint32": 67108864 } ] } }
            """);
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);
        using var process = new ProcessAgent();
        var previousAgent = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.MemoryCollector.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<MemoryCollector>();
            Assert.NotNull(collector);
            // Its start opens the PDH query, which this machine lacks, after it has found the platform services.
            Assert.Contains("Plugin Torritix.TechHub.Plugins.MemoryCollector failed to start: Torritix.TechHub.Sdk.Exceptions.DtpException: cannot initialize PDH", log);

            var memory = Assert.Single(collector.CollectData(new MemoryStaticInfo().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
            Assert.Equal(new ItemId("Memory_0"), memory.ItemId);
            Assert.Equal(new MemoryStaticInfo { Name = "System Memory", Description = "Memory", Capability = { "Memory" }, TotalCapacityInBytes = 12884901888, MaxSupportedMemoryInKilobytes = 67108864 },
                MemoryStaticInfo.Parser.ParseFrom(memory.SerializedBlob));
            Assert.Throws<ArgumentException>(() => collector.CollectData(new MemoryStaticInfo().Metadata.DatatypeId, new ItemId("Memory_0"), CancellationToken.None));

            var dimmId = new DimmInfo().Metadata.DatatypeId;
            var item = Assert.Single(collector.CollectData(dimmId, ItemId.All, CancellationToken.None));
            Assert.Equal(new ItemId("MemoryDimm_0"), item.ItemId);
            Assert.Equal(new DimmInfo
            {
                Name = "DIMM A", Location = "DIMM A", Description = "Dimm", BankLocator = "BANK 0", Manufacturer = "Maker", SerialNumber = "SN1", PartNumber = "PN-1",
                Tag = "00231507", Channel = "Single", MemoryType = 0x1A, FormFactor = DimmFormFactor.FormFactorSodimm, CapacityInBytes = 8192UL << 20,
                SpeedInMTs = 3200, ConfiguredSpeedInMTs = 3200, DRAMFrequencyInMHz = 1600, MinimumVoltage = 1.2f, MaximumVoltage = 1.2f, ConfiguredVoltage = 1.2f,
                ManufacturingYearWeek = new YearWeek { Year = 2023, WeekofYear = 15 }, ManufacturingYearWeekString = "Week 15, Year 2023", RevisionCode = 7,
                Capability = { "Memorychip" },
            }, DimmInfo.Parser.ParseFrom(item.SerializedBlob));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(dimmId, new ItemId("MemoryDimm_1"), CancellationToken.None));

            // The dynamic figures come from PDH, whose query could not be opened here.
            Assert.Throws<DtpException>(() => collector.CollectData(new MemoryDynamicInfo().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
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
