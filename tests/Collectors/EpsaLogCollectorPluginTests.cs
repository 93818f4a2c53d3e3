using System.Collections;
using System.Text;
using Torritix.GalveVex.Plugins;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.PlatformServices;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 049: the ePSA log collector, loaded by the collector plugin wildcard beside the CommonPlatformServices plugin that it
/// requires. It reads the diagnostics' records from the EEPROM's reserved block and keeps those newer than the last collection.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class EpsaLogCollectorPluginTests
{
    [Fact]
    public void LoadedByTheCollectorWildcardItReadsTheRecordsThroughTheFirmware()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.EpsaLogCollectorPlugin.dll", "Torritix.TechHub.Plugins.CommonPlatformServices.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<EpsaLogCollectorPlugin>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.GalveVex.Plugins.EpsaLogCollectorPlugin started", log);
            // The platform services give no EEPROM without the firmware, and the retriever reads it unchecked.
            Assert.Throws<NullReferenceException>(() => collector.CollectData(new EpsaLog().Metadata.DatatypeId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
        }
    }

    private class Eeprom(byte[] block, ushort pageSize) : ISEeprom
    {
        public ushort GetSEepromReservedBlockSize() => (ushort)block.Length;
        public ushort GetSEepromPageSize() => pageSize;
        public BitArray ReadSEepromPage(ushort page) => new(block[(page * pageSize)..((page + 1) * pageSize)]);
    }

    private static byte[] Record(bool pass, uint time, uint error, string strings) =>
        [(byte)(15 + strings.Length), (byte)(pass ? 1 : 0), .. BitConverter.GetBytes(time), 2, 1, .. BitConverter.GetBytes(error), 0, 0, 0, .. Encoding.ASCII.GetBytes(strings)];

    private static List<EpsaLogInfoEx>? Read(byte[] records, bool compatible, DateTime after)
    {
        var block = new byte[64];
        BitConverter.GetBytes((ushort)((4 + records.Length) | (compatible ? 0x8000 : 0))).CopyTo(block, 0);
        records.CopyTo(block, 4);
        var cps = CableCollectorTests.Fake<ICommonPlatformServices>.Create(m => m.Name == "get_SEepromInstance" ? new Eeprom(block, 32) : null);
        return new EpsaLogInfoRetriever(Log.Silent, cps).GetAllEpsaLogInfo(after);
    }

    [Fact]
    public void RecordsNewerThanTheLastCollectionAreDecodedAndAnIncompatibleBlockGivesNone()
    {
        // 2024-03-15 10:30:05 and 2001-01-01 00:00:00, local time, packed.
        const uint time = 24u << 26 | 3u << 22 | 15u << 17 | 10u << 12 | 30u << 6 | 5u;
        const uint old = 1u << 26 | 1u << 22 | 1u << 17;
        byte[] records = [.. Record(false, time, 0x20010003, "~ABC\0#note\0Memory\0"), .. Record(true, old, 0, "")];
        var utc = new DateTime(2024, 3, 15, 10, 30, 5, DateTimeKind.Local).ToUniversalTime();

        var record = Assert.Single(Read(records, true, new DateTime(2010, 1, 1))!);
        Assert.Equal("ePSALog_0", record.InstanceId);
        Assert.Equal(new EpsaLog
        {
            TestPass = false, Timestamp = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(utc), ErrorCode = 0x20010003, DiagnosticVersion = 0x0102,
            ValidationCode = "ABC", Description = "Memory",
        }, record.Info);
        Assert.Equal(2, Read(records, true, DateTime.MinValue)!.Count);
        Assert.Empty(Read(records, true, utc)!);
        Assert.Null(Read(records, false, DateTime.MinValue));
    }
}
