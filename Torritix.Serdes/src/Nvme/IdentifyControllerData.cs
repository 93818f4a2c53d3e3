/*
 * Serializes an NVMe Identify Controller record, held as a protobuf message, to the protobuf wire
 * format, and computes the length of that encoding. InternalWriteTo goes through the fields in
 * ascending field-number order. For each field that differs from its proto3 default, it writes a
 * fixed varint tag and then the value, and it ends with any unknown fields kept from parsing.
 * CalculateSize repeats the same presence tests and adds up tag bytes plus value sizes. The two
 * methods must therefore stay in step, because buffer sizes and the length prefixes of nested
 * messages are taken from CalculateSize. Neither method changes the message.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

  #region Messages
  public sealed partial class IdentifyControllerData : pb::IMessage<IdentifyControllerData>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Writes each present field as tag then payload into the caller's WriteContext. Fields at
    /// their default (zero number, empty string or bytes, null submessage) emit nothing, so a
    /// parser restores them as defaults. An all-default message with no unknown fields encodes to
    /// zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the varint of (field number << 3) | wire type. Tag 8 is field 1 with wire type
      // 0 (varint): 1 << 3 | 0 = 8.
      if (PciVendorId != 0) {
        output.WriteRawTag(8);
        // WriteInt32 sign-extends negative values to 64 bits, so any negative int32 field takes
        // ten bytes on the wire, while small non-negative values take one byte.
        output.WriteInt32(PciVendorId);
      }
      if (PciSubsystemVendorId != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(PciSubsystemVendorId);
      }
      if (SerialNumber.Length != 0) {
        // Tag 26 is field 3 with wire type 2 (length-delimited): 3 << 3 | 2 = 26. WriteString
        // emits the UTF-8 byte length as a varint, then the bytes.
        output.WriteRawTag(26);
        output.WriteString(SerialNumber);
      }
      if (ModelNumber.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ModelNumber);
      }
      if (FirmwareRevision.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(FirmwareRevision);
      }
      if (RecommendedArbitrationBurst != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(RecommendedArbitrationBurst);
      }
      if (IeeeOuiIdentifier != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(IeeeOuiIdentifier);
      }
      // Submessages are tested on the backing field, not on their content. A set but empty
      // submessage still writes its tag followed by a zero length byte, while an unset one writes
      // nothing.
      if (controllerMultiPathIoAndNamespaceSharingCap_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(ControllerMultiPathIoAndNamespaceSharingCap);
      }
      if (MaxDataTransferSize != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(MaxDataTransferSize);
      }
      if (ControllerId != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(ControllerId);
      }
      if (version_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(Version);
      }
      if (Rtd3ResumeLatency != 0) {
        output.WriteRawTag(96);
        // Unsigned fields use the uint32 varint writer, so a value of 2^31 or more takes five
        // bytes instead of being treated as negative.
        output.WriteUInt32(Rtd3ResumeLatency);
      }
      if (Rtd3EntryLatency != 0) {
        output.WriteRawTag(104);
        output.WriteUInt32(Rtd3EntryLatency);
      }
      if (optionalAsynchronousEventsSupported_ != null) {
        output.WriteRawTag(114);
        output.WriteMessage(OptionalAsynchronousEventsSupported);
      }
      if (controllerAttributes_ != null) {
        // Tag 122 = 15 << 3 | 2 is field 15, the highest field number whose tag fits in a single
        // byte.
        output.WriteRawTag(122);
        output.WriteMessage(ControllerAttributes);
      }
      if (readRecoveryLevelsSupported_ != null) {
        // From field 16 on, the tag needs two varint bytes, low 7-bit group first. 130 is 0x80 |
        // 2, and the following 1 adds 1 × 128, giving 130 = 16 << 3 | 2: field 16,
        // length-delimited.
        output.WriteRawTag(130, 1);
        output.WriteMessage(ReadRecoveryLevelsSupported);
      }
      if (ControllerType != 0) {
        // Tag 160, 1 gives 32 + 128 = 160 = 20 << 3 | 0, field 20 as a varint. No field numbered
        // 17 to 19 is written by this method.
        output.WriteRawTag(160, 1);
        output.WriteInt32(ControllerType);
      }
      if (FruGloballyUniqueIdentifier.Length != 0) {
        // FruGloballyUniqueIdentifier is a ByteString. WriteBytes writes its length and then the
        // raw bytes, and an empty value is skipped like an empty string.
        output.WriteRawTag(170, 1);
        output.WriteBytes(FruGloballyUniqueIdentifier);
      }
      if (CommandRetryDelayTime1 != 0) {
        output.WriteRawTag(176, 1);
        output.WriteInt32(CommandRetryDelayTime1);
      }
      if (CommandRetryDelayTime2 != 0) {
        output.WriteRawTag(184, 1);
        output.WriteInt32(CommandRetryDelayTime2);
      }
      if (CommandRetryDelayTime3 != 0) {
        output.WriteRawTag(192, 1);
        output.WriteInt32(CommandRetryDelayTime3);
      }
      if (optionalAdminCommandSupport_ != null) {
        // The numbering jumps here. Tag 154, 9 is 26 + 9 × 128 = 1178 = 147 << 3 | 2, field 147
        // length-delimited, so output stays in ascending field order across the gap.
        output.WriteRawTag(154, 9);
        output.WriteMessage(OptionalAdminCommandSupport);
      }
      if (AbortCommandLimit != 0) {
        output.WriteRawTag(160, 9);
        output.WriteInt32(AbortCommandLimit);
      }
      if (AsynchronousEventRequestLimit != 0) {
        output.WriteRawTag(168, 9);
        output.WriteInt32(AsynchronousEventRequestLimit);
      }
      if (firmwareUpdates_ != null) {
        output.WriteRawTag(178, 9);
        output.WriteMessage(FirmwareUpdates);
      }
      if (logPageAttributes_ != null) {
        output.WriteRawTag(186, 9);
        output.WriteMessage(LogPageAttributes);
      }
      if (ErrorLogPageEntries != 0) {
        output.WriteRawTag(192, 9);
        output.WriteInt32(ErrorLogPageEntries);
      }
      if (NumberOfPowerStatesSupport != 0) {
        output.WriteRawTag(200, 9);
        output.WriteInt32(NumberOfPowerStatesSupport);
      }
      if (adminVendorSpecificCommandCfg_ != null) {
        output.WriteRawTag(210, 9);
        output.WriteMessage(AdminVendorSpecificCommandCfg);
      }
      if (autoPowerStateTransitionAttributes_ != null) {
        output.WriteRawTag(218, 9);
        output.WriteMessage(AutoPowerStateTransitionAttributes);
      }
      if (WarningCompositeTemperatureThreshold != 0) {
        output.WriteRawTag(224, 9);
        output.WriteInt32(WarningCompositeTemperatureThreshold);
      }
      if (CriticalCompositeTemperatureThreshold != 0) {
        output.WriteRawTag(232, 9);
        output.WriteInt32(CriticalCompositeTemperatureThreshold);
      }
      if (MaxTimeForFirmwareActivation != 0) {
        output.WriteRawTag(240, 9);
        output.WriteInt32(MaxTimeForFirmwareActivation);
      }
      if (HostMemoryBufferPreferredSize != 0) {
        output.WriteRawTag(248, 9);
        output.WriteUInt32(HostMemoryBufferPreferredSize);
      }
      if (HostMemoryBufferMinSize != 0) {
        // Tag 128, 10 is 0 + 10 × 128 = 1280 = 160 << 3 | 0, field 160 as a varint.
        output.WriteRawTag(128, 10);
        output.WriteUInt32(HostMemoryBufferMinSize);
      }
      if (TotalNvmCapacity.Length != 0) {
        // TotalNvmCapacity and UnallocatedNvmCapacity are byte strings rather than integers, so
        // they go out as length-prefixed raw bytes with no numeric encoding; an empty value omits
        // the field.
        output.WriteRawTag(138, 10);
        output.WriteBytes(TotalNvmCapacity);
      }
      if (UnallocatedNvmCapacity.Length != 0) {
        output.WriteRawTag(146, 10);
        output.WriteBytes(UnallocatedNvmCapacity);
      }
      if (replayProtectedMemoryBlockSupport_ != null) {
        output.WriteRawTag(154, 10);
        output.WriteMessage(ReplayProtectedMemoryBlockSupport);
      }
      if (ExtendedDeviceSelfTestTime != 0) {
        output.WriteRawTag(160, 10);
        output.WriteInt32(ExtendedDeviceSelfTestTime);
      }
      if (deviceSelfTestOptions_ != null) {
        output.WriteRawTag(170, 10);
        output.WriteMessage(DeviceSelfTestOptions);
      }
      if (FirmwareUpdateGranularity != 0) {
        output.WriteRawTag(176, 10);
        output.WriteInt32(FirmwareUpdateGranularity);
      }
      if (KeepAliveSupport != 0) {
        output.WriteRawTag(184, 10);
        output.WriteInt32(KeepAliveSupport);
      }
      if (hostControlledThermalMgmtAttributes_ != null) {
        output.WriteRawTag(194, 10);
        output.WriteMessage(HostControlledThermalMgmtAttributes);
      }
      if (MinThermalMgmtTemperature != 0) {
        output.WriteRawTag(200, 10);
        output.WriteInt32(MinThermalMgmtTemperature);
      }
      if (MaxThermalMgmtTemperature != 0) {
        output.WriteRawTag(208, 10);
        output.WriteInt32(MaxThermalMgmtTemperature);
      }
      if (sanitizeCap_ != null) {
        output.WriteRawTag(218, 10);
        output.WriteMessage(SanitizeCap);
      }
      if (HostMemoryBufferMinDescriptorEntrySize != 0) {
        output.WriteRawTag(224, 10);
        output.WriteUInt32(HostMemoryBufferMinDescriptorEntrySize);
      }
      if (HostMemoryMaxDescriptorsEntries != 0) {
        output.WriteRawTag(232, 10);
        output.WriteInt32(HostMemoryMaxDescriptorsEntries);
      }
      if (NvmSetIdentifierMax != 0) {
        output.WriteRawTag(240, 10);
        output.WriteInt32(NvmSetIdentifierMax);
      }
      if (EnduranceGroupIdentifierMax != 0) {
        output.WriteRawTag(248, 10);
        output.WriteInt32(EnduranceGroupIdentifierMax);
      }
      if (AnaTransitionTime != 0) {
        output.WriteRawTag(128, 11);
        output.WriteInt32(AnaTransitionTime);
      }
      if (asymmetricNamespaceAccessCap_ != null) {
        output.WriteRawTag(138, 11);
        output.WriteMessage(AsymmetricNamespaceAccessCap);
      }
      if (AnaGroupIdentifierMax != 0) {
        output.WriteRawTag(144, 11);
        output.WriteUInt32(AnaGroupIdentifierMax);
      }
      if (NumberOfAnaGroupIdentifiers != 0) {
        output.WriteRawTag(152, 11);
        output.WriteUInt32(NumberOfAnaGroupIdentifiers);
      }
      if (PersistentEventLogSize != 0UL) {
        // PersistentEventLogSize is the one 64-bit field here. It is compared with 0UL and written
        // as an unsigned 64-bit varint of up to ten bytes.
        output.WriteRawTag(160, 11);
        output.WriteUInt64(PersistentEventLogSize);
      }
      if (submissionQueueEntrySize_ != null) {
        // Tag 138, 21 is 10 + 21 × 128 = 2698 = 337 << 3 | 2, field 337. This is another gap in
        // numbering, and order is still ascending.
        output.WriteRawTag(138, 21);
        output.WriteMessage(SubmissionQueueEntrySize);
      }
      if (completionQueueEntrySize_ != null) {
        output.WriteRawTag(146, 21);
        output.WriteMessage(CompletionQueueEntrySize);
      }
      if (MaxOutstandingCommands != 0) {
        output.WriteRawTag(152, 21);
        output.WriteInt32(MaxOutstandingCommands);
      }
      if (NumberOfNamespaces != 0) {
        output.WriteRawTag(160, 21);
        output.WriteUInt32(NumberOfNamespaces);
      }
      if (optionalNvmCommandSupport_ != null) {
        output.WriteRawTag(170, 21);
        output.WriteMessage(OptionalNvmCommandSupport);
      }
      if (fusedOperationSupport_ != null) {
        output.WriteRawTag(178, 21);
        output.WriteMessage(FusedOperationSupport);
      }
      if (formatNvmAttributes_ != null) {
        output.WriteRawTag(186, 21);
        output.WriteMessage(FormatNvmAttributes);
      }
      if (volatileWriteCache_ != null) {
        output.WriteRawTag(194, 21);
        output.WriteMessage(VolatileWriteCache);
      }
      if (AtomicWriteUnitNormal != 0) {
        output.WriteRawTag(200, 21);
        output.WriteInt32(AtomicWriteUnitNormal);
      }
      if (AtomicWriteUnitPowerFail != 0) {
        output.WriteRawTag(208, 21);
        output.WriteInt32(AtomicWriteUnitPowerFail);
      }
      if (nvmVendorSpecificCommandCfg_ != null) {
        output.WriteRawTag(218, 21);
        output.WriteMessage(NvmVendorSpecificCommandCfg);
      }
      if (namespaceWriteProtectionCap_ != null) {
        output.WriteRawTag(226, 21);
        output.WriteMessage(NamespaceWriteProtectionCap);
      }
      if (AtomicCompareAndWriteUnit != 0) {
        output.WriteRawTag(232, 21);
        output.WriteInt32(AtomicCompareAndWriteUnit);
      }
      if (sglSupport_ != null) {
        output.WriteRawTag(242, 21);
        output.WriteMessage(SglSupport);
      }
      if (MaxNumberOfAllowedNamespaces != 0) {
        output.WriteRawTag(248, 21);
        output.WriteUInt32(MaxNumberOfAllowedNamespaces);
      }
      if (NvmSubsystemNvmeQualifiedName.Length != 0) {
        // Tag 130, 22 is 2 + 22 × 128 = 2818 = 352 << 3 | 2, field 352, written as a
        // length-prefixed UTF-8 string.
        output.WriteRawTag(130, 22);
        output.WriteString(NvmSubsystemNvmeQualifiedName);
      }
      // The repeated field writes every element with its own tag through the codec, in list order,
      // and writes nothing for an empty list. Its place between field 352 and the field-354 tag
      // below keeps output ordered.
      powerStateDesc_.WriteTo(ref output, _repeated_powerStateDesc_codec);
      if (vendorSpecificInfo_ != null) {
        // Tag 146, 22 is 18 + 22 × 128 = 2834 = 354 << 3 | 2, field 354, the last known field
        // written.
        output.WriteRawTag(146, 22);
        output.WriteMessage(VendorSpecificInfo);
      }
      // Unknown fields kept from parsing are appended after all known ones, so a parse-then-write
      // round trip keeps data this schema does not describe. Null means none were kept.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Returns the exact byte count that InternalWriteTo will produce, without writing anything.
    /// ComputeMessageSize, used here for child messages, depends on this same method in those
    /// children.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The total starts at zero, so a message with every field at its default and no unknown
      // fields sizes to 0, matching the writer's empty output.
      int size = 0;
      if (PciVendorId != 0) {
        // The leading 1 is the tag byte, since fields 1 to 15 have one-byte tags. ComputeInt32Size
        // gives 1 to 5 bytes for non-negative values and 10 for negative ones. For example,
        // PciVendorId = 300 needs a two-byte varint, so it adds 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PciVendorId);
      }
      if (PciSubsystemVendorId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PciSubsystemVendorId);
      }
      if (SerialNumber.Length != 0) {
        // ComputeStringSize counts the varint length prefix plus the UTF-8 byte count, not the
        // char count. A 20-character ASCII serial adds 1 + 1 + 20 = 22.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SerialNumber);
      }
      if (ModelNumber.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ModelNumber);
      }
      if (FirmwareRevision.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FirmwareRevision);
      }
      if (RecommendedArbitrationBurst != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RecommendedArbitrationBurst);
      }
      if (IeeeOuiIdentifier != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(IeeeOuiIdentifier);
      }
      if (controllerMultiPathIoAndNamespaceSharingCap_ != null) {
        // ComputeMessageSize takes the child's own size and adds its varint length prefix, so a
        // nested message costs its whole subtree plus tag and prefix. An empty child costs 1 + 1 =
        // 2.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ControllerMultiPathIoAndNamespaceSharingCap);
      }
      if (MaxDataTransferSize != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(MaxDataTransferSize);
      }
      if (ControllerId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ControllerId);
      }
      if (version_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Version);
      }
      if (Rtd3ResumeLatency != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Rtd3ResumeLatency);
      }
      if (Rtd3EntryLatency != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Rtd3EntryLatency);
      }
      if (optionalAsynchronousEventsSupported_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OptionalAsynchronousEventsSupported);
      }
      if (controllerAttributes_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ControllerAttributes);
      }
      if (readRecoveryLevelsSupported_ != null) {
        // The constant changes from 1 to 2 here because field 16 and above have two-byte tags,
        // matching the two-byte WriteRawTag calls. If a field is renumbered across the 15/16
        // boundary, both places must change together.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ReadRecoveryLevelsSupported);
      }
      if (ControllerType != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ControllerType);
      }
      if (FruGloballyUniqueIdentifier.Length != 0) {
        // Bytes are counted as length prefix plus raw length. A 16-byte identifier adds 2 + 1 + 16
        // = 19.
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(FruGloballyUniqueIdentifier);
      }
      if (CommandRetryDelayTime1 != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(CommandRetryDelayTime1);
      }
      if (CommandRetryDelayTime2 != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(CommandRetryDelayTime2);
      }
      if (CommandRetryDelayTime3 != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(CommandRetryDelayTime3);
      }
      if (optionalAdminCommandSupport_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OptionalAdminCommandSupport);
      }
      if (AbortCommandLimit != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AbortCommandLimit);
      }
      if (AsynchronousEventRequestLimit != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AsynchronousEventRequestLimit);
      }
      if (firmwareUpdates_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FirmwareUpdates);
      }
      if (logPageAttributes_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LogPageAttributes);
      }
      if (ErrorLogPageEntries != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ErrorLogPageEntries);
      }
      if (NumberOfPowerStatesSupport != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(NumberOfPowerStatesSupport);
      }
      if (adminVendorSpecificCommandCfg_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(AdminVendorSpecificCommandCfg);
      }
      if (autoPowerStateTransitionAttributes_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(AutoPowerStateTransitionAttributes);
      }
      if (WarningCompositeTemperatureThreshold != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(WarningCompositeTemperatureThreshold);
      }
      if (CriticalCompositeTemperatureThreshold != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(CriticalCompositeTemperatureThreshold);
      }
      if (MaxTimeForFirmwareActivation != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(MaxTimeForFirmwareActivation);
      }
      if (HostMemoryBufferPreferredSize != 0) {
        // Unsigned sizes never reach ten bytes. A uint32 of 2^31 or more needs five, so this field
        // then adds 2 + 5 = 7.
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(HostMemoryBufferPreferredSize);
      }
      if (HostMemoryBufferMinSize != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(HostMemoryBufferMinSize);
      }
      if (TotalNvmCapacity.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(TotalNvmCapacity);
      }
      if (UnallocatedNvmCapacity.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(UnallocatedNvmCapacity);
      }
      if (replayProtectedMemoryBlockSupport_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ReplayProtectedMemoryBlockSupport);
      }
      if (ExtendedDeviceSelfTestTime != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(ExtendedDeviceSelfTestTime);
      }
      if (deviceSelfTestOptions_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DeviceSelfTestOptions);
      }
      if (FirmwareUpdateGranularity != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(FirmwareUpdateGranularity);
      }
      if (KeepAliveSupport != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(KeepAliveSupport);
      }
      if (hostControlledThermalMgmtAttributes_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HostControlledThermalMgmtAttributes);
      }
      if (MinThermalMgmtTemperature != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(MinThermalMgmtTemperature);
      }
      if (MaxThermalMgmtTemperature != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(MaxThermalMgmtTemperature);
      }
      if (sanitizeCap_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SanitizeCap);
      }
      if (HostMemoryBufferMinDescriptorEntrySize != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(HostMemoryBufferMinDescriptorEntrySize);
      }
      if (HostMemoryMaxDescriptorsEntries != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(HostMemoryMaxDescriptorsEntries);
      }
      if (NvmSetIdentifierMax != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(NvmSetIdentifierMax);
      }
      if (EnduranceGroupIdentifierMax != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(EnduranceGroupIdentifierMax);
      }
      if (AnaTransitionTime != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AnaTransitionTime);
      }
      if (asymmetricNamespaceAccessCap_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(AsymmetricNamespaceAccessCap);
      }
      if (AnaGroupIdentifierMax != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(AnaGroupIdentifierMax);
      }
      if (NumberOfAnaGroupIdentifiers != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(NumberOfAnaGroupIdentifiers);
      }
      if (PersistentEventLogSize != 0UL) {
        // ComputeUInt64Size gives 1 to 10 bytes. For example, 2^32 has 33 significant bits and
        // needs five 7-bit groups, so this field adds 2 + 5 = 7.
        size += 2 + pb::CodedOutputStream.ComputeUInt64Size(PersistentEventLogSize);
      }
      if (submissionQueueEntrySize_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SubmissionQueueEntrySize);
      }
      if (completionQueueEntrySize_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(CompletionQueueEntrySize);
      }
      if (MaxOutstandingCommands != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(MaxOutstandingCommands);
      }
      if (NumberOfNamespaces != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(NumberOfNamespaces);
      }
      if (optionalNvmCommandSupport_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(OptionalNvmCommandSupport);
      }
      if (fusedOperationSupport_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FusedOperationSupport);
      }
      if (formatNvmAttributes_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FormatNvmAttributes);
      }
      if (volatileWriteCache_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(VolatileWriteCache);
      }
      if (AtomicWriteUnitNormal != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AtomicWriteUnitNormal);
      }
      if (AtomicWriteUnitPowerFail != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AtomicWriteUnitPowerFail);
      }
      if (nvmVendorSpecificCommandCfg_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(NvmVendorSpecificCommandCfg);
      }
      if (namespaceWriteProtectionCap_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(NamespaceWriteProtectionCap);
      }
      if (AtomicCompareAndWriteUnit != 0) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(AtomicCompareAndWriteUnit);
      }
      if (sglSupport_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SglSupport);
      }
      if (MaxNumberOfAllowedNamespaces != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(MaxNumberOfAllowedNamespaces);
      }
      if (NvmSubsystemNvmeQualifiedName.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(NvmSubsystemNvmeQualifiedName);
      }
      // No tag constant is added here, because the repeated-field size already includes every
      // element's tag and payload. It is 0 for an empty list, matching the writer.
      size += powerStateDesc_.CalculateSize(_repeated_powerStateDesc_codec);
      if (vendorSpecificInfo_ != null) {
        // Field 354 also uses a two-byte tag; every field number from 16 up to 2047 needs exactly
        // two tag bytes.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(VendorSpecificInfo);
      }
      if (_unknownFields != null) {
        // Unknown fields add their stored encoded size, mirroring the final write step, so the
        // returned total equals the bytes InternalWriteTo emits.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
  }

  #endregion

}

#endregion Designer generated code
