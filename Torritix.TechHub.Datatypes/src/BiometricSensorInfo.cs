/*
 * Holds one biometric sensor's device and driver details as a protobuf message and gives every
 * instance the same catalog metadata record. Most scalar fields use nullable wrapper codecs, so
 * null means a field is absent while an empty string, false or 0 is a real, present value. The
 * driver date is a nested Timestamp, the sensor type is a plain enum, and the capabilities are a
 * repeated string list. Writing goes from WriteTo into InternalWriteTo, reading goes from the
 * Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, and CalculateSize must count
 * exactly the bytes InternalWriteTo emits. Clone, Equals, GetHashCode and
 * MergeFrom(BiometricSensorInfo) each walk the same eighteen fields plus the unknown-field set.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using pbwkt = global::Google.Protobuf.WellKnownTypes;
using skdm = global::Torritix.TechHub.Sdk.Metadata;
using thm = global::Torritix.TechHub.Metadata;
using sctxs = global::System.Diagnostics;

namespace Torritix.TechHub.Datatypes {
  /// <summary>
  /// Debugger windows show the JSON diagnostic text from ToString instead of the type name, and nq
  /// drops the surrounding quotes.
  /// </summary>
  [sctxs::DebuggerDisplay("{ToString(),nq}")]
  public sealed class BiometricSensorInfo : pb::IMessage<BiometricSensorInfo>, pb::IMessage, global::System.IEquatable<BiometricSensorInfo>, pb::IDeepCloneable<BiometricSensorInfo>, pb::IBufferMessage, skdm::IMetadataProvider<thm::CollectionDatatypeMetadata> {
    /// <summary>
    /// One parser is shared by all callers; its factory makes a fresh empty instance for each
    /// parse, which InternalMergeFrom then fills from the input.
    /// </summary>
    private static readonly pb::MessageParser<BiometricSensorInfo> _parser = new pb::MessageParser<BiometricSensorInfo>(() => new BiometricSensorInfo());
    /// <summary>
    /// Stores tags that InternalMergeFrom did not recognise, so they survive a read-then-write
    /// round trip; Equals compares them, MergeFrom combines them, and the field stays null until
    /// such a tag is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BiometricSensorInfo> Parser { get { return _parser; } }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 takes the first message type declared in the reflection descriptor, so this relies
      // on BiometricSensorInfo staying first in that file.
      get { return global::Torritix.TechHub.Datatypes.BiometricSensorInfoReflection.Descriptor.MessageTypes[0]; }
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Lets code that holds only an IMessage reach the same static descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// Built once by the static constructor and then shared by every instance through the Metadata
    /// property.
    /// </summary>
    private static readonly thm::CollectionDatatypeMetadata _metadata;

    /// <summary>
    /// Runs once, before the type is first used; the id, name, version, commodity type, schema file
    /// name, state, trigger, volatility and the two durations are passed by position, so their
    /// order must match the CollectionDatatypeMetadata constructor.
    /// </summary>
    static BiometricSensorInfo() {
      thm::CollectionDatatypeMetadata metadata = new thm::CollectionDatatypeMetadata(
          new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{0cc7963a-c068-4aa2-9fb7-80182a6ee94f}"),
          "BiometricSensorInfo",
          global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
          skdm::CommodityType.BiometricDevice,
          "BiometricSensorInfo.proto",
          skdm::DatatypeState.Enabled,
          thm::CollectionTrigger.EventBased,
          thm::Volatility.Volatile,
          global::System.TimeSpan.FromDays(1),
          global::System.TimeSpan.FromSeconds(15)) {
        // This Description belongs to the metadata object and is separate from the message's own
        // Description field number 18.
        Description = "Biometric Sensor",
      };
      _metadata = metadata;
    }

    /// <summary>
    /// Each instance initialises this from the static field, so all instances return the same
    /// metadata object; the static constructor has already run by the time any instance initializer
    /// reads _metadata.
    /// </summary>
    public thm::CollectionDatatypeMetadata Metadata { get; } = _metadata;

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BiometricSensorInfo() {
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BiometricSensorInfo(BiometricSensorInfo other) : this() {
      Name = other.Name;
      ClassGuid = other.ClassGuid;
      HardwareId = other.HardwareId;
      DeviceInstanceId = other.DeviceInstanceId;
      PNPClass = other.PNPClass;
      IsPresent = other.IsPresent;
      Service = other.Service;
      DriverVersion = other.DriverVersion;
      InfName = other.InfName;
      DriverProvider = other.DriverProvider;
      // A null driver date stays null instead of becoming an empty Timestamp, so the copy also
      // leaves field 11 out when written.
      driverDate_ = other.driverDate_ != null ? other.driverDate_.Clone() : null;
      WinBioUnitID = other.WinBioUnitID;
      biometricSensorType_ = other.biometricSensorType_;
      DeviceBusID = other.DeviceBusID;
      DriverName = other.DriverName;
      Manufacturer = other.Manufacturer;
      // Replaces the empty list that the field initializer created; this is allowed despite
      // readonly because it runs inside a constructor.
      capability_ = other.capability_.Clone();
      Description = other.Description;
      // Unknown tags are copied as well, so the clone writes the same bytes as the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BiometricSensorInfo Clone() {
      // Delegates to the copy constructor, so any change to what that constructor copies also
      // changes Clone.
      return new BiometricSensorInfo(this);
    }

    /// <summary>Field number for the "Name" field.</summary>
    public const int NameFieldNumber = 1;
    /// <summary>
    /// Tag 10 is (1 &lt;&lt; 3) | 2: the string travels as a length-delimited wrapper message,
    /// which keeps null (absent, nothing written) distinct from "" (present and empty).
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    /// <summary>
    /// Null means Name is absent; the setter stores whatever it is given without any checks.
    /// </summary>
    private string name_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = value;
      }
    }

    /// <summary>Field number for the "ClassGuid" field.</summary>
    public const int ClassGuidFieldNumber = 2;
    /// <summary>
    /// Tag 18 is (2 &lt;&lt; 3) | 2; every wrapper codec in this class follows the same rule, tag =
    /// field number × 8 + 2.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_classGuid_codec = pb::FieldCodec.ForClassWrapper<string>(18);
    private string classGuid_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ClassGuid {
      get { return classGuid_; }
      set {
        classGuid_ = value;
      }
    }

    /// <summary>Field number for the "HardwareId" field.</summary>
    public const int HardwareIdFieldNumber = 3;
    private static readonly pb::FieldCodec<string> _single_hardwareId_codec = pb::FieldCodec.ForClassWrapper<string>(26);
    private string hardwareId_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string HardwareId {
      get { return hardwareId_; }
      set {
        hardwareId_ = value;
      }
    }

    /// <summary>Field number for the "DeviceInstanceId" field.</summary>
    public const int DeviceInstanceIdFieldNumber = 4;
    private static readonly pb::FieldCodec<string> _single_deviceInstanceId_codec = pb::FieldCodec.ForClassWrapper<string>(34);
    private string deviceInstanceId_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceInstanceId {
      get { return deviceInstanceId_; }
      set {
        deviceInstanceId_ = value;
      }
    }

    /// <summary>Field number for the "PNPClass" field.</summary>
    public const int PNPClassFieldNumber = 5;
    private static readonly pb::FieldCodec<string> _single_pNPClass_codec = pb::FieldCodec.ForClassWrapper<string>(42);
    private string pNPClass_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PNPClass {
      get { return pNPClass_; }
      set {
        pNPClass_ = value;
      }
    }

    /// <summary>Field number for the "IsPresent" field.</summary>
    public const int IsPresentFieldNumber = 6;
    /// <summary>
    /// The bool wrapper uses tag 50 = (6 &lt;&lt; 3) | 2, and because the value is nullable a
    /// present false is still written rather than dropped.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_isPresent_codec = pb::FieldCodec.ForStructWrapper<bool>(50);
    private bool? isPresent_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? IsPresent {
      get { return isPresent_; }
      set {
        isPresent_ = value;
      }
    }

    /// <summary>Field number for the "Service" field.</summary>
    public const int ServiceFieldNumber = 7;
    private static readonly pb::FieldCodec<string> _single_service_codec = pb::FieldCodec.ForClassWrapper<string>(58);
    private string service_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Service {
      get { return service_; }
      set {
        service_ = value;
      }
    }

    /// <summary>Field number for the "DriverVersion" field.</summary>
    public const int DriverVersionFieldNumber = 8;
    private static readonly pb::FieldCodec<string> _single_driverVersion_codec = pb::FieldCodec.ForClassWrapper<string>(66);
    private string driverVersion_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverVersion {
      get { return driverVersion_; }
      set {
        driverVersion_ = value;
      }
    }

    /// <summary>Field number for the "InfName" field.</summary>
    public const int InfNameFieldNumber = 9;
    private static readonly pb::FieldCodec<string> _single_infName_codec = pb::FieldCodec.ForClassWrapper<string>(74);
    private string infName_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string InfName {
      get { return infName_; }
      set {
        infName_ = value;
      }
    }

    /// <summary>Field number for the "DriverProvider" field.</summary>
    public const int DriverProviderFieldNumber = 10;
    private static readonly pb::FieldCodec<string> _single_driverProvider_codec = pb::FieldCodec.ForClassWrapper<string>(82);
    private string driverProvider_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverProvider {
      get { return driverProvider_; }
      set {
        driverProvider_ = value;
      }
    }

    /// <summary>Field number for the "DriverDate" field.</summary>
    public const int DriverDateFieldNumber = 11;
    /// <summary>
    /// The nested Timestamp has no codec, so tag 90 = (11 &lt;&lt; 3) | 2 is handled by hand in the
    /// read and write paths; the property hands out the live object, so changing it changes this
    /// message.
    /// </summary>
    private pbwkt::Timestamp driverDate_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbwkt::Timestamp DriverDate {
      get { return driverDate_; }
      set {
        driverDate_ = value;
      }
    }

    /// <summary>Field number for the "WinBioUnitID" field.</summary>
    public const int WinBioUnitIDFieldNumber = 12;
    /// <summary>
    /// Tag 98 = (12 &lt;&lt; 3) | 2; a present 0 is written and read back as 0 and stays distinct
    /// from null.
    /// </summary>
    private static readonly pb::FieldCodec<int?> _single_winBioUnitID_codec = pb::FieldCodec.ForStructWrapper<int>(98);
    private int? winBioUnitID_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? WinBioUnitID {
      get { return winBioUnitID_; }
      set {
        winBioUnitID_ = value;
      }
    }

    /// <summary>Field number for the "BiometricSensorType" field.</summary>
    public const int BiometricSensorTypeFieldNumber = 13;
    /// <summary>
    /// A plain enum rather than a wrapper, so it has no absent state; 0 counts as unset and is
    /// skipped when writing, sizing and hashing.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.BiometricSensorSubType biometricSensorType_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.BiometricSensorSubType BiometricSensorType {
      get { return biometricSensorType_; }
      set {
        biometricSensorType_ = value;
      }
    }

    /// <summary>Field number for the "DeviceBusID" field.</summary>
    public const int DeviceBusIDFieldNumber = 14;
    private static readonly pb::FieldCodec<string> _single_deviceBusID_codec = pb::FieldCodec.ForClassWrapper<string>(114);
    private string deviceBusID_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceBusID {
      get { return deviceBusID_; }
      set {
        deviceBusID_ = value;
      }
    }

    /// <summary>Field number for the "DriverName" field.</summary>
    public const int DriverNameFieldNumber = 15;
    private static readonly pb::FieldCodec<string> _single_driverName_codec = pb::FieldCodec.ForClassWrapper<string>(122);
    private string driverName_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverName {
      get { return driverName_; }
      set {
        driverName_ = value;
      }
    }

    /// <summary>Field number for the "Manufacturer" field.</summary>
    public const int ManufacturerFieldNumber = 16;
    /// <summary>
    /// Tag 130 = (16 &lt;&lt; 3) | 2 is above 127, so its varint takes two bytes; the codec
    /// includes that in its size, unlike the hand-written 1 + used for fields 11 and 13.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_manufacturer_codec = pb::FieldCodec.ForClassWrapper<string>(130);
    private string manufacturer_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Manufacturer {
      get { return manufacturer_; }
      set {
        manufacturer_ = value;
      }
    }

    /// <summary>Field number for the "Capability" field.</summary>
    public const int CapabilityFieldNumber = 17;
    /// <summary>
    /// Each capability is written as its own wrapper element under tag 138 = (17 &lt;&lt; 3) | 2,
    /// one tag per element.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_capability_codec = pb::FieldCodec.ForClassWrapper<string>(138);
    /// <summary>
    /// Readonly and never null: callers change its contents through Capability but cannot swap in
    /// another list.
    /// </summary>
    private readonly pbc::RepeatedField<string> capability_ = new pbc::RepeatedField<string>();
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Capability {
      get { return capability_; }
    }

    /// <summary>Field number for the "Description" field.</summary>
    public const int DescriptionFieldNumber = 18;
    private static readonly pb::FieldCodec<string> _single_description_codec = pb::FieldCodec.ForClassWrapper<string>(146);
    private string description_;
    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description {
      get { return description_; }
      set {
        description_ = value;
      }
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for null or for a different type, and the typed overload then
      // returns false.
      return Equals(other as BiometricSensorInfo);
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BiometricSensorInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != compares by value and treats two nulls as equal, so absent equals absent but
      // null never equals "".
      if (Name != other.Name) return false;
      if (ClassGuid != other.ClassGuid) return false;
      if (HardwareId != other.HardwareId) return false;
      if (DeviceInstanceId != other.DeviceInstanceId) return false;
      if (PNPClass != other.PNPClass) return false;
      // The lifted comparison on bool? makes null equal only to null, so an absent IsPresent
      // differs from false.
      if (IsPresent != other.IsPresent) return false;
      if (Service != other.Service) return false;
      if (DriverVersion != other.DriverVersion) return false;
      if (InfName != other.InfName) return false;
      if (DriverProvider != other.DriverProvider) return false;
      // object.Equals deals with null on either side before it calls Timestamp's own Equals.
      if (!object.Equals(DriverDate, other.DriverDate)) return false;
      if (WinBioUnitID != other.WinBioUnitID) return false;
      if (BiometricSensorType != other.BiometricSensorType) return false;
      if (DeviceBusID != other.DeviceBusID) return false;
      if (DriverName != other.DriverName) return false;
      if (Manufacturer != other.Manufacturer) return false;
      // RepeatedField equality compares the count and then each element in order, so the same
      // capabilities in a different order are unequal.
      if (!capability_.Equals(other.capability_)) return false;
      if (Description != other.Description) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present field, mirroring Equals so that equal
      // messages get equal hashes.
      int hash = 1;
      if (name_ != null) hash ^= Name.GetHashCode();
      if (classGuid_ != null) hash ^= ClassGuid.GetHashCode();
      if (hardwareId_ != null) hash ^= HardwareId.GetHashCode();
      if (deviceInstanceId_ != null) hash ^= DeviceInstanceId.GetHashCode();
      if (pNPClass_ != null) hash ^= PNPClass.GetHashCode();
      // false.GetHashCode() is 0, so a present false leaves the same hash as an absent IsPresent;
      // this is allowed because Equals still tells them apart.
      if (isPresent_ != null) hash ^= IsPresent.GetHashCode();
      if (service_ != null) hash ^= Service.GetHashCode();
      if (driverVersion_ != null) hash ^= DriverVersion.GetHashCode();
      if (infName_ != null) hash ^= InfName.GetHashCode();
      if (driverProvider_ != null) hash ^= DriverProvider.GetHashCode();
      if (driverDate_ != null) hash ^= DriverDate.GetHashCode();
      if (winBioUnitID_ != null) hash ^= WinBioUnitID.GetHashCode();
      // The unset enum value 0 is skipped, which matches the rule used when writing.
      if (BiometricSensorType != 0) hash ^= BiometricSensorType.GetHashCode();
      if (deviceBusID_ != null) hash ^= DeviceBusID.GetHashCode();
      if (driverName_ != null) hash ^= DriverName.GetHashCode();
      if (manufacturer_ != null) hash ^= Manufacturer.GetHashCode();
      // Mixed in on every call with no null check, since the list field is never null.
      hash ^= capability_.GetHashCode();
      if (description_ != null) hash ^= Description.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the fields as JSON for diagnostics; the DebuggerDisplay attribute shows this same
      // text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes back into InternalWriteTo through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order and only when present, so a null wrapper field
      // writes no bytes at all.
      if (name_ != null) {
        _single_name_codec.WriteTagAndValue(ref output, Name);
      }
      if (classGuid_ != null) {
        _single_classGuid_codec.WriteTagAndValue(ref output, ClassGuid);
      }
      if (hardwareId_ != null) {
        _single_hardwareId_codec.WriteTagAndValue(ref output, HardwareId);
      }
      if (deviceInstanceId_ != null) {
        _single_deviceInstanceId_codec.WriteTagAndValue(ref output, DeviceInstanceId);
      }
      if (pNPClass_ != null) {
        _single_pNPClass_codec.WriteTagAndValue(ref output, PNPClass);
      }
      if (isPresent_ != null) {
        _single_isPresent_codec.WriteTagAndValue(ref output, IsPresent);
      }
      if (service_ != null) {
        _single_service_codec.WriteTagAndValue(ref output, Service);
      }
      if (driverVersion_ != null) {
        _single_driverVersion_codec.WriteTagAndValue(ref output, DriverVersion);
      }
      if (infName_ != null) {
        _single_infName_codec.WriteTagAndValue(ref output, InfName);
      }
      if (driverProvider_ != null) {
        _single_driverProvider_codec.WriteTagAndValue(ref output, DriverProvider);
      }
      if (driverDate_ != null) {
        // 90 = (11 << 3) | 2; WriteMessage puts the length prefix in front of the Timestamp bytes.
        output.WriteRawTag(90);
        output.WriteMessage(DriverDate);
      }
      if (winBioUnitID_ != null) {
        _single_winBioUnitID_codec.WriteTagAndValue(ref output, WinBioUnitID);
      }
      if (BiometricSensorType != 0) {
        // 104 = (13 << 3) | 0: the enum is written as a bare varint with no length prefix.
        output.WriteRawTag(104);
        output.WriteEnum((int) BiometricSensorType);
      }
      if (deviceBusID_ != null) {
        _single_deviceBusID_codec.WriteTagAndValue(ref output, DeviceBusID);
      }
      if (driverName_ != null) {
        _single_driverName_codec.WriteTagAndValue(ref output, DriverName);
      }
      if (manufacturer_ != null) {
        _single_manufacturer_codec.WriteTagAndValue(ref output, Manufacturer);
      }
      // Writes nothing for an empty list, so it needs no presence check.
      capability_.WriteTo(ref output, _repeated_capability_codec);
      if (description_ != null) {
        _single_description_codec.WriteTagAndValue(ref output, Description);
      }
      if (_unknownFields != null) {
        // Unknown tags are written last, after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo, because callers use this number for buffer
      // sizes and length prefixes.
      int size = 0;
      if (name_ != null) {
        size += _single_name_codec.CalculateSizeWithTag(Name);
      }
      if (classGuid_ != null) {
        size += _single_classGuid_codec.CalculateSizeWithTag(ClassGuid);
      }
      if (hardwareId_ != null) {
        size += _single_hardwareId_codec.CalculateSizeWithTag(HardwareId);
      }
      if (deviceInstanceId_ != null) {
        size += _single_deviceInstanceId_codec.CalculateSizeWithTag(DeviceInstanceId);
      }
      if (pNPClass_ != null) {
        size += _single_pNPClass_codec.CalculateSizeWithTag(PNPClass);
      }
      if (isPresent_ != null) {
        size += _single_isPresent_codec.CalculateSizeWithTag(IsPresent);
      }
      if (service_ != null) {
        size += _single_service_codec.CalculateSizeWithTag(Service);
      }
      if (driverVersion_ != null) {
        size += _single_driverVersion_codec.CalculateSizeWithTag(DriverVersion);
      }
      if (infName_ != null) {
        size += _single_infName_codec.CalculateSizeWithTag(InfName);
      }
      if (driverProvider_ != null) {
        size += _single_driverProvider_codec.CalculateSizeWithTag(DriverProvider);
      }
      if (driverDate_ != null) {
        // The 1 is the single byte of tag 90; ComputeMessageSize adds the length prefix and the
        // Timestamp body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DriverDate);
      }
      if (winBioUnitID_ != null) {
        size += _single_winBioUnitID_codec.CalculateSizeWithTag(WinBioUnitID);
      }
      if (BiometricSensorType != 0) {
        // The 1 is the byte of tag 104; for example, an enum value of 3 needs one varint byte,
        // giving 2 in total, while a negative value needs ten varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) BiometricSensorType);
      }
      if (deviceBusID_ != null) {
        size += _single_deviceBusID_codec.CalculateSizeWithTag(DeviceBusID);
      }
      if (driverName_ != null) {
        size += _single_driverName_codec.CalculateSizeWithTag(DriverName);
      }
      if (manufacturer_ != null) {
        size += _single_manufacturer_codec.CalculateSizeWithTag(Manufacturer);
      }
      // Adds the tag and wrapper size of every element, and 0 for an empty list.
      size += capability_.CalculateSize(_repeated_capability_codec);
      if (description_ != null) {
        size += _single_description_codec.CalculateSizeWithTag(Description);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BiometricSensorInfo other) {
      // A null source is ignored instead of raising an error.
      if (other == null) {
        return;
      }
      if (other.name_ != null) {
        // Takes the incoming value when this field is absent or when the incoming value is
        // non-empty: this "A" with other "" keeps "A", while this null with other "" becomes "".
        if (name_ == null || other.Name != "") {
          Name = other.Name;
        }
      }
      if (other.classGuid_ != null) {
        if (classGuid_ == null || other.ClassGuid != "") {
          ClassGuid = other.ClassGuid;
        }
      }
      if (other.hardwareId_ != null) {
        if (hardwareId_ == null || other.HardwareId != "") {
          HardwareId = other.HardwareId;
        }
      }
      if (other.deviceInstanceId_ != null) {
        if (deviceInstanceId_ == null || other.DeviceInstanceId != "") {
          DeviceInstanceId = other.DeviceInstanceId;
        }
      }
      if (other.pNPClass_ != null) {
        if (pNPClass_ == null || other.PNPClass != "") {
          PNPClass = other.PNPClass;
        }
      }
      if (other.isPresent_ != null) {
        // The same rule for bool: an incoming false only fills an absent IsPresent and never
        // overwrites an existing true.
        if (isPresent_ == null || other.IsPresent != false) {
          IsPresent = other.IsPresent;
        }
      }
      if (other.service_ != null) {
        if (service_ == null || other.Service != "") {
          Service = other.Service;
        }
      }
      if (other.driverVersion_ != null) {
        if (driverVersion_ == null || other.DriverVersion != "") {
          DriverVersion = other.DriverVersion;
        }
      }
      if (other.infName_ != null) {
        if (infName_ == null || other.InfName != "") {
          InfName = other.InfName;
        }
      }
      if (other.driverProvider_ != null) {
        if (driverProvider_ == null || other.DriverProvider != "") {
          DriverProvider = other.DriverProvider;
        }
      }
      if (other.driverDate_ != null) {
        // The Timestamp is merged field by field into the existing one instead of being replaced;
        // an absent one is created first so the merge has a target.
        if (driverDate_ == null) {
          DriverDate = new pbwkt::Timestamp();
        }
        DriverDate.MergeFrom(other.DriverDate);
      }
      if (other.winBioUnitID_ != null) {
        // An incoming 0 only fills an absent id, while an incoming 5 over an existing 2 gives 5.
        if (winBioUnitID_ == null || other.WinBioUnitID != 0) {
          WinBioUnitID = other.WinBioUnitID;
        }
      }
      // Enum 0 means unset, so it never overwrites a type that is already set.
      if (other.BiometricSensorType != 0) {
        BiometricSensorType = other.BiometricSensorType;
      }
      if (other.deviceBusID_ != null) {
        if (deviceBusID_ == null || other.DeviceBusID != "") {
          DeviceBusID = other.DeviceBusID;
        }
      }
      if (other.driverName_ != null) {
        if (driverName_ == null || other.DriverName != "") {
          DriverName = other.DriverName;
        }
      }
      if (other.manufacturer_ != null) {
        if (manufacturer_ == null || other.Manufacturer != "") {
          Manufacturer = other.Manufacturer;
        }
      }
      // Appends rather than replaces: merging ["a"] into ["a"] gives ["a", "a"], and duplicates
      // are kept.
      capability_.Add(other.capability_);
      if (other.description_ != null) {
        if (description_ == null || other.Description != "") {
          Description = other.Description;
        }
      }
      // Combines both unknown-field sets so that tags from either source survive.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage routes into InternalMergeFrom; fields that are already set are merged into
      // rather than cleared first.
      input.ReadRawMessage(this);
    }

    [sctxs::DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the end of the current length-limited
      // message, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags, including a known field number read with an unexpected wire type,
            // are stored rather than dropped, so writing the message again keeps them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_name_codec.Read(ref input);
            // Uses the same rule as MergeFrom(BiometricSensorInfo): when a tag repeats, a later ""
            // does not erase an earlier value from the same stream.
            if (name_ == null || value != "") {
              Name = value;
            }
            break;
          }
          case 18: {
            string value = _single_classGuid_codec.Read(ref input);
            if (classGuid_ == null || value != "") {
              ClassGuid = value;
            }
            break;
          }
          case 26: {
            string value = _single_hardwareId_codec.Read(ref input);
            if (hardwareId_ == null || value != "") {
              HardwareId = value;
            }
            break;
          }
          case 34: {
            string value = _single_deviceInstanceId_codec.Read(ref input);
            if (deviceInstanceId_ == null || value != "") {
              DeviceInstanceId = value;
            }
            break;
          }
          case 42: {
            string value = _single_pNPClass_codec.Read(ref input);
            if (pNPClass_ == null || value != "") {
              PNPClass = value;
            }
            break;
          }
          case 50: {
            bool? value = _single_isPresent_codec.Read(ref input);
            if (isPresent_ == null || value != false) {
              IsPresent = value;
            }
            break;
          }
          case 58: {
            string value = _single_service_codec.Read(ref input);
            if (service_ == null || value != "") {
              Service = value;
            }
            break;
          }
          case 66: {
            string value = _single_driverVersion_codec.Read(ref input);
            if (driverVersion_ == null || value != "") {
              DriverVersion = value;
            }
            break;
          }
          case 74: {
            string value = _single_infName_codec.Read(ref input);
            if (infName_ == null || value != "") {
              InfName = value;
            }
            break;
          }
          case 82: {
            string value = _single_driverProvider_codec.Read(ref input);
            if (driverProvider_ == null || value != "") {
              DriverProvider = value;
            }
            break;
          }
          case 90: {
            // A repeated tag 90 merges into the existing Timestamp, so two occurrences combine
            // instead of the last one simply replacing the first.
            if (driverDate_ == null) {
              DriverDate = new pbwkt::Timestamp();
            }
            input.ReadMessage(DriverDate);
            break;
          }
          case 98: {
            int? value = _single_winBioUnitID_codec.Read(ref input);
            if (winBioUnitID_ == null || value != 0) {
              WinBioUnitID = value;
            }
            break;
          }
          case 104: {
            // Any int read is cast in, including numbers with no named enum member; unlike
            // MergeFrom(BiometricSensorInfo), a 0 read here does overwrite the current type.
            BiometricSensorType = (global::Torritix.TechHub.Datatypes.BiometricSensorSubType) input.ReadEnum();
            break;
          }
          case 114: {
            string value = _single_deviceBusID_codec.Read(ref input);
            if (deviceBusID_ == null || value != "") {
              DeviceBusID = value;
            }
            break;
          }
          case 122: {
            string value = _single_driverName_codec.Read(ref input);
            if (driverName_ == null || value != "") {
              DriverName = value;
            }
            break;
          }
          case 130: {
            string value = _single_manufacturer_codec.Read(ref input);
            if (manufacturer_ == null || value != "") {
              Manufacturer = value;
            }
            break;
          }
          case 138: {
            // Appends the decoded elements to the list, so tag-138 entries across the whole stream
            // accumulate.
            capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
            break;
          }
          case 146: {
            string value = _single_description_codec.Read(ref input);
            if (description_ == null || value != "") {
              Description = value;
            }
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
