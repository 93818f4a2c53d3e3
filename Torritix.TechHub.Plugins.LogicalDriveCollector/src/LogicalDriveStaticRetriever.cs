/*
 * Queries WMI for logical disks, disk drives, the two partition association classes and
 * encryptable volumes, then builds one LogicalDriveStaticEx for each logical disk. GetAllDrives
 * reads every query into a list and stores it in a dictionary keyed by WMI class name, and that
 * dictionary is then passed to every per-drive call. CreateLogicalDriveStaticEx fills the base
 * fields from Win32_LogicalDisk, then UpdateEncryptableVolume sets the encryption states and
 * CheckRemovableStatus follows logical disk to partition to physical disk to mark USB disks as
 * removable. Failures inside the per-drive helpers are logged and leave the defaults in place,
 * while a null query result aborts the whole run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Client.Framework.Interfaces;
using System.Management;
using DriveType = Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.DriveType;
using ConversionState = Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.ConversionState;
using ProtectionState = Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.ProtectionState;
using MediaTypeState = Torritix.TechHub.Datatypes.LogicalDriveStaticInfo.Types.MediaTypeState;

namespace Torritix.TechHub.Plugins
{
    public class LogicalDriveStaticRetriever : DebugExProperty, ILogicalDriveStaticRetriever
    {
        /// <summary>
        /// Bytes per MB, so TotalSizeInMB truncates: a Size of 500107862016 divides to 476940.02
        /// and is stored as 476940.
        /// </summary>
        private const ulong OneMegaByte = 1048576;
        /// <summary>
        /// These class names serve both as the WMI class queried by WmiHelper and as the keys of
        /// managementObjectDict.
        /// </summary>
        private const string LogicalDiskName = "Win32_LogicalDisk";
        private const string DiskDriveName = "Win32_DiskDrive";
        private const string LogicalDiskToPartitionName = "Win32_LogicalDiskToPartition";
        private const string DiskDriveToDiskPartitionName = "Win32_DiskDriveToDiskPartition";
        private const string EncryptableVolumeName = "Win32_EncryptableVolume";

        // the drive type map, link https://learn.microsoft.com/en-us/windows/desktop/cimwin32prov/win32-logicaldisk to mor detail
        private readonly IReadOnlyDictionary<uint, DriveType> DriveTypeDict = new Dictionary<uint, DriveType>()
        {
            { 1 , DriveType.NoRootDirectory},
            { 2 , DriveType.RemovableDisk},
            { 3 , DriveType.LocalDisk},
            { 4 , DriveType.NetworkDrive},
            { 5 , DriveType.CompactDisk},
            { 6 , DriveType.Ramdisk},
            { 7 , DriveType.Other}
        };

        /// <summary>
        /// Code 6 maps to ConversionReservedId, the same value UpdateEncryptableVolume uses for
        /// unmapped codes, so code 6 cannot be told apart from an unknown code.
        /// </summary>
        private readonly IReadOnlyDictionary<uint, ConversionState> ConversionStateDict = new Dictionary<uint, ConversionState>()
        {
            {0, ConversionState.FullyDecrypted},
            {1, ConversionState.FullyEncrypted},
            {2, ConversionState.EncryptionInProgress},
            {3, ConversionState.DecryptionInProgress},
            {4, ConversionState.EncryptionPaused},
            {5, ConversionState.DecryptionPaused},
            {6, ConversionState.ConversionReservedId}
        };

        /// <summary>
        /// Only codes 0 and 1 are mapped, and UpdateEncryptableVolume falls back to
        /// UnknownProtection for any other code.
        /// </summary>
        private readonly IReadOnlyDictionary<uint, ProtectionState> ProtectionStateDict = new Dictionary<uint, ProtectionState>()
        {
            {0, ProtectionState.Unprotected},
            {1, ProtectionState.Protected}
        };

        /// <summary>
        /// Covers codes 0 to 22 of the logical disk MediaType. ExternalHardDiskMedia is not in this
        /// table and is set only by CheckRemovableStatus, from the disk drive's string MediaType.
        /// </summary>
        private readonly IReadOnlyDictionary<uint, MediaTypeState> MediaTypeStateDict = new Dictionary<uint, MediaTypeState>()
        {
            {0 , MediaTypeState.UnknownMediaType},
            {1 , MediaTypeState.FloppyDisk5Inch1Pt2Mb512BytesSector},
            {2 , MediaTypeState.FloppyDisk3Inch1Pt44Mb512BytesSector},
            {3 , MediaTypeState.FloppyDisk3Inch2Pt88Mb512BytesSector},
            {4 , MediaTypeState.FloppyDisk3Inch20Pt8Mb512BytesSector},
            {5 , MediaTypeState.FloppyDisk3Inch720Kb512BytesSector},
            {6 , MediaTypeState.FloppyDisk5Inch360Kb512BytesSector},
            {7 , MediaTypeState.FloppyDisk5Inch320Kb512BytesSector},
            {8 , MediaTypeState.FloppyDisk5Inch320Kb1024BytesSector},
            {9 , MediaTypeState.FloppyDisk5Inch180Kb512BytesSector},
            {10 , MediaTypeState.FloppyDisk5Inch160Kb512BytesSector},
            {11 , MediaTypeState.RemovableMedia},
            {12 , MediaTypeState.FixedHardDiskMedia},
            {13 , MediaTypeState.FloppyDisk3Inch120Mb512BytesSector},
            {14 , MediaTypeState.FloppyDisk3Inch640Kb512BytesSector},
            {15 , MediaTypeState.FloppyDisk5Inch640Kb512BytesSector},
            {16 , MediaTypeState.FloppyDisk5Inch720Kb512BytesSector},
            {17 , MediaTypeState.FloppyDisk3Inch1Pt2Mb512BytesSector},
            {18 , MediaTypeState.FloppyDisk3Inch1Pt23Mb1024BytesSector},
            {19 , MediaTypeState.FloppyDisk5Inch1Pt23Mb1024BytesSector},
            {20 , MediaTypeState.FloppyDisk3Inch128Mb512BytesSector},
            {21 , MediaTypeState.FloppyDisk3Inch230Mb512BytesSector},
            {22 , MediaTypeState.FloppyDisk8Inch256Kb128BytesSector}
        };

        private readonly IDtpLog _log;

        /// <summary>
        /// The same log is handed to the base class and kept for the error and debug messages
        /// written by every method here.
        /// </summary>
        public LogicalDriveStaticRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }

        /// <summary>
        /// Looks up the Win32_EncryptableVolume entry whose DriveLetter equals drive.Name, such as
        /// "C:". On any failure it returns early and leaves the ConversionReservedId and
        /// UnknownProtection defaults set by CreateLogicalDriveStaticEx.
        /// </summary>
        private void UpdateEncryptableVolume(LogicalDriveStaticInfo drive, Dictionary<string, List<ManagementObject>> managementObjectDict)
        {
            try
            {
                if (!managementObjectDict.ContainsKey(EncryptableVolumeName))
                {
                    _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(UpdateEncryptableVolume)}: the {EncryptableVolumeName} query data is empty");
                    return;
                }

                // This is exact, case-sensitive string equality, and only the first matching
                // volume is used. A volume with no DriveLetter yields null, so it never matches a
                // drive that has a name.
                var m = managementObjectDict[EncryptableVolumeName].Where((obj) => drive.Name == obj.GetValueOrDefault("DriveLetter", null as string)).FirstOrDefault();
                if (m == null)
                {
                    _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(UpdateEncryptableVolume)}: unable to obtain {drive.Name} encryption type");
                    return;
                }

                // A missing ConversionStatus reads as 0 and so reports FullyDecrypted, while
                // a value outside 0 to 5 becomes ConversionReservedId.
                drive.ConversionStatus = ConversionStateDict.TryGetValue(m.GetValueOrDefault("ConversionStatus", (uint)0), out var conversionState) ? conversionState : ConversionState.ConversionReservedId;
                // A missing ProtectionStatus reads as 0 and so reports Unprotected. Only a value
                // outside 0 and 1 gives UnknownProtection.
                drive.ProtectionStatus = ProtectionStateDict.TryGetValue(m.GetValueOrDefault("ProtectionStatus", (uint)0), out var protectionState) ? protectionState : ProtectionState.UnknownProtection;
            }
            catch (Exception exception)
            {
                // The exception is swallowed so that an encryption lookup failure keeps the drive
                // with its default states instead of dropping it.
                _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(UpdateEncryptableVolume)}: An exception occurred while updating encryptable volume: {exception}");
            }
        }

        /// <summary>
        /// Walks two WMI associations to find the physical disk behind the drive.
        /// Win32_LogicalDiskToPartition links the drive to a partition path,
        /// Win32_DiskDriveToDiskPartition links that partition to a disk drive path, and that path
        /// is matched against each Win32_DiskDrive DeviceID. It may change Type, Description and
        /// MediaType, and on any lookup failure it leaves the drive unchanged.
        /// </summary>
        private void CheckRemovableStatus(LogicalDriveStaticInfo drive, Dictionary<string, List<ManagementObject>> managementObjectDict)
        {
            try
            {
                var dependence = new List<string>() { LogicalDiskToPartitionName, DiskDriveToDiskPartitionName, DiskDriveName };
                // Finds the first required class that is missing from the dictionary. A null
                // result means all three are present, so the string check below only fires when
                // one is absent.
                var emptyDependence = dependence.Where((obj) => !managementObjectDict.ContainsKey(obj)).FirstOrDefault();
                if (!string.IsNullOrEmpty(emptyDependence))
                {
                    _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(CheckRemovableStatus)}: the {emptyDependence} query data is empty");
                    return;
                }

                // get Antecedent for LogicalDiskToPartition based on Dependent informations
                var antecedentOfLogicalDiskToPartition = managementObjectDict[LogicalDiskToPartitionName].Where((obj) => obj.GetValueOrDefault("Dependent", null as string)?.LastIndexOf($"\"{drive.Name}\"") >= 0)
                    .Select((obj) => obj.GetValueOrDefault("Antecedent", null as string)).FirstOrDefault();
                if (string.IsNullOrEmpty(antecedentOfLogicalDiskToPartition))
                {
                    _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(CheckRemovableStatus)}: can not find {drive.Name} in LogicalDiskToPartition results");
                    return;
                }

                // get Antecedent for DiskDriveToDiskPartition based on Dependent informations
                var antecedentOfDiskDriveToDiskPartition = managementObjectDict[DiskDriveToDiskPartitionName].Where((obj) => obj.GetValueOrDefault("Dependent", null as string) == antecedentOfLogicalDiskToPartition)
                    .Select((obj) => obj.GetValueOrDefault("Antecedent", null as string)?.Replace("\\\\", "\\")).FirstOrDefault();
                if (string.IsNullOrEmpty(antecedentOfDiskDriveToDiskPartition))
                {
                    _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(CheckRemovableStatus)}: can not find {antecedentOfLogicalDiskToPartition} in DiskDriveToDiskPartition results");
                    return;
                }

                // The loop does not stop at the first hit, so every disk drive whose DeviceID
                // appears in the path applies its changes in turn.
                foreach (var m in managementObjectDict[DiskDriveName])
                {
                    if (antecedentOfDiskDriveToDiskPartition.LastIndexOf($"\"{m.GetValueOrDefault("DeviceID", null as string)}\"") >= 0)
                    {
                        // The comparison is case-insensitive through ToUpper, and it overrides
                        // whatever MediaType the logical disk code produced.
                        if (m.GetValueOrDefault("MediaType", null as string)?.ToUpper() == "EXTERNAL HARD DISK MEDIA")
                        {
                            drive.MediaType = MediaTypeState.ExternalHardDiskMedia;
                        }

                        // This check is case-sensitive, and it overrides Type even when
                        // DriveTypeDict gave LocalDisk. For example, a USB disk reported with code
                        // 3 becomes RemovableDisk.
                        if (m.GetValueOrDefault("InterfaceType", null as string) == "USB")
                        {
                            drive.Type = DriveType.RemovableDisk;
                            drive.Description = "Removable Disk";
                            // RemovableMedia is filled in only when nothing more specific is set.
                            // A fixed disk that mapped to FixedHardDiskMedia from code 12, or a
                            // disk set to ExternalHardDiskMedia above, keeps that value.
                            if (drive.MediaType == MediaTypeState.UnknownMediaType)
                            {
                                drive.MediaType = MediaTypeState.RemovableMedia;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(CheckRemovableStatus)}: An exception occurred while checking removable status: {exception}");
            }
        }

        /// <summary>
        /// Returns null for a drive with an empty name or when any exception is thrown, and
        /// GetAllDrives skips such a drive.
        /// </summary>
        private LogicalDriveStaticEx CreateLogicalDriveStaticEx(ManagementObject m, Dictionary<string, List<ManagementObject>> managementObjectDict)
        {
            LogicalDriveStaticEx ret;
            try
            {
                var name = m.GetValueOrDefault("Name", null as string);
                if (string.IsNullOrEmpty(name))
                {
                    _log.Error("Failure during the collection of Logical Drives.").Debug($"Somehow the name of this drive is empty or null, cannot proceed.");
                    return null;
                }

                // InstanceId drops the last character of the name, so "C:" gives "LogicalDrive_C".
                // Missing numeric properties read as 0, and DriveType 0 is not mapped, so it
                // becomes UnknownDrive. The encryption fields start at their fallback values so
                // that a failed UpdateEncryptableVolume leaves them as unknown.
                ret = new LogicalDriveStaticEx
                {
                    InstanceId = $"LogicalDrive_{name.Substring(0, name.Length - 1)}",
                    CollectionTime = DateTimeOffset.UtcNow,
                    Drive = new LogicalDriveStaticInfo
                    {
                        Name = name,
                        Type = DriveTypeDict.TryGetValue(m.GetValueOrDefault("DriveType", (uint)0), out var type) ? type : DriveType.UnknownDrive,
                        TotalSizeInMB = m.GetValueOrDefault("Size", 0UL) / OneMegaByte,
                        ConversionStatus = ConversionState.ConversionReservedId,
                        ProtectionStatus = ProtectionState.UnknownProtection,
                        SerialNumber = m.GetValueOrDefault("VolumeSerialNumber", null as string),
                        Description = m.GetValueOrDefault("Description", null as string),
                        VolumeName = m.GetValueOrDefault("VolumeName", null as string),
                        IsCompressed = m.GetValueOrDefault("Compressed", false),
                        Access = m.GetValueOrDefault("Access", (uint)0),
                        FileSystem = m.GetValueOrDefault("FileSystem", null as string),
                        IsQuotasDisabled = m.GetValueOrDefault("QuotasDisabled", false),
                        MaxComponentLength = m.GetValueOrDefault("MaximumComponentLength", (uint)0),
                        MediaType = MediaTypeStateDict.TryGetValue(m.GetValueOrDefault("MediaType", (uint)0), out var mediaType) ? mediaType : MediaTypeState.UnknownMediaType,
                        IsVolumeDirty = m.GetValueOrDefault("VolumeDirty", false),
                        DriveLetter = name
                    }
                };
                ret.Drive.Capability.Add("Drive Partition");

                // Both helpers must run after the initializer so that their results overwrite the
                // base values. They touch different fields, so their order relative to each other
                // does not change the result.
                UpdateEncryptableVolume(ret.Drive, managementObjectDict);
                CheckRemovableStatus(ret.Drive, managementObjectDict);
            }
            catch (Exception exception)
            {
                _log.Error("Failure during the collection of Logical Drives.").Debug($"{nameof(CreateLogicalDriveStaticEx)}: An exception occurred while creating {nameof(LogicalDriveStaticEx)} : {exception}");
                // This discards any partly built object, and the caller treats the null as a
                // skipped drive.
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Each assignment inside a using expression evaluates to the new WmiHelper, so all five
        /// helpers are disposed when the block exits, whether it returns or throws.
        /// </summary>
        public List<LogicalDriveStaticEx> GetAllDrives()
        {
            var wmiHelperDict = new Dictionary<string, WmiHelper>();
            var managementObjectDict = new Dictionary<string, List<ManagementObject>>();

            // The "." argument names the local machine. Encryptable volumes live in a separate
            // namespace from the other four classes.
            using (wmiHelperDict[LogicalDiskName] = new WmiHelper("Root\\CIMv2", LogicalDiskName, "."))
            using (wmiHelperDict[DiskDriveName] = new WmiHelper("Root\\CIMv2", DiskDriveName, "."))
            using (wmiHelperDict[LogicalDiskToPartitionName] = new WmiHelper("Root\\CIMv2", LogicalDiskToPartitionName, "."))
            using (wmiHelperDict[DiskDriveToDiskPartitionName] = new WmiHelper("Root\\CIMv2", DiskDriveToDiskPartitionName, "."))
            using (wmiHelperDict[EncryptableVolumeName] = new WmiHelper("Root\\CIMv2\\Security\\MicrosoftVolumeEncryption", EncryptableVolumeName, "."))
            {
                var ret = new List<LogicalDriveStaticEx>();
                foreach (var item in wmiHelperDict)
                {
                    // ToList reads each collection once, so the per-drive lookups scan these lists
                    // rather than querying WMI again. A missing helper or a null Collection
                    // produces null, and an empty result produces an empty list.
                    managementObjectDict[item.Key] = wmiHelperDict[item.Key]?.Collection?.OfType<ManagementObject>().ToList();
                    if (managementObjectDict[item.Key] == null)
                    {
                        _log.Error("Failure during the collection of Logical Drives.").Debug($"Unknown error during WMI query from {item.Key}");
                        // Throwing aborts the whole collection. An empty list is not an error
                        // here, and it only causes the per-drive lookups to log and keep their
                        // defaults.
                        throw new NotSupportedException($"Unknown error during WMI query from {item.Key}");
                    }
                }

                foreach (var logicalDisk in managementObjectDict[LogicalDiskName])
                {
                    var drive = CreateLogicalDriveStaticEx(logicalDisk, managementObjectDict);
                    // A drive that fails is skipped, so one bad logical disk does not fail the
                    // whole batch.
                    if (drive == null)
                    {
                        _log.Error("Failure during the collection of Logical Drives.").Trace($"{nameof(GetAllDrives)}: Fail to get this drive info, skip to next.");
                        continue;
                    }
                    ret.Add(drive);
                }
                return ret;
            }
        }
    }
}
