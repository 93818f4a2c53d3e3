using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using static Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types;
using DriveType = Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.DriveType;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 155: the logical drive collector, loaded by the collection manager's wildcard. It reads the logical disks of WMI (the
/// stand-in's file here), their encryption and the disk drive behind each partition; performance counters are not
/// on this machine, so a dynamic item holds the free space alone.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class LogicalDriveCollectorTests
{
    private const string Wmi = """
        { "root\\cimv2": {
            "Win32_LogicalDisk": [ { "Name": "C:", "DriveType:uint32": 3, "Size:uint64": 536870912000, "FreeSpace:uint64": 5368709120,
                                     "VolumeSerialNumber": "AB12", "Description": "Local Fixed Disk", "FileSystem": "NTFS", "MediaType:uint32": 12 },
                                   { "Name": "E:", "DriveType:uint32": 2, "Size:uint64": 1048576, "FreeSpace:uint64": 0, "MediaType:uint32": 0 } ],
            "Win32_DiskDrive": [ { "DeviceID": "\\\\.\\PHYSICALDRIVE1", "InterfaceType": "USB", "MediaType": "External hard disk media" } ],
            "Win32_LogicalDiskToPartition": [ { "Antecedent": "Win32_DiskPartition.DeviceID=\"Disk #1, Partition #0\"", "Dependent": "Win32_LogicalDisk.DeviceID=\"E:\"" } ],
            "Win32_DiskDriveToDiskPartition": [ { "Antecedent": "Win32_DiskDrive.DeviceID=\"\\\\\\\\.\\\\PHYSICALDRIVE1\"", "Dependent": "Win32_DiskPartition.DeviceID=\"Disk #1, Partition #0\"" } ] },
          "root\\cimv2\\security\\microsoftvolumeencryption": {
            "Win32_EncryptableVolume": [ { "DriveLetter": "C:", "ConversionStatus:uint32": 1, "ProtectionStatus:uint32": 1 } ] } }
        """;

    [Fact]
    public void LoadedByTheCollectorWildcardItCollectsEachLogicalDiskWithItsEncryptionAndTheUsbDiskAsRemovable()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll"]);
        var wmi = Path.Combine(Path.GetTempPath(), "wmi-" + Guid.NewGuid() + ".json");
        var previous = Environment.GetEnvironmentVariable("TORRITIX_WMI_FILE");
        try
        {
            var collector = (ICollector)agent.PluginManager.FindPluginByType<LogicalDriveCollector>();
            Assert.NotNull(collector);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.LogicalDriveCollector started", log);
            var staticId = new LogicalDriveStaticInfo().Metadata.DatatypeId;
            var dynamicId = new LogicalDriveDynamicInfo().Metadata.DatatypeId;

            File.WriteAllText(wmi, Wmi);
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", wmi);

            var drives = collector.CollectData(staticId, ItemId.All, CancellationToken.None)
                .ToDictionary(i => i.ItemId.ToString(), i => LogicalDriveStaticInfo.Parser.ParseFrom(i.SerializedBlob));
            Assert.Equal(["LogicalDrive_C", "LogicalDrive_E"], drives.Keys.Order());
            var c = drives["LogicalDrive_C"];
            Assert.Equal((DriveType.LocalDisk, 512000UL, MediaTypeState.FixedHardDiskMedia, "NTFS"), (c.Type, c.TotalSizeInMB, c.MediaType, c.FileSystem));
            // WMI's conversion status 1 is fully encrypted.
            Assert.Equal((ConversionState.FullyEncrypted, ProtectionState.Protected), (c.ConversionStatus, c.ProtectionStatus));
            // E: has no encryptable volume; its USB disk drive makes it removable and keeps the external media type.
            var e = drives["LogicalDrive_E"];
            Assert.Equal((DriveType.RemovableDisk, "Removable Disk", MediaTypeState.ExternalHardDiskMedia), (e.Type, e.Description, e.MediaType));
            Assert.Equal((ConversionState.ConversionReservedId, ProtectionState.UnknownProtection), (e.ConversionStatus, e.ProtectionStatus));

            var free = Assert.Single(collector.CollectData(dynamicId, new ItemId("LogicalDrive_C"), CancellationToken.None));
            Assert.Equal(new LogicalDriveDynamicInfo { Name = "C:", FreeSpaceInMB = 5120 }, LogicalDriveDynamicInfo.Parser.ParseFrom(free.SerializedBlob));
            Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(dynamicId, new ItemId("LogicalDrive_D"), CancellationToken.None));

            // Without the encryption namespace the whole static collection fails.
            File.WriteAllText(wmi, Wmi.Replace("microsoftvolumeencryption", "other"));
            Assert.Throws<NotSupportedException>(() => collector.CollectData(staticId, ItemId.All, CancellationToken.None));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TORRITIX_WMI_FILE", previous);
            File.Delete(wmi);
            agent.StopThread();
        }
    }
}
