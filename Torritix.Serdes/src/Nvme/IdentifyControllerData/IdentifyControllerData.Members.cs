#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  public sealed partial class IdentifyControllerData {
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<IdentifyControllerData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Nvme.ControllerDataReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IdentifyControllerData() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IdentifyControllerData(IdentifyControllerData other) : this() {
      pciVendorId_ = other.pciVendorId_;
      pciSubsystemVendorId_ = other.pciSubsystemVendorId_;
      serialNumber_ = other.serialNumber_;
      modelNumber_ = other.modelNumber_;
      firmwareRevision_ = other.firmwareRevision_;
      recommendedArbitrationBurst_ = other.recommendedArbitrationBurst_;
      ieeeOuiIdentifier_ = other.ieeeOuiIdentifier_;
      controllerMultiPathIoAndNamespaceSharingCap_ = other.controllerMultiPathIoAndNamespaceSharingCap_ != null ? other.controllerMultiPathIoAndNamespaceSharingCap_.Clone() : null;
      maxDataTransferSize_ = other.maxDataTransferSize_;
      controllerId_ = other.controllerId_;
      version_ = other.version_ != null ? other.version_.Clone() : null;
      rtd3ResumeLatency_ = other.rtd3ResumeLatency_;
      rtd3EntryLatency_ = other.rtd3EntryLatency_;
      optionalAsynchronousEventsSupported_ = other.optionalAsynchronousEventsSupported_ != null ? other.optionalAsynchronousEventsSupported_.Clone() : null;
      controllerAttributes_ = other.controllerAttributes_ != null ? other.controllerAttributes_.Clone() : null;
      readRecoveryLevelsSupported_ = other.readRecoveryLevelsSupported_ != null ? other.readRecoveryLevelsSupported_.Clone() : null;
      controllerType_ = other.controllerType_;
      fruGloballyUniqueIdentifier_ = other.fruGloballyUniqueIdentifier_;
      commandRetryDelayTime1_ = other.commandRetryDelayTime1_;
      commandRetryDelayTime2_ = other.commandRetryDelayTime2_;
      commandRetryDelayTime3_ = other.commandRetryDelayTime3_;
      optionalAdminCommandSupport_ = other.optionalAdminCommandSupport_ != null ? other.optionalAdminCommandSupport_.Clone() : null;
      abortCommandLimit_ = other.abortCommandLimit_;
      asynchronousEventRequestLimit_ = other.asynchronousEventRequestLimit_;
      firmwareUpdates_ = other.firmwareUpdates_ != null ? other.firmwareUpdates_.Clone() : null;
      logPageAttributes_ = other.logPageAttributes_ != null ? other.logPageAttributes_.Clone() : null;
      errorLogPageEntries_ = other.errorLogPageEntries_;
      numberOfPowerStatesSupport_ = other.numberOfPowerStatesSupport_;
      adminVendorSpecificCommandCfg_ = other.adminVendorSpecificCommandCfg_ != null ? other.adminVendorSpecificCommandCfg_.Clone() : null;
      autoPowerStateTransitionAttributes_ = other.autoPowerStateTransitionAttributes_ != null ? other.autoPowerStateTransitionAttributes_.Clone() : null;
      warningCompositeTemperatureThreshold_ = other.warningCompositeTemperatureThreshold_;
      criticalCompositeTemperatureThreshold_ = other.criticalCompositeTemperatureThreshold_;
      maxTimeForFirmwareActivation_ = other.maxTimeForFirmwareActivation_;
      hostMemoryBufferPreferredSize_ = other.hostMemoryBufferPreferredSize_;
      hostMemoryBufferMinSize_ = other.hostMemoryBufferMinSize_;
      totalNvmCapacity_ = other.totalNvmCapacity_;
      unallocatedNvmCapacity_ = other.unallocatedNvmCapacity_;
      replayProtectedMemoryBlockSupport_ = other.replayProtectedMemoryBlockSupport_ != null ? other.replayProtectedMemoryBlockSupport_.Clone() : null;
      extendedDeviceSelfTestTime_ = other.extendedDeviceSelfTestTime_;
      deviceSelfTestOptions_ = other.deviceSelfTestOptions_ != null ? other.deviceSelfTestOptions_.Clone() : null;
      firmwareUpdateGranularity_ = other.firmwareUpdateGranularity_;
      keepAliveSupport_ = other.keepAliveSupport_;
      hostControlledThermalMgmtAttributes_ = other.hostControlledThermalMgmtAttributes_ != null ? other.hostControlledThermalMgmtAttributes_.Clone() : null;
      minThermalMgmtTemperature_ = other.minThermalMgmtTemperature_;
      maxThermalMgmtTemperature_ = other.maxThermalMgmtTemperature_;
      sanitizeCap_ = other.sanitizeCap_ != null ? other.sanitizeCap_.Clone() : null;
      hostMemoryBufferMinDescriptorEntrySize_ = other.hostMemoryBufferMinDescriptorEntrySize_;
      hostMemoryMaxDescriptorsEntries_ = other.hostMemoryMaxDescriptorsEntries_;
      nvmSetIdentifierMax_ = other.nvmSetIdentifierMax_;
      enduranceGroupIdentifierMax_ = other.enduranceGroupIdentifierMax_;
      anaTransitionTime_ = other.anaTransitionTime_;
      asymmetricNamespaceAccessCap_ = other.asymmetricNamespaceAccessCap_ != null ? other.asymmetricNamespaceAccessCap_.Clone() : null;
      anaGroupIdentifierMax_ = other.anaGroupIdentifierMax_;
      numberOfAnaGroupIdentifiers_ = other.numberOfAnaGroupIdentifiers_;
      persistentEventLogSize_ = other.persistentEventLogSize_;
      submissionQueueEntrySize_ = other.submissionQueueEntrySize_ != null ? other.submissionQueueEntrySize_.Clone() : null;
      completionQueueEntrySize_ = other.completionQueueEntrySize_ != null ? other.completionQueueEntrySize_.Clone() : null;
      maxOutstandingCommands_ = other.maxOutstandingCommands_;
      numberOfNamespaces_ = other.numberOfNamespaces_;
      optionalNvmCommandSupport_ = other.optionalNvmCommandSupport_ != null ? other.optionalNvmCommandSupport_.Clone() : null;
      fusedOperationSupport_ = other.fusedOperationSupport_ != null ? other.fusedOperationSupport_.Clone() : null;
      formatNvmAttributes_ = other.formatNvmAttributes_ != null ? other.formatNvmAttributes_.Clone() : null;
      volatileWriteCache_ = other.volatileWriteCache_ != null ? other.volatileWriteCache_.Clone() : null;
      atomicWriteUnitNormal_ = other.atomicWriteUnitNormal_;
      atomicWriteUnitPowerFail_ = other.atomicWriteUnitPowerFail_;
      nvmVendorSpecificCommandCfg_ = other.nvmVendorSpecificCommandCfg_ != null ? other.nvmVendorSpecificCommandCfg_.Clone() : null;
      namespaceWriteProtectionCap_ = other.namespaceWriteProtectionCap_ != null ? other.namespaceWriteProtectionCap_.Clone() : null;
      atomicCompareAndWriteUnit_ = other.atomicCompareAndWriteUnit_;
      sglSupport_ = other.sglSupport_ != null ? other.sglSupport_.Clone() : null;
      maxNumberOfAllowedNamespaces_ = other.maxNumberOfAllowedNamespaces_;
      nvmSubsystemNvmeQualifiedName_ = other.nvmSubsystemNvmeQualifiedName_;
      powerStateDesc_ = other.powerStateDesc_.Clone();
      vendorSpecificInfo_ = other.vendorSpecificInfo_ != null ? other.vendorSpecificInfo_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IdentifyControllerData Clone() {
      return new IdentifyControllerData(this);
    }

    /// <summary>Field number for the "pci_vendor_id" field.</summary>
    public const int PciVendorIdFieldNumber = 1;

    private int pciVendorId_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int PciVendorId {
      get { return pciVendorId_; }
      set {
        pciVendorId_ = value;
      }
    }

    /// <summary>Field number for the "pci_subsystem_vendor_id" field.</summary>
    public const int PciSubsystemVendorIdFieldNumber = 2;

    private int pciSubsystemVendorId_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int PciSubsystemVendorId {
      get { return pciSubsystemVendorId_; }
      set {
        pciSubsystemVendorId_ = value;
      }
    }

    /// <summary>Field number for the "serial_number" field.</summary>
    public const int SerialNumberFieldNumber = 3;

    private string serialNumber_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SerialNumber {
      get { return serialNumber_; }
      set {
        serialNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "model_number" field.</summary>
    public const int ModelNumberFieldNumber = 4;

    private string modelNumber_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ModelNumber {
      get { return modelNumber_; }
      set {
        modelNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "firmware_revision" field.</summary>
    public const int FirmwareRevisionFieldNumber = 5;

    private string firmwareRevision_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string FirmwareRevision {
      get { return firmwareRevision_; }
      set {
        firmwareRevision_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "recommended_arbitration_burst" field.</summary>
    public const int RecommendedArbitrationBurstFieldNumber = 6;

    private int recommendedArbitrationBurst_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int RecommendedArbitrationBurst {
      get { return recommendedArbitrationBurst_; }
      set {
        recommendedArbitrationBurst_ = value;
      }
    }

    /// <summary>Field number for the "ieee_oui_identifier" field.</summary>
    public const int IeeeOuiIdentifierFieldNumber = 7;

    private int ieeeOuiIdentifier_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int IeeeOuiIdentifier {
      get { return ieeeOuiIdentifier_; }
      set {
        ieeeOuiIdentifier_ = value;
      }
    }

    /// <summary>Field number for the "controller_multi_path_io_and_namespace_sharing_cap" field.</summary>
    public const int ControllerMultiPathIoAndNamespaceSharingCapFieldNumber = 8;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ControllerMultiPathIoAndNamespaceSharingCap controllerMultiPathIoAndNamespaceSharingCap_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ControllerMultiPathIoAndNamespaceSharingCap ControllerMultiPathIoAndNamespaceSharingCap {
      get { return controllerMultiPathIoAndNamespaceSharingCap_; }
      set {
        controllerMultiPathIoAndNamespaceSharingCap_ = value;
      }
    }

    /// <summary>Field number for the "max_data_transfer_size" field.</summary>
    public const int MaxDataTransferSizeFieldNumber = 9;

    private int maxDataTransferSize_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int MaxDataTransferSize {
      get { return maxDataTransferSize_; }
      set {
        maxDataTransferSize_ = value;
      }
    }

    /// <summary>Field number for the "controller_id" field.</summary>
    public const int ControllerIdFieldNumber = 10;

    private int controllerId_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ControllerId {
      get { return controllerId_; }
      set {
        controllerId_ = value;
      }
    }

    /// <summary>Field number for the "version" field.</summary>
    public const int VersionFieldNumber = 11;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.Version version_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.Version Version {
      get { return version_; }
      set {
        version_ = value;
      }
    }

    /// <summary>Field number for the "rtd3_resume_latency" field.</summary>
    public const int Rtd3ResumeLatencyFieldNumber = 12;

    private uint rtd3ResumeLatency_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Rtd3ResumeLatency {
      get { return rtd3ResumeLatency_; }
      set {
        rtd3ResumeLatency_ = value;
      }
    }

    /// <summary>Field number for the "rtd3_entry_latency" field.</summary>
    public const int Rtd3EntryLatencyFieldNumber = 13;

    private uint rtd3EntryLatency_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Rtd3EntryLatency {
      get { return rtd3EntryLatency_; }
      set {
        rtd3EntryLatency_ = value;
      }
    }

    /// <summary>Field number for the "optional_asynchronous_events_supported" field.</summary>
    public const int OptionalAsynchronousEventsSupportedFieldNumber = 14;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalAsynchronousEventsSupported optionalAsynchronousEventsSupported_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalAsynchronousEventsSupported OptionalAsynchronousEventsSupported {
      get { return optionalAsynchronousEventsSupported_; }
      set {
        optionalAsynchronousEventsSupported_ = value;
      }
    }

    /// <summary>Field number for the "controller_attributes" field.</summary>
    public const int ControllerAttributesFieldNumber = 15;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ControllerAttributes controllerAttributes_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ControllerAttributes ControllerAttributes {
      get { return controllerAttributes_; }
      set {
        controllerAttributes_ = value;
      }
    }

    /// <summary>Field number for the "read_recovery_levels_supported" field.</summary>
    public const int ReadRecoveryLevelsSupportedFieldNumber = 16;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ReadRecoveryLevelsSupported readRecoveryLevelsSupported_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ReadRecoveryLevelsSupported ReadRecoveryLevelsSupported {
      get { return readRecoveryLevelsSupported_; }
      set {
        readRecoveryLevelsSupported_ = value;
      }
    }

    /// <summary>Field number for the "controller_type" field.</summary>
    public const int ControllerTypeFieldNumber = 20;

    private int controllerType_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ControllerType {
      get { return controllerType_; }
      set {
        controllerType_ = value;
      }
    }

    /// <summary>Field number for the "fru_globally_unique_identifier" field.</summary>
    public const int FruGloballyUniqueIdentifierFieldNumber = 21;

    private pb::ByteString fruGloballyUniqueIdentifier_ = pb::ByteString.Empty;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString FruGloballyUniqueIdentifier {
      get { return fruGloballyUniqueIdentifier_; }
      set {
        fruGloballyUniqueIdentifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "command_retry_delay_time_1" field.</summary>
    public const int CommandRetryDelayTime1FieldNumber = 22;

    private int commandRetryDelayTime1_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CommandRetryDelayTime1 {
      get { return commandRetryDelayTime1_; }
      set {
        commandRetryDelayTime1_ = value;
      }
    }

    /// <summary>Field number for the "command_retry_delay_time_2" field.</summary>
    public const int CommandRetryDelayTime2FieldNumber = 23;

    private int commandRetryDelayTime2_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CommandRetryDelayTime2 {
      get { return commandRetryDelayTime2_; }
      set {
        commandRetryDelayTime2_ = value;
      }
    }

    /// <summary>Field number for the "command_retry_delay_time_3" field.</summary>
    public const int CommandRetryDelayTime3FieldNumber = 24;

    private int commandRetryDelayTime3_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CommandRetryDelayTime3 {
      get { return commandRetryDelayTime3_; }
      set {
        commandRetryDelayTime3_ = value;
      }
    }

    /// <summary>Field number for the "optional_admin_command_support" field.</summary>
    public const int OptionalAdminCommandSupportFieldNumber = 147;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalAdminCommandSupport optionalAdminCommandSupport_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalAdminCommandSupport OptionalAdminCommandSupport {
      get { return optionalAdminCommandSupport_; }
      set {
        optionalAdminCommandSupport_ = value;
      }
    }

    /// <summary>Field number for the "abort_command_limit" field.</summary>
    public const int AbortCommandLimitFieldNumber = 148;

    private int abortCommandLimit_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AbortCommandLimit {
      get { return abortCommandLimit_; }
      set {
        abortCommandLimit_ = value;
      }
    }

    /// <summary>Field number for the "asynchronous_event_request_limit" field.</summary>
    public const int AsynchronousEventRequestLimitFieldNumber = 149;

    private int asynchronousEventRequestLimit_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AsynchronousEventRequestLimit {
      get { return asynchronousEventRequestLimit_; }
      set {
        asynchronousEventRequestLimit_ = value;
      }
    }

    /// <summary>Field number for the "firmware_updates" field.</summary>
    public const int FirmwareUpdatesFieldNumber = 150;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FirmwareUpdates firmwareUpdates_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FirmwareUpdates FirmwareUpdates {
      get { return firmwareUpdates_; }
      set {
        firmwareUpdates_ = value;
      }
    }

    /// <summary>Field number for the "log_page_attributes" field.</summary>
    public const int LogPageAttributesFieldNumber = 151;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.LogPageAttributes logPageAttributes_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.LogPageAttributes LogPageAttributes {
      get { return logPageAttributes_; }
      set {
        logPageAttributes_ = value;
      }
    }

    /// <summary>Field number for the "error_log_page_entries" field.</summary>
    public const int ErrorLogPageEntriesFieldNumber = 152;

    private int errorLogPageEntries_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ErrorLogPageEntries {
      get { return errorLogPageEntries_; }
      set {
        errorLogPageEntries_ = value;
      }
    }

    /// <summary>Field number for the "number_of_power_states_support" field.</summary>
    public const int NumberOfPowerStatesSupportFieldNumber = 153;

    private int numberOfPowerStatesSupport_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int NumberOfPowerStatesSupport {
      get { return numberOfPowerStatesSupport_; }
      set {
        numberOfPowerStatesSupport_ = value;
      }
    }

    /// <summary>Field number for the "admin_vendor_specific_commandCfg" field.</summary>
    public const int AdminVendorSpecificCommandCfgFieldNumber = 154;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AdminVendorSpecificCommandCfg adminVendorSpecificCommandCfg_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AdminVendorSpecificCommandCfg AdminVendorSpecificCommandCfg {
      get { return adminVendorSpecificCommandCfg_; }
      set {
        adminVendorSpecificCommandCfg_ = value;
      }
    }

    /// <summary>Field number for the "auto_power_state_transition_attributes" field.</summary>
    public const int AutoPowerStateTransitionAttributesFieldNumber = 155;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AutoPowerStateTransitionAttributes autoPowerStateTransitionAttributes_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AutoPowerStateTransitionAttributes AutoPowerStateTransitionAttributes {
      get { return autoPowerStateTransitionAttributes_; }
      set {
        autoPowerStateTransitionAttributes_ = value;
      }
    }

    /// <summary>Field number for the "warning_composite_temperature_threshold" field.</summary>
    public const int WarningCompositeTemperatureThresholdFieldNumber = 156;

    private int warningCompositeTemperatureThreshold_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int WarningCompositeTemperatureThreshold {
      get { return warningCompositeTemperatureThreshold_; }
      set {
        warningCompositeTemperatureThreshold_ = value;
      }
    }

    /// <summary>Field number for the "critical_composite_temperature_threshold" field.</summary>
    public const int CriticalCompositeTemperatureThresholdFieldNumber = 157;

    private int criticalCompositeTemperatureThreshold_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CriticalCompositeTemperatureThreshold {
      get { return criticalCompositeTemperatureThreshold_; }
      set {
        criticalCompositeTemperatureThreshold_ = value;
      }
    }

    /// <summary>Field number for the "max_time_for_firmware_activation" field.</summary>
    public const int MaxTimeForFirmwareActivationFieldNumber = 158;

    private int maxTimeForFirmwareActivation_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int MaxTimeForFirmwareActivation {
      get { return maxTimeForFirmwareActivation_; }
      set {
        maxTimeForFirmwareActivation_ = value;
      }
    }

    /// <summary>Field number for the "host_memory_buffer_preferred_size" field.</summary>
    public const int HostMemoryBufferPreferredSizeFieldNumber = 159;

    private uint hostMemoryBufferPreferredSize_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint HostMemoryBufferPreferredSize {
      get { return hostMemoryBufferPreferredSize_; }
      set {
        hostMemoryBufferPreferredSize_ = value;
      }
    }

    /// <summary>Field number for the "host_memory_buffer_min_size" field.</summary>
    public const int HostMemoryBufferMinSizeFieldNumber = 160;

    private uint hostMemoryBufferMinSize_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint HostMemoryBufferMinSize {
      get { return hostMemoryBufferMinSize_; }
      set {
        hostMemoryBufferMinSize_ = value;
      }
    }

    /// <summary>Field number for the "total_nvm_capacity" field.</summary>
    public const int TotalNvmCapacityFieldNumber = 161;

    private pb::ByteString totalNvmCapacity_ = pb::ByteString.Empty;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString TotalNvmCapacity {
      get { return totalNvmCapacity_; }
      set {
        totalNvmCapacity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "unallocated_nvm_capacity" field.</summary>
    public const int UnallocatedNvmCapacityFieldNumber = 162;

    private pb::ByteString unallocatedNvmCapacity_ = pb::ByteString.Empty;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString UnallocatedNvmCapacity {
      get { return unallocatedNvmCapacity_; }
      set {
        unallocatedNvmCapacity_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "replay_protected_memory_block_support" field.</summary>
    public const int ReplayProtectedMemoryBlockSupportFieldNumber = 163;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ReplayProtectedMemoryBlockSupport replayProtectedMemoryBlockSupport_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ReplayProtectedMemoryBlockSupport ReplayProtectedMemoryBlockSupport {
      get { return replayProtectedMemoryBlockSupport_; }
      set {
        replayProtectedMemoryBlockSupport_ = value;
      }
    }

    /// <summary>Field number for the "extended_device_self_test_time" field.</summary>
    public const int ExtendedDeviceSelfTestTimeFieldNumber = 164;

    private int extendedDeviceSelfTestTime_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ExtendedDeviceSelfTestTime {
      get { return extendedDeviceSelfTestTime_; }
      set {
        extendedDeviceSelfTestTime_ = value;
      }
    }

    /// <summary>Field number for the "device_self_test_options" field.</summary>
    public const int DeviceSelfTestOptionsFieldNumber = 165;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.DeviceSelfTestOptions deviceSelfTestOptions_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.DeviceSelfTestOptions DeviceSelfTestOptions {
      get { return deviceSelfTestOptions_; }
      set {
        deviceSelfTestOptions_ = value;
      }
    }

    /// <summary>Field number for the "firmware_update_granularity" field.</summary>
    public const int FirmwareUpdateGranularityFieldNumber = 166;

    private int firmwareUpdateGranularity_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int FirmwareUpdateGranularity {
      get { return firmwareUpdateGranularity_; }
      set {
        firmwareUpdateGranularity_ = value;
      }
    }

    /// <summary>Field number for the "keep_alive_support" field.</summary>
    public const int KeepAliveSupportFieldNumber = 167;

    private int keepAliveSupport_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int KeepAliveSupport {
      get { return keepAliveSupport_; }
      set {
        keepAliveSupport_ = value;
      }
    }

    /// <summary>Field number for the "host_controlled_thermal_mgmt_attributes" field.</summary>
    public const int HostControlledThermalMgmtAttributesFieldNumber = 168;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.HostControlledThermalMgmtAttributes hostControlledThermalMgmtAttributes_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.HostControlledThermalMgmtAttributes HostControlledThermalMgmtAttributes {
      get { return hostControlledThermalMgmtAttributes_; }
      set {
        hostControlledThermalMgmtAttributes_ = value;
      }
    }

    /// <summary>Field number for the "min_thermal_mgmt_temperature" field.</summary>
    public const int MinThermalMgmtTemperatureFieldNumber = 169;

    private int minThermalMgmtTemperature_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int MinThermalMgmtTemperature {
      get { return minThermalMgmtTemperature_; }
      set {
        minThermalMgmtTemperature_ = value;
      }
    }

    /// <summary>Field number for the "max_thermal_mgmt_temperature" field.</summary>
    public const int MaxThermalMgmtTemperatureFieldNumber = 170;

    private int maxThermalMgmtTemperature_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int MaxThermalMgmtTemperature {
      get { return maxThermalMgmtTemperature_; }
      set {
        maxThermalMgmtTemperature_ = value;
      }
    }

    /// <summary>Field number for the "sanitize_cap" field.</summary>
    public const int SanitizeCapFieldNumber = 171;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SanitizeCap sanitizeCap_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SanitizeCap SanitizeCap {
      get { return sanitizeCap_; }
      set {
        sanitizeCap_ = value;
      }
    }

    /// <summary>Field number for the "host_memory_buffer_min_descriptor_entry_size" field.</summary>
    public const int HostMemoryBufferMinDescriptorEntrySizeFieldNumber = 172;

    private uint hostMemoryBufferMinDescriptorEntrySize_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint HostMemoryBufferMinDescriptorEntrySize {
      get { return hostMemoryBufferMinDescriptorEntrySize_; }
      set {
        hostMemoryBufferMinDescriptorEntrySize_ = value;
      }
    }

    /// <summary>Field number for the "host_memory_max_descriptors_entries" field.</summary>
    public const int HostMemoryMaxDescriptorsEntriesFieldNumber = 173;

    private int hostMemoryMaxDescriptorsEntries_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int HostMemoryMaxDescriptorsEntries {
      get { return hostMemoryMaxDescriptorsEntries_; }
      set {
        hostMemoryMaxDescriptorsEntries_ = value;
      }
    }

    /// <summary>Field number for the "nvm_set_identifier_max" field.</summary>
    public const int NvmSetIdentifierMaxFieldNumber = 174;

    private int nvmSetIdentifierMax_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int NvmSetIdentifierMax {
      get { return nvmSetIdentifierMax_; }
      set {
        nvmSetIdentifierMax_ = value;
      }
    }

    /// <summary>Field number for the "endurance_group_identifier_max" field.</summary>
    public const int EnduranceGroupIdentifierMaxFieldNumber = 175;

    private int enduranceGroupIdentifierMax_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int EnduranceGroupIdentifierMax {
      get { return enduranceGroupIdentifierMax_; }
      set {
        enduranceGroupIdentifierMax_ = value;
      }
    }

    /// <summary>Field number for the "ana_transition_time" field.</summary>
    public const int AnaTransitionTimeFieldNumber = 176;

    private int anaTransitionTime_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AnaTransitionTime {
      get { return anaTransitionTime_; }
      set {
        anaTransitionTime_ = value;
      }
    }

    /// <summary>Field number for the "asymmetric_namespace_access_cap" field.</summary>
    public const int AsymmetricNamespaceAccessCapFieldNumber = 177;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AsymmetricNamespaceAccessCap asymmetricNamespaceAccessCap_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AsymmetricNamespaceAccessCap AsymmetricNamespaceAccessCap {
      get { return asymmetricNamespaceAccessCap_; }
      set {
        asymmetricNamespaceAccessCap_ = value;
      }
    }

    /// <summary>Field number for the "ana_group_identifier_max" field.</summary>
    public const int AnaGroupIdentifierMaxFieldNumber = 178;

    private uint anaGroupIdentifierMax_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint AnaGroupIdentifierMax {
      get { return anaGroupIdentifierMax_; }
      set {
        anaGroupIdentifierMax_ = value;
      }
    }

    /// <summary>Field number for the "number_of_ana_group_identifiers" field.</summary>
    public const int NumberOfAnaGroupIdentifiersFieldNumber = 179;

    private uint numberOfAnaGroupIdentifiers_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint NumberOfAnaGroupIdentifiers {
      get { return numberOfAnaGroupIdentifiers_; }
      set {
        numberOfAnaGroupIdentifiers_ = value;
      }
    }

    /// <summary>Field number for the "persistent_event_log_size" field.</summary>
    public const int PersistentEventLogSizeFieldNumber = 180;

    private ulong persistentEventLogSize_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong PersistentEventLogSize {
      get { return persistentEventLogSize_; }
      set {
        persistentEventLogSize_ = value;
      }
    }

    /// <summary>Field number for the "submission_queue_entry_size" field.</summary>
    public const int SubmissionQueueEntrySizeFieldNumber = 337;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SubmissionQueueEntrySize submissionQueueEntrySize_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SubmissionQueueEntrySize SubmissionQueueEntrySize {
      get { return submissionQueueEntrySize_; }
      set {
        submissionQueueEntrySize_ = value;
      }
    }

    /// <summary>Field number for the "completion_queue_entry_size" field.</summary>
    public const int CompletionQueueEntrySizeFieldNumber = 338;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.CompletionQueueEntrySize completionQueueEntrySize_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.CompletionQueueEntrySize CompletionQueueEntrySize {
      get { return completionQueueEntrySize_; }
      set {
        completionQueueEntrySize_ = value;
      }
    }

    /// <summary>Field number for the "max_outstanding_commands" field.</summary>
    public const int MaxOutstandingCommandsFieldNumber = 339;

    private int maxOutstandingCommands_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int MaxOutstandingCommands {
      get { return maxOutstandingCommands_; }
      set {
        maxOutstandingCommands_ = value;
      }
    }

    /// <summary>Field number for the "number_of_namespaces" field.</summary>
    public const int NumberOfNamespacesFieldNumber = 340;

    private uint numberOfNamespaces_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint NumberOfNamespaces {
      get { return numberOfNamespaces_; }
      set {
        numberOfNamespaces_ = value;
      }
    }

    /// <summary>Field number for the "optional_nvm_command_support" field.</summary>
    public const int OptionalNvmCommandSupportFieldNumber = 341;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalNvmCommandSupport optionalNvmCommandSupport_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalNvmCommandSupport OptionalNvmCommandSupport {
      get { return optionalNvmCommandSupport_; }
      set {
        optionalNvmCommandSupport_ = value;
      }
    }

    /// <summary>Field number for the "fused_operation_support" field.</summary>
    public const int FusedOperationSupportFieldNumber = 342;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FusedOperationSupport fusedOperationSupport_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FusedOperationSupport FusedOperationSupport {
      get { return fusedOperationSupport_; }
      set {
        fusedOperationSupport_ = value;
      }
    }

    /// <summary>Field number for the "format_nvm_attributes" field.</summary>
    public const int FormatNvmAttributesFieldNumber = 343;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FormatNvmAttributes formatNvmAttributes_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FormatNvmAttributes FormatNvmAttributes {
      get { return formatNvmAttributes_; }
      set {
        formatNvmAttributes_ = value;
      }
    }

    /// <summary>Field number for the "volatile_write_cache" field.</summary>
    public const int VolatileWriteCacheFieldNumber = 344;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VolatileWriteCache volatileWriteCache_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VolatileWriteCache VolatileWriteCache {
      get { return volatileWriteCache_; }
      set {
        volatileWriteCache_ = value;
      }
    }

    /// <summary>Field number for the "atomic_write_unit_normal" field.</summary>
    public const int AtomicWriteUnitNormalFieldNumber = 345;

    private int atomicWriteUnitNormal_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AtomicWriteUnitNormal {
      get { return atomicWriteUnitNormal_; }
      set {
        atomicWriteUnitNormal_ = value;
      }
    }

    /// <summary>Field number for the "atomic_write_unit_power_fail" field.</summary>
    public const int AtomicWriteUnitPowerFailFieldNumber = 346;

    private int atomicWriteUnitPowerFail_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AtomicWriteUnitPowerFail {
      get { return atomicWriteUnitPowerFail_; }
      set {
        atomicWriteUnitPowerFail_ = value;
      }
    }

    /// <summary>Field number for the "nvm_vendor_specific_command_cfg" field.</summary>
    public const int NvmVendorSpecificCommandCfgFieldNumber = 347;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.NvmVendorSpecificCommandCfg nvmVendorSpecificCommandCfg_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.NvmVendorSpecificCommandCfg NvmVendorSpecificCommandCfg {
      get { return nvmVendorSpecificCommandCfg_; }
      set {
        nvmVendorSpecificCommandCfg_ = value;
      }
    }

    /// <summary>Field number for the "namespace_write_protection_cap" field.</summary>
    public const int NamespaceWriteProtectionCapFieldNumber = 348;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.NamespaceWriteProtectionCap namespaceWriteProtectionCap_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.NamespaceWriteProtectionCap NamespaceWriteProtectionCap {
      get { return namespaceWriteProtectionCap_; }
      set {
        namespaceWriteProtectionCap_ = value;
      }
    }

    /// <summary>Field number for the "atomic_compare_and_write_unit" field.</summary>
    public const int AtomicCompareAndWriteUnitFieldNumber = 349;

    private int atomicCompareAndWriteUnit_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AtomicCompareAndWriteUnit {
      get { return atomicCompareAndWriteUnit_; }
      set {
        atomicCompareAndWriteUnit_ = value;
      }
    }

    /// <summary>Field number for the "sgl_support" field.</summary>
    public const int SglSupportFieldNumber = 350;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SglSupport sglSupport_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SglSupport SglSupport {
      get { return sglSupport_; }
      set {
        sglSupport_ = value;
      }
    }

    /// <summary>Field number for the "max_number_of_allowed_namespaces" field.</summary>
    public const int MaxNumberOfAllowedNamespacesFieldNumber = 351;

    private uint maxNumberOfAllowedNamespaces_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint MaxNumberOfAllowedNamespaces {
      get { return maxNumberOfAllowedNamespaces_; }
      set {
        maxNumberOfAllowedNamespaces_ = value;
      }
    }

    /// <summary>Field number for the "nvm_subsystem_nvme_qualified_name" field.</summary>
    public const int NvmSubsystemNvmeQualifiedNameFieldNumber = 352;

    private string nvmSubsystemNvmeQualifiedName_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string NvmSubsystemNvmeQualifiedName {
      get { return nvmSubsystemNvmeQualifiedName_; }
      set {
        nvmSubsystemNvmeQualifiedName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "power_state_desc" field.</summary>
    public const int PowerStateDescFieldNumber = 353;

    private readonly pbc::RepeatedField<global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.PowerStateDesc> powerStateDesc_ = new pbc::RepeatedField<global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.PowerStateDesc>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.PowerStateDesc> PowerStateDesc {
      get { return powerStateDesc_; }
    }

    /// <summary>Field number for the "vendor_specific_info" field.</summary>
    public const int VendorSpecificInfoFieldNumber = 354;

    private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo vendorSpecificInfo_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo VendorSpecificInfo {
      get { return vendorSpecificInfo_; }
      set {
        vendorSpecificInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as IdentifyControllerData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(IdentifyControllerData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PciVendorId != other.PciVendorId) return false;
      if (PciSubsystemVendorId != other.PciSubsystemVendorId) return false;
      if (SerialNumber != other.SerialNumber) return false;
      if (ModelNumber != other.ModelNumber) return false;
      if (FirmwareRevision != other.FirmwareRevision) return false;
      if (RecommendedArbitrationBurst != other.RecommendedArbitrationBurst) return false;
      if (IeeeOuiIdentifier != other.IeeeOuiIdentifier) return false;
      if (!object.Equals(ControllerMultiPathIoAndNamespaceSharingCap, other.ControllerMultiPathIoAndNamespaceSharingCap)) return false;
      if (MaxDataTransferSize != other.MaxDataTransferSize) return false;
      if (ControllerId != other.ControllerId) return false;
      if (!object.Equals(Version, other.Version)) return false;
      if (Rtd3ResumeLatency != other.Rtd3ResumeLatency) return false;
      if (Rtd3EntryLatency != other.Rtd3EntryLatency) return false;
      if (!object.Equals(OptionalAsynchronousEventsSupported, other.OptionalAsynchronousEventsSupported)) return false;
      if (!object.Equals(ControllerAttributes, other.ControllerAttributes)) return false;
      if (!object.Equals(ReadRecoveryLevelsSupported, other.ReadRecoveryLevelsSupported)) return false;
      if (ControllerType != other.ControllerType) return false;
      if (FruGloballyUniqueIdentifier != other.FruGloballyUniqueIdentifier) return false;
      if (CommandRetryDelayTime1 != other.CommandRetryDelayTime1) return false;
      if (CommandRetryDelayTime2 != other.CommandRetryDelayTime2) return false;
      if (CommandRetryDelayTime3 != other.CommandRetryDelayTime3) return false;
      if (!object.Equals(OptionalAdminCommandSupport, other.OptionalAdminCommandSupport)) return false;
      if (AbortCommandLimit != other.AbortCommandLimit) return false;
      if (AsynchronousEventRequestLimit != other.AsynchronousEventRequestLimit) return false;
      if (!object.Equals(FirmwareUpdates, other.FirmwareUpdates)) return false;
      if (!object.Equals(LogPageAttributes, other.LogPageAttributes)) return false;
      if (ErrorLogPageEntries != other.ErrorLogPageEntries) return false;
      if (NumberOfPowerStatesSupport != other.NumberOfPowerStatesSupport) return false;
      if (!object.Equals(AdminVendorSpecificCommandCfg, other.AdminVendorSpecificCommandCfg)) return false;
      if (!object.Equals(AutoPowerStateTransitionAttributes, other.AutoPowerStateTransitionAttributes)) return false;
      if (WarningCompositeTemperatureThreshold != other.WarningCompositeTemperatureThreshold) return false;
      if (CriticalCompositeTemperatureThreshold != other.CriticalCompositeTemperatureThreshold) return false;
      if (MaxTimeForFirmwareActivation != other.MaxTimeForFirmwareActivation) return false;
      if (HostMemoryBufferPreferredSize != other.HostMemoryBufferPreferredSize) return false;
      if (HostMemoryBufferMinSize != other.HostMemoryBufferMinSize) return false;
      if (TotalNvmCapacity != other.TotalNvmCapacity) return false;
      if (UnallocatedNvmCapacity != other.UnallocatedNvmCapacity) return false;
      if (!object.Equals(ReplayProtectedMemoryBlockSupport, other.ReplayProtectedMemoryBlockSupport)) return false;
      if (ExtendedDeviceSelfTestTime != other.ExtendedDeviceSelfTestTime) return false;
      if (!object.Equals(DeviceSelfTestOptions, other.DeviceSelfTestOptions)) return false;
      if (FirmwareUpdateGranularity != other.FirmwareUpdateGranularity) return false;
      if (KeepAliveSupport != other.KeepAliveSupport) return false;
      if (!object.Equals(HostControlledThermalMgmtAttributes, other.HostControlledThermalMgmtAttributes)) return false;
      if (MinThermalMgmtTemperature != other.MinThermalMgmtTemperature) return false;
      if (MaxThermalMgmtTemperature != other.MaxThermalMgmtTemperature) return false;
      if (!object.Equals(SanitizeCap, other.SanitizeCap)) return false;
      if (HostMemoryBufferMinDescriptorEntrySize != other.HostMemoryBufferMinDescriptorEntrySize) return false;
      if (HostMemoryMaxDescriptorsEntries != other.HostMemoryMaxDescriptorsEntries) return false;
      if (NvmSetIdentifierMax != other.NvmSetIdentifierMax) return false;
      if (EnduranceGroupIdentifierMax != other.EnduranceGroupIdentifierMax) return false;
      if (AnaTransitionTime != other.AnaTransitionTime) return false;
      if (!object.Equals(AsymmetricNamespaceAccessCap, other.AsymmetricNamespaceAccessCap)) return false;
      if (AnaGroupIdentifierMax != other.AnaGroupIdentifierMax) return false;
      if (NumberOfAnaGroupIdentifiers != other.NumberOfAnaGroupIdentifiers) return false;
      if (PersistentEventLogSize != other.PersistentEventLogSize) return false;
      if (!object.Equals(SubmissionQueueEntrySize, other.SubmissionQueueEntrySize)) return false;
      if (!object.Equals(CompletionQueueEntrySize, other.CompletionQueueEntrySize)) return false;
      if (MaxOutstandingCommands != other.MaxOutstandingCommands) return false;
      if (NumberOfNamespaces != other.NumberOfNamespaces) return false;
      if (!object.Equals(OptionalNvmCommandSupport, other.OptionalNvmCommandSupport)) return false;
      if (!object.Equals(FusedOperationSupport, other.FusedOperationSupport)) return false;
      if (!object.Equals(FormatNvmAttributes, other.FormatNvmAttributes)) return false;
      if (!object.Equals(VolatileWriteCache, other.VolatileWriteCache)) return false;
      if (AtomicWriteUnitNormal != other.AtomicWriteUnitNormal) return false;
      if (AtomicWriteUnitPowerFail != other.AtomicWriteUnitPowerFail) return false;
      if (!object.Equals(NvmVendorSpecificCommandCfg, other.NvmVendorSpecificCommandCfg)) return false;
      if (!object.Equals(NamespaceWriteProtectionCap, other.NamespaceWriteProtectionCap)) return false;
      if (AtomicCompareAndWriteUnit != other.AtomicCompareAndWriteUnit) return false;
      if (!object.Equals(SglSupport, other.SglSupport)) return false;
      if (MaxNumberOfAllowedNamespaces != other.MaxNumberOfAllowedNamespaces) return false;
      if (NvmSubsystemNvmeQualifiedName != other.NvmSubsystemNvmeQualifiedName) return false;
      if(!powerStateDesc_.Equals(other.powerStateDesc_)) return false;
      if (!object.Equals(VendorSpecificInfo, other.VendorSpecificInfo)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (PciVendorId != 0) hash ^= PciVendorId.GetHashCode();
      if (PciSubsystemVendorId != 0) hash ^= PciSubsystemVendorId.GetHashCode();
      if (SerialNumber.Length != 0) hash ^= SerialNumber.GetHashCode();
      if (ModelNumber.Length != 0) hash ^= ModelNumber.GetHashCode();
      if (FirmwareRevision.Length != 0) hash ^= FirmwareRevision.GetHashCode();
      if (RecommendedArbitrationBurst != 0) hash ^= RecommendedArbitrationBurst.GetHashCode();
      if (IeeeOuiIdentifier != 0) hash ^= IeeeOuiIdentifier.GetHashCode();
      if (controllerMultiPathIoAndNamespaceSharingCap_ != null) hash ^= ControllerMultiPathIoAndNamespaceSharingCap.GetHashCode();
      if (MaxDataTransferSize != 0) hash ^= MaxDataTransferSize.GetHashCode();
      if (ControllerId != 0) hash ^= ControllerId.GetHashCode();
      if (version_ != null) hash ^= Version.GetHashCode();
      if (Rtd3ResumeLatency != 0) hash ^= Rtd3ResumeLatency.GetHashCode();
      if (Rtd3EntryLatency != 0) hash ^= Rtd3EntryLatency.GetHashCode();
      if (optionalAsynchronousEventsSupported_ != null) hash ^= OptionalAsynchronousEventsSupported.GetHashCode();
      if (controllerAttributes_ != null) hash ^= ControllerAttributes.GetHashCode();
      if (readRecoveryLevelsSupported_ != null) hash ^= ReadRecoveryLevelsSupported.GetHashCode();
      if (ControllerType != 0) hash ^= ControllerType.GetHashCode();
      if (FruGloballyUniqueIdentifier.Length != 0) hash ^= FruGloballyUniqueIdentifier.GetHashCode();
      if (CommandRetryDelayTime1 != 0) hash ^= CommandRetryDelayTime1.GetHashCode();
      if (CommandRetryDelayTime2 != 0) hash ^= CommandRetryDelayTime2.GetHashCode();
      if (CommandRetryDelayTime3 != 0) hash ^= CommandRetryDelayTime3.GetHashCode();
      if (optionalAdminCommandSupport_ != null) hash ^= OptionalAdminCommandSupport.GetHashCode();
      if (AbortCommandLimit != 0) hash ^= AbortCommandLimit.GetHashCode();
      if (AsynchronousEventRequestLimit != 0) hash ^= AsynchronousEventRequestLimit.GetHashCode();
      if (firmwareUpdates_ != null) hash ^= FirmwareUpdates.GetHashCode();
      if (logPageAttributes_ != null) hash ^= LogPageAttributes.GetHashCode();
      if (ErrorLogPageEntries != 0) hash ^= ErrorLogPageEntries.GetHashCode();
      if (NumberOfPowerStatesSupport != 0) hash ^= NumberOfPowerStatesSupport.GetHashCode();
      if (adminVendorSpecificCommandCfg_ != null) hash ^= AdminVendorSpecificCommandCfg.GetHashCode();
      if (autoPowerStateTransitionAttributes_ != null) hash ^= AutoPowerStateTransitionAttributes.GetHashCode();
      if (WarningCompositeTemperatureThreshold != 0) hash ^= WarningCompositeTemperatureThreshold.GetHashCode();
      if (CriticalCompositeTemperatureThreshold != 0) hash ^= CriticalCompositeTemperatureThreshold.GetHashCode();
      if (MaxTimeForFirmwareActivation != 0) hash ^= MaxTimeForFirmwareActivation.GetHashCode();
      if (HostMemoryBufferPreferredSize != 0) hash ^= HostMemoryBufferPreferredSize.GetHashCode();
      if (HostMemoryBufferMinSize != 0) hash ^= HostMemoryBufferMinSize.GetHashCode();
      if (TotalNvmCapacity.Length != 0) hash ^= TotalNvmCapacity.GetHashCode();
      if (UnallocatedNvmCapacity.Length != 0) hash ^= UnallocatedNvmCapacity.GetHashCode();
      if (replayProtectedMemoryBlockSupport_ != null) hash ^= ReplayProtectedMemoryBlockSupport.GetHashCode();
      if (ExtendedDeviceSelfTestTime != 0) hash ^= ExtendedDeviceSelfTestTime.GetHashCode();
      if (deviceSelfTestOptions_ != null) hash ^= DeviceSelfTestOptions.GetHashCode();
      if (FirmwareUpdateGranularity != 0) hash ^= FirmwareUpdateGranularity.GetHashCode();
      if (KeepAliveSupport != 0) hash ^= KeepAliveSupport.GetHashCode();
      if (hostControlledThermalMgmtAttributes_ != null) hash ^= HostControlledThermalMgmtAttributes.GetHashCode();
      if (MinThermalMgmtTemperature != 0) hash ^= MinThermalMgmtTemperature.GetHashCode();
      if (MaxThermalMgmtTemperature != 0) hash ^= MaxThermalMgmtTemperature.GetHashCode();
      if (sanitizeCap_ != null) hash ^= SanitizeCap.GetHashCode();
      if (HostMemoryBufferMinDescriptorEntrySize != 0) hash ^= HostMemoryBufferMinDescriptorEntrySize.GetHashCode();
      if (HostMemoryMaxDescriptorsEntries != 0) hash ^= HostMemoryMaxDescriptorsEntries.GetHashCode();
      if (NvmSetIdentifierMax != 0) hash ^= NvmSetIdentifierMax.GetHashCode();
      if (EnduranceGroupIdentifierMax != 0) hash ^= EnduranceGroupIdentifierMax.GetHashCode();
      if (AnaTransitionTime != 0) hash ^= AnaTransitionTime.GetHashCode();
      if (asymmetricNamespaceAccessCap_ != null) hash ^= AsymmetricNamespaceAccessCap.GetHashCode();
      if (AnaGroupIdentifierMax != 0) hash ^= AnaGroupIdentifierMax.GetHashCode();
      if (NumberOfAnaGroupIdentifiers != 0) hash ^= NumberOfAnaGroupIdentifiers.GetHashCode();
      if (PersistentEventLogSize != 0UL) hash ^= PersistentEventLogSize.GetHashCode();
      if (submissionQueueEntrySize_ != null) hash ^= SubmissionQueueEntrySize.GetHashCode();
      if (completionQueueEntrySize_ != null) hash ^= CompletionQueueEntrySize.GetHashCode();
      if (MaxOutstandingCommands != 0) hash ^= MaxOutstandingCommands.GetHashCode();
      if (NumberOfNamespaces != 0) hash ^= NumberOfNamespaces.GetHashCode();
      if (optionalNvmCommandSupport_ != null) hash ^= OptionalNvmCommandSupport.GetHashCode();
      if (fusedOperationSupport_ != null) hash ^= FusedOperationSupport.GetHashCode();
      if (formatNvmAttributes_ != null) hash ^= FormatNvmAttributes.GetHashCode();
      if (volatileWriteCache_ != null) hash ^= VolatileWriteCache.GetHashCode();
      if (AtomicWriteUnitNormal != 0) hash ^= AtomicWriteUnitNormal.GetHashCode();
      if (AtomicWriteUnitPowerFail != 0) hash ^= AtomicWriteUnitPowerFail.GetHashCode();
      if (nvmVendorSpecificCommandCfg_ != null) hash ^= NvmVendorSpecificCommandCfg.GetHashCode();
      if (namespaceWriteProtectionCap_ != null) hash ^= NamespaceWriteProtectionCap.GetHashCode();
      if (AtomicCompareAndWriteUnit != 0) hash ^= AtomicCompareAndWriteUnit.GetHashCode();
      if (sglSupport_ != null) hash ^= SglSupport.GetHashCode();
      if (MaxNumberOfAllowedNamespaces != 0) hash ^= MaxNumberOfAllowedNamespaces.GetHashCode();
      if (NvmSubsystemNvmeQualifiedName.Length != 0) hash ^= NvmSubsystemNvmeQualifiedName.GetHashCode();
      hash ^= powerStateDesc_.GetHashCode();
      if (vendorSpecificInfo_ != null) hash ^= VendorSpecificInfo.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
  }

}

#endregion Designer generated code
