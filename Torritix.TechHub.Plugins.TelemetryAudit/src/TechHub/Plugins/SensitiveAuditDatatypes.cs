/*
 * Holds a fixed set of datatype identifiers, covering readings, analyses and alerts, and answers
 * whether a given identifier belongs to that set. Each name is turned into a DatatypeId through
 * DatatypeMetadataVault once, when the static set is built. After that, each check is only a hash
 * lookup against those stored identifiers. Callers need no setup and no call order. The set is
 * built the first time the class is touched, and it is never changed afterward.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Static and internal, so there is one shared set for the whole assembly and no instance
    /// state. Because nothing adds to or removes from the set after it is built, concurrent calls
    /// to IsSensitiveDatatype only read it.
    /// </summary>
    internal static class SensitiveAuditDatatypes
    {
        /// <summary>
        /// Built by the static initializer, which calls DatatypeMetadataVault.GetDatatypeId once
        /// per listed name. If any of those lookups throws, the class fails to initialize and every
        /// later use of it throws as well. If two names resolve to equal identifiers, the
        /// collection initializer's second Add returns false, so the set keeps one entry and no
        /// error is raised. Membership uses DatatypeId's own equality and hash code through the
        /// default comparer. To mark a new datatype as sensitive, add its name here. Nothing else
        /// consults the list.
        /// </summary>
        private static readonly HashSet<DatatypeId> _sensitiveDatatypes = new HashSet<DatatypeId>()
        {
            DatatypeMetadataVault.GetDatatypeId("BiosIqGenericEvent"),
            DatatypeMetadataVault.GetDatatypeId("CableInfo"),
            DatatypeMetadataVault.GetDatatypeId("CpuDynamicPowerData"),
            DatatypeMetadataVault.GetDatatypeId("CpuStaticPowerData"),
            DatatypeMetadataVault.GetDatatypeId("CpuThermalData"),
            DatatypeMetadataVault.GetDatatypeId("FanData"),
            DatatypeMetadataVault.GetDatatypeId("FreefallSensorInfo"),
            DatatypeMetadataVault.GetDatatypeId("FreefallSensorReading"),
            DatatypeMetadataVault.GetDatatypeId("SmiOccurrence"),
            DatatypeMetadataVault.GetDatatypeId("ThermalInfo"),
            DatatypeMetadataVault.GetDatatypeId("BatteryAnalysis"),
            DatatypeMetadataVault.GetDatatypeId("BiosIqGenericAnalysis"),
            DatatypeMetadataVault.GetDatatypeId("PackagePowerAnalysis"),
            DatatypeMetadataVault.GetDatatypeId("FanAnalysis"),
            DatatypeMetadataVault.GetDatatypeId("SmiDurationAnalysis"),
            DatatypeMetadataVault.GetDatatypeId("ThermalAnalysis"),
            DatatypeMetadataVault.GetDatatypeId("BatteryLargeDropCapacityAlert"),
            DatatypeMetadataVault.GetDatatypeId("BatteryLowRemainingCapacityAlert"),
            DatatypeMetadataVault.GetDatatypeId("BatteryModuleChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("BatteryPermanentFailureAlert"),
            DatatypeMetadataVault.GetDatatypeId("BatterySerialNumberChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("BatterySoftFailureAlert"),
            DatatypeMetadataVault.GetDatatypeId("BiosLedBiosLogAlert"),
            DatatypeMetadataVault.GetDatatypeId("BiosVersionChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("BluetoothMacChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("CableStatusChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("CpuHighActivityAlert"),
            DatatypeMetadataVault.GetDatatypeId("CpuHighTemperatureAlert"),
            DatatypeMetadataVault.GetDatatypeId("DesktopFanFailureAlert"),
            DatatypeMetadataVault.GetDatatypeId("EpsaScanFailureAlert"),
            DatatypeMetadataVault.GetDatatypeId("BsodAlert"),
            DatatypeMetadataVault.GetDatatypeId("WERBsodAlert"),
            DatatypeMetadataVault.GetDatatypeId("FreefallEventAlert"),
            DatatypeMetadataVault.GetDatatypeId("FreefallIncidentAlert"),
            DatatypeMetadataVault.GetDatatypeId("HighForcedShutDownAlert"),
            DatatypeMetadataVault.GetDatatypeId("HighSmiDurationAlert"),
            DatatypeMetadataVault.GetDatatypeId("LanMacChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("MemoryDimmChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("MemorySizeChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("ModernStandbyAlert"),
            DatatypeMetadataVault.GetDatatypeId("MotherboardChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("OperatingSystemChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("PagingHighActivityAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageDiskChangeDetectAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageHighProgramEraseCycleCountAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageHighReadActivityAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageHighReservedBlockCountsAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageHighTemperatureAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageHighWearLevelingCountAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageHighWriteActivityAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageIncreasedFreeFallAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageRawReadErrorRateCrossThresholdAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageReallocatedSectorCountCrossThresholdAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageReallocatedSectorCountIncreasedAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageReallocatedSectorCountTooHighAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageReliabilityAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageSpinUpTimeCrossThresholdAlert"),
            DatatypeMetadataVault.GetDatatypeId("StorageThermalHealthStatusAlert"),
            DatatypeMetadataVault.GetDatatypeId("SystemModelChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("ThermalTripAlert"),
            DatatypeMetadataVault.GetDatatypeId("WlanMacChangeAlert"),
            DatatypeMetadataVault.GetDatatypeId("WwanDeviceChangeAlert")
        };

        /// <summary>
        /// Returns true only when the identifier equals one resolved from the list above. An
        /// identifier for any unlisted datatype returns false. The lookup takes constant time on
        /// average and does not call the vault again.
        /// </summary>
        internal static bool IsSensitiveDatatype(DatatypeId datatypeId) => _sensitiveDatatypes.Contains(datatypeId);
    }
}
