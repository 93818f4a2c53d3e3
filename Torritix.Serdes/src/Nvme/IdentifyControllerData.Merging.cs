using System;
using System.Diagnostics;
using pb = global::Google.Protobuf;

namespace Torritix.Serdes.Nvme
{
    public sealed partial class IdentifyControllerData : pb::IMessage<IdentifyControllerData>
        , pb::IBufferMessage
    {
        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(IdentifyControllerData other) {
            if (other == null) {
                return;
            }
            if (other.PciVendorId != 0) {
                PciVendorId = other.PciVendorId;
            }
            if (other.PciSubsystemVendorId != 0) {
                PciSubsystemVendorId = other.PciSubsystemVendorId;
            }
            if (other.SerialNumber.Length != 0) {
                SerialNumber = other.SerialNumber;
            }
            if (other.ModelNumber.Length != 0) {
                ModelNumber = other.ModelNumber;
            }
            if (other.FirmwareRevision.Length != 0) {
                FirmwareRevision = other.FirmwareRevision;
            }
            if (other.RecommendedArbitrationBurst != 0) {
                RecommendedArbitrationBurst = other.RecommendedArbitrationBurst;
            }
            if (other.IeeeOuiIdentifier != 0) {
                IeeeOuiIdentifier = other.IeeeOuiIdentifier;
            }
            if (other.controllerMultiPathIoAndNamespaceSharingCap_ != null) {
                if (controllerMultiPathIoAndNamespaceSharingCap_ == null) {
                    ControllerMultiPathIoAndNamespaceSharingCap = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ControllerMultiPathIoAndNamespaceSharingCap();
                }
                ControllerMultiPathIoAndNamespaceSharingCap.MergeFrom(other.ControllerMultiPathIoAndNamespaceSharingCap);
            }
            if (other.MaxDataTransferSize != 0) {
                MaxDataTransferSize = other.MaxDataTransferSize;
            }
            if (other.ControllerId != 0) {
                ControllerId = other.ControllerId;
            }
            if (other.version_ != null) {
                if (version_ == null) {
                    Version = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.Version();
                }
                Version.MergeFrom(other.Version);
            }
            if (other.Rtd3ResumeLatency != 0) {
                Rtd3ResumeLatency = other.Rtd3ResumeLatency;
            }
            if (other.Rtd3EntryLatency != 0) {
                Rtd3EntryLatency = other.Rtd3EntryLatency;
            }
            if (other.optionalAsynchronousEventsSupported_ != null) {
                if (optionalAsynchronousEventsSupported_ == null) {
                    OptionalAsynchronousEventsSupported = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalAsynchronousEventsSupported();
                }
                OptionalAsynchronousEventsSupported.MergeFrom(other.OptionalAsynchronousEventsSupported);
            }
            if (other.controllerAttributes_ != null) {
                if (controllerAttributes_ == null) {
                    ControllerAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ControllerAttributes();
                }
                ControllerAttributes.MergeFrom(other.ControllerAttributes);
            }
            if (other.readRecoveryLevelsSupported_ != null) {
                if (readRecoveryLevelsSupported_ == null) {
                    ReadRecoveryLevelsSupported = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ReadRecoveryLevelsSupported();
                }
                ReadRecoveryLevelsSupported.MergeFrom(other.ReadRecoveryLevelsSupported);
            }
            if (other.ControllerType != 0) {
                ControllerType = other.ControllerType;
            }
            if (other.FruGloballyUniqueIdentifier.Length != 0) {
                FruGloballyUniqueIdentifier = other.FruGloballyUniqueIdentifier;
            }
            if (other.CommandRetryDelayTime1 != 0) {
                CommandRetryDelayTime1 = other.CommandRetryDelayTime1;
            }
            if (other.CommandRetryDelayTime2 != 0) {
                CommandRetryDelayTime2 = other.CommandRetryDelayTime2;
            }
            if (other.CommandRetryDelayTime3 != 0) {
                CommandRetryDelayTime3 = other.CommandRetryDelayTime3;
            }
            if (other.optionalAdminCommandSupport_ != null) {
                if (optionalAdminCommandSupport_ == null) {
                    OptionalAdminCommandSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalAdminCommandSupport();
                }
                OptionalAdminCommandSupport.MergeFrom(other.OptionalAdminCommandSupport);
            }
            if (other.AbortCommandLimit != 0) {
                AbortCommandLimit = other.AbortCommandLimit;
            }
            if (other.AsynchronousEventRequestLimit != 0) {
                AsynchronousEventRequestLimit = other.AsynchronousEventRequestLimit;
            }
            if (other.firmwareUpdates_ != null) {
                if (firmwareUpdates_ == null) {
                    FirmwareUpdates = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FirmwareUpdates();
                }
                FirmwareUpdates.MergeFrom(other.FirmwareUpdates);
            }
            if (other.logPageAttributes_ != null) {
                if (logPageAttributes_ == null) {
                    LogPageAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.LogPageAttributes();
                }
                LogPageAttributes.MergeFrom(other.LogPageAttributes);
            }
            if (other.ErrorLogPageEntries != 0) {
                ErrorLogPageEntries = other.ErrorLogPageEntries;
            }
            if (other.NumberOfPowerStatesSupport != 0) {
                NumberOfPowerStatesSupport = other.NumberOfPowerStatesSupport;
            }
            if (other.adminVendorSpecificCommandCfg_ != null) {
                if (adminVendorSpecificCommandCfg_ == null) {
                    AdminVendorSpecificCommandCfg = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AdminVendorSpecificCommandCfg();
                }
                AdminVendorSpecificCommandCfg.MergeFrom(other.AdminVendorSpecificCommandCfg);
            }
            if (other.autoPowerStateTransitionAttributes_ != null) {
                if (autoPowerStateTransitionAttributes_ == null) {
                    AutoPowerStateTransitionAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AutoPowerStateTransitionAttributes();
                }
                AutoPowerStateTransitionAttributes.MergeFrom(other.AutoPowerStateTransitionAttributes);
            }
            if (other.WarningCompositeTemperatureThreshold != 0) {
                WarningCompositeTemperatureThreshold = other.WarningCompositeTemperatureThreshold;
            }
            if (other.CriticalCompositeTemperatureThreshold != 0) {
                CriticalCompositeTemperatureThreshold = other.CriticalCompositeTemperatureThreshold;
            }
            if (other.MaxTimeForFirmwareActivation != 0) {
                MaxTimeForFirmwareActivation = other.MaxTimeForFirmwareActivation;
            }
            if (other.HostMemoryBufferPreferredSize != 0) {
                HostMemoryBufferPreferredSize = other.HostMemoryBufferPreferredSize;
            }
            if (other.HostMemoryBufferMinSize != 0) {
                HostMemoryBufferMinSize = other.HostMemoryBufferMinSize;
            }
            if (other.TotalNvmCapacity.Length != 0) {
                TotalNvmCapacity = other.TotalNvmCapacity;
            }
            if (other.UnallocatedNvmCapacity.Length != 0) {
                UnallocatedNvmCapacity = other.UnallocatedNvmCapacity;
            }
            if (other.replayProtectedMemoryBlockSupport_ != null) {
                if (replayProtectedMemoryBlockSupport_ == null) {
                    ReplayProtectedMemoryBlockSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ReplayProtectedMemoryBlockSupport();
                }
                ReplayProtectedMemoryBlockSupport.MergeFrom(other.ReplayProtectedMemoryBlockSupport);
            }
            if (other.ExtendedDeviceSelfTestTime != 0) {
                ExtendedDeviceSelfTestTime = other.ExtendedDeviceSelfTestTime;
            }
            if (other.deviceSelfTestOptions_ != null) {
                if (deviceSelfTestOptions_ == null) {
                    DeviceSelfTestOptions = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.DeviceSelfTestOptions();
                }
                DeviceSelfTestOptions.MergeFrom(other.DeviceSelfTestOptions);
            }
            if (other.FirmwareUpdateGranularity != 0) {
                FirmwareUpdateGranularity = other.FirmwareUpdateGranularity;
            }
            if (other.KeepAliveSupport != 0) {
                KeepAliveSupport = other.KeepAliveSupport;
            }
            if (other.hostControlledThermalMgmtAttributes_ != null) {
                if (hostControlledThermalMgmtAttributes_ == null) {
                    HostControlledThermalMgmtAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.HostControlledThermalMgmtAttributes();
                }
                HostControlledThermalMgmtAttributes.MergeFrom(other.HostControlledThermalMgmtAttributes);
            }
            if (other.MinThermalMgmtTemperature != 0) {
                MinThermalMgmtTemperature = other.MinThermalMgmtTemperature;
            }
            if (other.MaxThermalMgmtTemperature != 0) {
                MaxThermalMgmtTemperature = other.MaxThermalMgmtTemperature;
            }
            if (other.sanitizeCap_ != null) {
                if (sanitizeCap_ == null) {
                    SanitizeCap = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SanitizeCap();
                }
                SanitizeCap.MergeFrom(other.SanitizeCap);
            }
            if (other.HostMemoryBufferMinDescriptorEntrySize != 0) {
                HostMemoryBufferMinDescriptorEntrySize = other.HostMemoryBufferMinDescriptorEntrySize;
            }
            if (other.HostMemoryMaxDescriptorsEntries != 0) {
                HostMemoryMaxDescriptorsEntries = other.HostMemoryMaxDescriptorsEntries;
            }
            if (other.NvmSetIdentifierMax != 0) {
                NvmSetIdentifierMax = other.NvmSetIdentifierMax;
            }
            if (other.EnduranceGroupIdentifierMax != 0) {
                EnduranceGroupIdentifierMax = other.EnduranceGroupIdentifierMax;
            }
            if (other.AnaTransitionTime != 0) {
                AnaTransitionTime = other.AnaTransitionTime;
            }
            if (other.asymmetricNamespaceAccessCap_ != null) {
                if (asymmetricNamespaceAccessCap_ == null) {
                    AsymmetricNamespaceAccessCap = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AsymmetricNamespaceAccessCap();
                }
                AsymmetricNamespaceAccessCap.MergeFrom(other.AsymmetricNamespaceAccessCap);
            }
            if (other.AnaGroupIdentifierMax != 0) {
                AnaGroupIdentifierMax = other.AnaGroupIdentifierMax;
            }
            if (other.NumberOfAnaGroupIdentifiers != 0) {
                NumberOfAnaGroupIdentifiers = other.NumberOfAnaGroupIdentifiers;
            }
            if (other.PersistentEventLogSize != 0UL) {
                PersistentEventLogSize = other.PersistentEventLogSize;
            }
            if (other.submissionQueueEntrySize_ != null) {
                if (submissionQueueEntrySize_ == null) {
                    SubmissionQueueEntrySize = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SubmissionQueueEntrySize();
                }
                SubmissionQueueEntrySize.MergeFrom(other.SubmissionQueueEntrySize);
            }
            if (other.completionQueueEntrySize_ != null) {
                if (completionQueueEntrySize_ == null) {
                    CompletionQueueEntrySize = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.CompletionQueueEntrySize();
                }
                CompletionQueueEntrySize.MergeFrom(other.CompletionQueueEntrySize);
            }
            if (other.MaxOutstandingCommands != 0) {
                MaxOutstandingCommands = other.MaxOutstandingCommands;
            }
            if (other.NumberOfNamespaces != 0) {
                NumberOfNamespaces = other.NumberOfNamespaces;
            }
            if (other.optionalNvmCommandSupport_ != null) {
                if (optionalNvmCommandSupport_ == null) {
                    OptionalNvmCommandSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalNvmCommandSupport();
                }
                OptionalNvmCommandSupport.MergeFrom(other.OptionalNvmCommandSupport);
            }
            if (other.fusedOperationSupport_ != null) {
                if (fusedOperationSupport_ == null) {
                    FusedOperationSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FusedOperationSupport();
                }
                FusedOperationSupport.MergeFrom(other.FusedOperationSupport);
            }
            if (other.formatNvmAttributes_ != null) {
                if (formatNvmAttributes_ == null) {
                    FormatNvmAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FormatNvmAttributes();
                }
                FormatNvmAttributes.MergeFrom(other.FormatNvmAttributes);
            }
            if (other.volatileWriteCache_ != null) {
                if (volatileWriteCache_ == null) {
                    VolatileWriteCache = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VolatileWriteCache();
                }
                VolatileWriteCache.MergeFrom(other.VolatileWriteCache);
            }
            if (other.AtomicWriteUnitNormal != 0) {
                AtomicWriteUnitNormal = other.AtomicWriteUnitNormal;
            }
            if (other.AtomicWriteUnitPowerFail != 0) {
                AtomicWriteUnitPowerFail = other.AtomicWriteUnitPowerFail;
            }
            if (other.nvmVendorSpecificCommandCfg_ != null) {
                if (nvmVendorSpecificCommandCfg_ == null) {
                    NvmVendorSpecificCommandCfg = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.NvmVendorSpecificCommandCfg();
                }
                NvmVendorSpecificCommandCfg.MergeFrom(other.NvmVendorSpecificCommandCfg);
            }
            if (other.namespaceWriteProtectionCap_ != null) {
                if (namespaceWriteProtectionCap_ == null) {
                    NamespaceWriteProtectionCap = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.NamespaceWriteProtectionCap();
                }
                NamespaceWriteProtectionCap.MergeFrom(other.NamespaceWriteProtectionCap);
            }
            if (other.AtomicCompareAndWriteUnit != 0) {
                AtomicCompareAndWriteUnit = other.AtomicCompareAndWriteUnit;
            }
            if (other.sglSupport_ != null) {
                if (sglSupport_ == null) {
                    SglSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SglSupport();
                }
                SglSupport.MergeFrom(other.SglSupport);
            }
            if (other.MaxNumberOfAllowedNamespaces != 0) {
                MaxNumberOfAllowedNamespaces = other.MaxNumberOfAllowedNamespaces;
            }
            if (other.NvmSubsystemNvmeQualifiedName.Length != 0) {
                NvmSubsystemNvmeQualifiedName = other.NvmSubsystemNvmeQualifiedName;
            }
            powerStateDesc_.Add(other.powerStateDesc_);
            if (other.vendorSpecificInfo_ != null) {
                if (vendorSpecificInfo_ == null) {
                    VendorSpecificInfo = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo();
                }
                VendorSpecificInfo.MergeFrom(other.VendorSpecificInfo);
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                        PciVendorId = input.ReadInt32();
                        break;
                    }
                    case 16: {
                        PciSubsystemVendorId = input.ReadInt32();
                        break;
                    }
                    case 26: {
                        SerialNumber = input.ReadString();
                        break;
                    }
                    case 34: {
                        ModelNumber = input.ReadString();
                        break;
                    }
                    case 42: {
                        FirmwareRevision = input.ReadString();
                        break;
                    }
                    case 48: {
                        RecommendedArbitrationBurst = input.ReadInt32();
                        break;
                    }
                    case 56: {
                        IeeeOuiIdentifier = input.ReadInt32();
                        break;
                    }
                    case 66: {
                        if (controllerMultiPathIoAndNamespaceSharingCap_ == null) {
                            ControllerMultiPathIoAndNamespaceSharingCap = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ControllerMultiPathIoAndNamespaceSharingCap();
                        }
                        input.ReadMessage(ControllerMultiPathIoAndNamespaceSharingCap);
                        break;
                    }
                    case 72: {
                        MaxDataTransferSize = input.ReadInt32();
                        break;
                    }
                    case 80: {
                        ControllerId = input.ReadInt32();
                        break;
                    }
                    case 90: {
                        if (version_ == null) {
                            Version = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.Version();
                        }
                        input.ReadMessage(Version);
                        break;
                    }
                    case 96: {
                        Rtd3ResumeLatency = input.ReadUInt32();
                        break;
                    }
                    case 104: {
                        Rtd3EntryLatency = input.ReadUInt32();
                        break;
                    }
                    case 114: {
                        if (optionalAsynchronousEventsSupported_ == null) {
                            OptionalAsynchronousEventsSupported = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalAsynchronousEventsSupported();
                        }
                        input.ReadMessage(OptionalAsynchronousEventsSupported);
                        break;
                    }
                    case 122: {
                        if (controllerAttributes_ == null) {
                            ControllerAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ControllerAttributes();
                        }
                        input.ReadMessage(ControllerAttributes);
                        break;
                    }
                    case 130: {
                        if (readRecoveryLevelsSupported_ == null) {
                            ReadRecoveryLevelsSupported = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ReadRecoveryLevelsSupported();
                        }
                        input.ReadMessage(ReadRecoveryLevelsSupported);
                        break;
                    }
                    case 160: {
                        ControllerType = input.ReadInt32();
                        break;
                    }
                    case 170: {
                        FruGloballyUniqueIdentifier = input.ReadBytes();
                        break;
                    }
                    case 176: {
                        CommandRetryDelayTime1 = input.ReadInt32();
                        break;
                    }
                    case 184: {
                        CommandRetryDelayTime2 = input.ReadInt32();
                        break;
                    }
                    case 192: {
                        CommandRetryDelayTime3 = input.ReadInt32();
                        break;
                    }
                    case 1178: {
                        if (optionalAdminCommandSupport_ == null) {
                            OptionalAdminCommandSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalAdminCommandSupport();
                        }
                        input.ReadMessage(OptionalAdminCommandSupport);
                        break;
                    }
                    case 1184: {
                        AbortCommandLimit = input.ReadInt32();
                        break;
                    }
                    case 1192: {
                        AsynchronousEventRequestLimit = input.ReadInt32();
                        break;
                    }
                    case 1202: {
                        if (firmwareUpdates_ == null) {
                            FirmwareUpdates = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FirmwareUpdates();
                        }
                        input.ReadMessage(FirmwareUpdates);
                        break;
                    }
                    case 1210: {
                        if (logPageAttributes_ == null) {
                            LogPageAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.LogPageAttributes();
                        }
                        input.ReadMessage(LogPageAttributes);
                        break;
                    }
                    case 1216: {
                        ErrorLogPageEntries = input.ReadInt32();
                        break;
                    }
                    case 1224: {
                        NumberOfPowerStatesSupport = input.ReadInt32();
                        break;
                    }
                    case 1234: {
                        if (adminVendorSpecificCommandCfg_ == null) {
                            AdminVendorSpecificCommandCfg = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AdminVendorSpecificCommandCfg();
                        }
                        input.ReadMessage(AdminVendorSpecificCommandCfg);
                        break;
                    }
                    case 1242: {
                        if (autoPowerStateTransitionAttributes_ == null) {
                            AutoPowerStateTransitionAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AutoPowerStateTransitionAttributes();
                        }
                        input.ReadMessage(AutoPowerStateTransitionAttributes);
                        break;
                    }
                    case 1248: {
                        WarningCompositeTemperatureThreshold = input.ReadInt32();
                        break;
                    }
                    case 1256: {
                        CriticalCompositeTemperatureThreshold = input.ReadInt32();
                        break;
                    }
                    case 1264: {
                        MaxTimeForFirmwareActivation = input.ReadInt32();
                        break;
                    }
                    case 1272: {
                        HostMemoryBufferPreferredSize = input.ReadUInt32();
                        break;
                    }
                    case 1280: {
                        HostMemoryBufferMinSize = input.ReadUInt32();
                        break;
                    }
                    case 1290: {
                        TotalNvmCapacity = input.ReadBytes();
                        break;
                    }
                    case 1298: {
                        UnallocatedNvmCapacity = input.ReadBytes();
                        break;
                    }
                    case 1306: {
                        if (replayProtectedMemoryBlockSupport_ == null) {
                            ReplayProtectedMemoryBlockSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.ReplayProtectedMemoryBlockSupport();
                        }
                        input.ReadMessage(ReplayProtectedMemoryBlockSupport);
                        break;
                    }
                    case 1312: {
                        ExtendedDeviceSelfTestTime = input.ReadInt32();
                        break;
                    }
                    case 1322: {
                        if (deviceSelfTestOptions_ == null) {
                            DeviceSelfTestOptions = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.DeviceSelfTestOptions();
                        }
                        input.ReadMessage(DeviceSelfTestOptions);
                        break;
                    }
                    case 1328: {
                        FirmwareUpdateGranularity = input.ReadInt32();
                        break;
                    }
                    case 1336: {
                        KeepAliveSupport = input.ReadInt32();
                        break;
                    }
                    case 1346: {
                        if (hostControlledThermalMgmtAttributes_ == null) {
                            HostControlledThermalMgmtAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.HostControlledThermalMgmtAttributes();
                        }
                        input.ReadMessage(HostControlledThermalMgmtAttributes);
                        break;
                    }
                    case 1352: {
                        MinThermalMgmtTemperature = input.ReadInt32();
                        break;
                    }
                    case 1360: {
                        MaxThermalMgmtTemperature = input.ReadInt32();
                        break;
                    }
                    case 1370: {
                        if (sanitizeCap_ == null) {
                            SanitizeCap = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SanitizeCap();
                        }
                        input.ReadMessage(SanitizeCap);
                        break;
                    }
                    case 1376: {
                        HostMemoryBufferMinDescriptorEntrySize = input.ReadUInt32();
                        break;
                    }
                    case 1384: {
                        HostMemoryMaxDescriptorsEntries = input.ReadInt32();
                        break;
                    }
                    case 1392: {
                        NvmSetIdentifierMax = input.ReadInt32();
                        break;
                    }
                    case 1400: {
                        EnduranceGroupIdentifierMax = input.ReadInt32();
                        break;
                    }
                    case 1408: {
                        AnaTransitionTime = input.ReadInt32();
                        break;
                    }
                    case 1418: {
                        if (asymmetricNamespaceAccessCap_ == null) {
                            AsymmetricNamespaceAccessCap = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.AsymmetricNamespaceAccessCap();
                        }
                        input.ReadMessage(AsymmetricNamespaceAccessCap);
                        break;
                    }
                    case 1424: {
                        AnaGroupIdentifierMax = input.ReadUInt32();
                        break;
                    }
                    case 1432: {
                        NumberOfAnaGroupIdentifiers = input.ReadUInt32();
                        break;
                    }
                    case 1440: {
                        PersistentEventLogSize = input.ReadUInt64();
                        break;
                    }
                    case 2698: {
                        if (submissionQueueEntrySize_ == null) {
                            SubmissionQueueEntrySize = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SubmissionQueueEntrySize();
                        }
                        input.ReadMessage(SubmissionQueueEntrySize);
                        break;
                    }
                    case 2706: {
                        if (completionQueueEntrySize_ == null) {
                            CompletionQueueEntrySize = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.CompletionQueueEntrySize();
                        }
                        input.ReadMessage(CompletionQueueEntrySize);
                        break;
                    }
                    case 2712: {
                        MaxOutstandingCommands = input.ReadInt32();
                        break;
                    }
                    case 2720: {
                        NumberOfNamespaces = input.ReadUInt32();
                        break;
                    }
                    case 2730: {
                        if (optionalNvmCommandSupport_ == null) {
                            OptionalNvmCommandSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.OptionalNvmCommandSupport();
                        }
                        input.ReadMessage(OptionalNvmCommandSupport);
                        break;
                    }
                    case 2738: {
                        if (fusedOperationSupport_ == null) {
                            FusedOperationSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FusedOperationSupport();
                        }
                        input.ReadMessage(FusedOperationSupport);
                        break;
                    }
                    case 2746: {
                        if (formatNvmAttributes_ == null) {
                            FormatNvmAttributes = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.FormatNvmAttributes();
                        }
                        input.ReadMessage(FormatNvmAttributes);
                        break;
                    }
                    case 2754: {
                        if (volatileWriteCache_ == null) {
                            VolatileWriteCache = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VolatileWriteCache();
                        }
                        input.ReadMessage(VolatileWriteCache);
                        break;
                    }
                    case 2760: {
                        AtomicWriteUnitNormal = input.ReadInt32();
                        break;
                    }
                    case 2768: {
                        AtomicWriteUnitPowerFail = input.ReadInt32();
                        break;
                    }
                    case 2778: {
                        if (nvmVendorSpecificCommandCfg_ == null) {
                            NvmVendorSpecificCommandCfg = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.NvmVendorSpecificCommandCfg();
                        }
                        input.ReadMessage(NvmVendorSpecificCommandCfg);
                        break;
                    }
                    case 2786: {
                        if (namespaceWriteProtectionCap_ == null) {
                            NamespaceWriteProtectionCap = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.NamespaceWriteProtectionCap();
                        }
                        input.ReadMessage(NamespaceWriteProtectionCap);
                        break;
                    }
                    case 2792: {
                        AtomicCompareAndWriteUnit = input.ReadInt32();
                        break;
                    }
                    case 2802: {
                        if (sglSupport_ == null) {
                            SglSupport = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.SglSupport();
                        }
                        input.ReadMessage(SglSupport);
                        break;
                    }
                    case 2808: {
                        MaxNumberOfAllowedNamespaces = input.ReadUInt32();
                        break;
                    }
                    case 2818: {
                        NvmSubsystemNvmeQualifiedName = input.ReadString();
                        break;
                    }
                    case 2826: {
                        powerStateDesc_.AddEntriesFrom(ref input, _repeated_powerStateDesc_codec);
                        break;
                    }
                    case 2834: {
                        if (vendorSpecificInfo_ == null) {
                            VendorSpecificInfo = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo();
                        }
                        input.ReadMessage(VendorSpecificInfo);
                        break;
                    }
                }
            }
        }

        private static readonly pb::MessageParser<IdentifyControllerData> _parser = new pb::MessageParser<IdentifyControllerData>(() => new IdentifyControllerData());
        private static readonly pb::FieldCodec<global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.PowerStateDesc> _repeated_powerStateDesc_codec
            = pb::FieldCodec.ForMessage(2826, global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.PowerStateDesc.Parser);
    }
}
