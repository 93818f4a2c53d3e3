/*
 * Holds one mouse device's inventory record as a Protocol Buffers message and attaches fixed
 * collection metadata to the type. The record covers identifiers, driver details, a driver
 * timestamp, capabilities and hardware IDs. Text fields and the presence flag are stored as
 * nullable wrapper values, so null means "not set" and is kept apart from "" or false. Bytes go
 * out through WriteTo into InternalWriteTo, and come in through Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom. CalculateSize must agree with
 * InternalWriteTo field by field, and Equals, GetHashCode, the copy constructor and MergeFrom each
 * walk the same fifteen fields plus any unknown fields kept from input.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using wkt = global::Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Datatypes
{
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class MouseData : pb::IMessage<MouseData>, pb::IBufferMessage, IMetadataProvider<CollectionDatatypeMetadata>
  {
    /// <summary>
    /// One metadata object is built once and shared by all instances. Its values are passed
    /// positionally, so their order must follow the constructor's parameter order. Description is
    /// set by the initializer after construction.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata =
      new(new DatatypeId("{f45d899c-9179-48fe-9598-5ca0e258a84e}"), 
          "MouseData", 
          CommonValues.Version1,
          CommodityType.Mouse,
          "MouseData.proto", 
          DatatypeState.Enabled,
          CollectionTrigger.Periodic,
          Volatility.Nonvolatile,
          TimeSpan.FromDays(1),
          TimeSpan.FromMinutes(15)) 
          {
            Description = "Mouse"
          };

    /// <summary>
    /// Every instance returns the same static object. The property plays no part in serialization,
    /// Equals, GetHashCode, merging or the copy constructor.
    /// </summary>
    public CollectionDatatypeMetadata Metadata { get; } = _metadata;

    /// <summary>
    /// The factory hands out a fresh empty MouseData for each parse, and InternalMergeFrom then
    /// fills it.
    /// </summary>
    private static readonly pb::MessageParser<MouseData> _parser = new pb::MessageParser<MouseData>(() => new MouseData());
    /// <summary>
    /// Collects fields from input whose tags this class does not handle, so they can be written
    /// back out, compared and hashed. It stays null until such a field is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MouseData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 picks the first message type from the file descriptor held by MouseDataReflection.
      get { return MouseDataReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MouseData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MouseData(MouseData other) : this() {
      Name = other.Name;
      IsPresent = other.IsPresent;
      DeviceID = other.DeviceID;
      Description = other.Description;
      Enumerator = other.Enumerator;
      Manufacturer = other.Manufacturer;
      PDO = other.PDO;
      Service = other.Service;
      PnPClass = other.PnPClass;
      DriverName = other.DriverName;
      DriverVersion = other.DriverVersion;
      // A null timestamp stays null instead of becoming an empty message, so the copy keeps the
      // same presence state.
      driverDateTimeStamp_ = other.driverDateTimeStamp_ != null ? other.driverDateTimeStamp_.Clone() : null;
      DriverProvider = other.DriverProvider;
      capability_ = other.capability_.Clone();
      hardwareIds_ = other.hardwareIds_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MouseData Clone() {
      return new MouseData(this);
    }

    /// <summary>Field number for the "Name" field.</summary>
    public const int NameFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field number 1 shifted left three bits and ORed with wire type 2
    /// (length-delimited): (1 &lt;&lt; 3) | 2 = 10. The class-wrapper codec writes the string
    /// inside a StringValue wrapper message, so a null Name is left off the wire, while "" is still
    /// written as a present value.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    private string name_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = value;
      }
    }

    /// <summary>Field number for the "IsPresent" field.</summary>
    public const int IsPresentFieldNumber = 2;
    /// <summary>
    /// The flag is wrapped in a BoolValue message with tag (2 &lt;&lt; 3) | 2 = 18. Null means
    /// absent, so the property has three states: null, false and true.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_isPresent_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
    private bool? isPresent_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? IsPresent {
      get { return isPresent_; }
      set {
        isPresent_ = value;
      }
    }

    /// <summary>Field number for the "DeviceID" field.</summary>
    public const int DeviceIDFieldNumber = 3;
    private static readonly pb::FieldCodec<string> _single_deviceID_codec = pb::FieldCodec.ForClassWrapper<string>(26);
    private string deviceID_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceID {
      get { return deviceID_; }
      set {
        deviceID_ = value;
      }
    }

    /// <summary>Field number for the "Description" field.</summary>
    public const int DescriptionFieldNumber = 4;
    private static readonly pb::FieldCodec<string> _single_description_codec = pb::FieldCodec.ForClassWrapper<string>(34);
    private string description_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description {
      get { return description_; }
      set {
        description_ = value;
      }
    }

    /// <summary>Field number for the "Enumerator" field.</summary>
    public const int EnumeratorFieldNumber = 5;
    private static readonly pb::FieldCodec<string> _single_enumerator_codec = pb::FieldCodec.ForClassWrapper<string>(42);
    private string enumerator_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Enumerator {
      get { return enumerator_; }
      set {
        enumerator_ = value;
      }
    }

    /// <summary>Field number for the "Manufacturer" field.</summary>
    public const int ManufacturerFieldNumber = 6;
    private static readonly pb::FieldCodec<string> _single_manufacturer_codec = pb::FieldCodec.ForClassWrapper<string>(50);
    private string manufacturer_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Manufacturer {
      get { return manufacturer_; }
      set {
        manufacturer_ = value;
      }
    }

    /// <summary>Field number for the "PDO" field.</summary>
    public const int PDOFieldNumber = 7;
    private static readonly pb::FieldCodec<string> _single_pDO_codec = pb::FieldCodec.ForClassWrapper<string>(58);
    private string pDO_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PDO {
      get { return pDO_; }
      set {
        pDO_ = value;
      }
    }

    /// <summary>Field number for the "Service" field.</summary>
    public const int ServiceFieldNumber = 8;
    private static readonly pb::FieldCodec<string> _single_service_codec = pb::FieldCodec.ForClassWrapper<string>(66);
    private string service_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Service {
      get { return service_; }
      set {
        service_ = value;
      }
    }

    /// <summary>Field number for the "PnPClass" field.</summary>
    public const int PnPClassFieldNumber = 9;
    private static readonly pb::FieldCodec<string> _single_pnPClass_codec = pb::FieldCodec.ForClassWrapper<string>(74);
    private string pnPClass_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PnPClass {
      get { return pnPClass_; }
      set {
        pnPClass_ = value;
      }
    }

    /// <summary>Field number for the "DriverName" field.</summary>
    public const int DriverNameFieldNumber = 10;
    private static readonly pb::FieldCodec<string> _single_driverName_codec = pb::FieldCodec.ForClassWrapper<string>(82);
    private string driverName_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverName {
      get { return driverName_; }
      set {
        driverName_ = value;
      }
    }

    /// <summary>Field number for the "DriverVersion" field.</summary>
    public const int DriverVersionFieldNumber = 11;
    private static readonly pb::FieldCodec<string> _single_driverVersion_codec = pb::FieldCodec.ForClassWrapper<string>(90);
    private string driverVersion_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverVersion {
      get { return driverVersion_; }
      set {
        driverVersion_ = value;
      }
    }

    /// <summary>Field number for the "DriverDateTimeStamp" field.</summary>
    public const int DriverDateTimeStampFieldNumber = 12;
    /// <summary>
    /// This field has no codec; InternalWriteTo, CalculateSize and InternalMergeFrom handle it by
    /// hand with tag 98, which is (12 &lt;&lt; 3) | 2.
    /// </summary>
    private wkt::Timestamp driverDateTimeStamp_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public wkt::Timestamp DriverDateTimeStamp {
      get { return driverDateTimeStamp_; }
      set {
        driverDateTimeStamp_ = value;
      }
    }

    /// <summary>Field number for the "DriverProvider" field.</summary>
    public const int DriverProviderFieldNumber = 13;
    /// <summary>
    /// Tag 106 is (13 &lt;&lt; 3) | 2. Tag 98 between DriverVersion and DriverProvider belongs to
    /// the timestamp, which is why no string codec uses it.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_driverProvider_codec = pb::FieldCodec.ForClassWrapper<string>(106);
    private string driverProvider_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverProvider {
      get { return driverProvider_; }
      set {
        driverProvider_ = value;
      }
    }

    /// <summary>Field number for the "Capability" field.</summary>
    public const int CapabilityFieldNumber = 14;
    /// <summary>
    /// Repeated fields use the same wrapper codec as single ones. Each element is therefore written
    /// as its own tagged StringValue with tag 114 = (14 &lt;&lt; 3) | 2, not as one packed block.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_capability_codec = pb::FieldCodec.ForClassWrapper<string>(114);
    /// <summary>
    /// The list is created once and the field is readonly, so callers fill it in place through
    /// Capability. It is never null, which lets Equals, GetHashCode, writing and merging use it
    /// without null checks.
    /// </summary>
    private readonly pbc::RepeatedField<string> capability_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Capability {
      get { return capability_; }
    }

    /// <summary>Field number for the "HardwareIds" field.</summary>
    public const int HardwareIdsFieldNumber = 15;
    /// <summary>
    /// Tag 122 is (15 &lt;&lt; 3) | 2, and elements are wrapped one by one as for Capability.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_hardwareIds_codec = pb::FieldCodec.ForClassWrapper<string>(122);
    private readonly pbc::RepeatedField<string> hardwareIds_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> HardwareIds {
      get { return hardwareIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns any non-MouseData argument, including null, into null, which then
      // compares unequal.
      return Equals(other as MouseData);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MouseData other) {
      // Checks run from cheapest to full: null, then same reference, then each field in number
      // order, returning at the first difference.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Name != other.Name) return false;
      // Lifted != on bool? treats null and false as different, so an unset flag never equals an
      // explicit false.
      if (IsPresent != other.IsPresent) return false;
      if (DeviceID != other.DeviceID) return false;
      if (Description != other.Description) return false;
      if (Enumerator != other.Enumerator) return false;
      if (Manufacturer != other.Manufacturer) return false;
      if (PDO != other.PDO) return false;
      if (Service != other.Service) return false;
      if (PnPClass != other.PnPClass) return false;
      if (DriverName != other.DriverName) return false;
      if (DriverVersion != other.DriverVersion) return false;
      // object.Equals handles one or both timestamps being null before it compares their contents.
      if (!object.Equals(DriverDateTimeStamp, other.DriverDateTimeStamp)) return false;
      if (DriverProvider != other.DriverProvider) return false;
      // RepeatedField.Equals compares element by element in order, so the same strings in a
      // different order count as different.
      if (!capability_.Equals(other.capability_)) return false;
      if (!hardwareIds_.Equals(other.hardwareIds_)) return false;
      // Unknown fields take part in equality, so two messages that differ only in unrecognized
      // input are unequal.
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in each set field, skipping nulls. Messages that Equals
      // accepts agree on every field and every null, so they get the same hash.
      int hash = 1;
      if (name_ != null) hash ^= Name.GetHashCode();
      if (isPresent_ != null) hash ^= IsPresent.GetHashCode();
      if (deviceID_ != null) hash ^= DeviceID.GetHashCode();
      if (description_ != null) hash ^= Description.GetHashCode();
      if (enumerator_ != null) hash ^= Enumerator.GetHashCode();
      if (manufacturer_ != null) hash ^= Manufacturer.GetHashCode();
      if (pDO_ != null) hash ^= PDO.GetHashCode();
      if (service_ != null) hash ^= Service.GetHashCode();
      if (pnPClass_ != null) hash ^= PnPClass.GetHashCode();
      if (driverName_ != null) hash ^= DriverName.GetHashCode();
      if (driverVersion_ != null) hash ^= DriverVersion.GetHashCode();
      if (driverDateTimeStamp_ != null) hash ^= DriverDateTimeStamp.GetHashCode();
      if (driverProvider_ != null) hash ^= DriverProvider.GetHashCode();
      // The lists are never null, so they are always mixed in; an empty list still contributes its
      // own hash.
      hash ^= capability_.GetHashCode();
      hash ^= hardwareIds_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // The DebuggerDisplay attribute on the class calls this, so a debugger shows the message as
      // JSON text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes the stream's buffer back into InternalWriteTo through the
      // IBufferMessage interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order and only when non-null. CalculateSize must count
      // exactly these bytes, or a length prefix computed from it will not match what is written.
      if (name_ != null) {
        _single_name_codec.WriteTagAndValue(ref output, Name);
      }
      if (isPresent_ != null) {
        _single_isPresent_codec.WriteTagAndValue(ref output, IsPresent);
      }
      if (deviceID_ != null) {
        _single_deviceID_codec.WriteTagAndValue(ref output, DeviceID);
      }
      if (description_ != null) {
        _single_description_codec.WriteTagAndValue(ref output, Description);
      }
      if (enumerator_ != null) {
        _single_enumerator_codec.WriteTagAndValue(ref output, Enumerator);
      }
      if (manufacturer_ != null) {
        _single_manufacturer_codec.WriteTagAndValue(ref output, Manufacturer);
      }
      if (pDO_ != null) {
        _single_pDO_codec.WriteTagAndValue(ref output, PDO);
      }
      if (service_ != null) {
        _single_service_codec.WriteTagAndValue(ref output, Service);
      }
      if (pnPClass_ != null) {
        _single_pnPClass_codec.WriteTagAndValue(ref output, PnPClass);
      }
      if (driverName_ != null) {
        _single_driverName_codec.WriteTagAndValue(ref output, DriverName);
      }
      if (driverVersion_ != null) {
        _single_driverVersion_codec.WriteTagAndValue(ref output, DriverVersion);
      }
      if (driverDateTimeStamp_ != null) {
        // Writes tag 98 as a single raw byte, then the timestamp as a length-prefixed nested
        // message.
        output.WriteRawTag(98);
        output.WriteMessage(DriverDateTimeStamp);
      }
      if (driverProvider_ != null) {
        _single_driverProvider_codec.WriteTagAndValue(ref output, DriverProvider);
      }
      // Each element gets its own tag, and an empty list writes nothing.
      capability_.WriteTo(ref output, _repeated_capability_codec);
      hardwareIds_.WriteTo(ref output, _repeated_hardwareIds_codec);
      // Unknown fields go last, so data this class did not recognize is passed on unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo case by case. Unset fields add nothing, so a message with all
      // fields null and empty lists has size 0.
      int size = 0;
      if (name_ != null) {
        size += _single_name_codec.CalculateSizeWithTag(Name);
      }
      if (isPresent_ != null) {
        size += _single_isPresent_codec.CalculateSizeWithTag(IsPresent);
      }
      if (deviceID_ != null) {
        size += _single_deviceID_codec.CalculateSizeWithTag(DeviceID);
      }
      if (description_ != null) {
        size += _single_description_codec.CalculateSizeWithTag(Description);
      }
      if (enumerator_ != null) {
        size += _single_enumerator_codec.CalculateSizeWithTag(Enumerator);
      }
      if (manufacturer_ != null) {
        size += _single_manufacturer_codec.CalculateSizeWithTag(Manufacturer);
      }
      if (pDO_ != null) {
        size += _single_pDO_codec.CalculateSizeWithTag(PDO);
      }
      if (service_ != null) {
        size += _single_service_codec.CalculateSizeWithTag(Service);
      }
      if (pnPClass_ != null) {
        size += _single_pnPClass_codec.CalculateSizeWithTag(PnPClass);
      }
      if (driverName_ != null) {
        size += _single_driverName_codec.CalculateSizeWithTag(DriverName);
      }
      if (driverVersion_ != null) {
        size += _single_driverVersion_codec.CalculateSizeWithTag(DriverVersion);
      }
      if (driverDateTimeStamp_ != null) {
        // The 1 is the tag byte: 98 is below 128, so its varint fits in one byte.
        // ComputeMessageSize adds the length prefix and the body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DriverDateTimeStamp);
      }
      if (driverProvider_ != null) {
        size += _single_driverProvider_codec.CalculateSizeWithTag(DriverProvider);
      }
      size += capability_.CalculateSize(_repeated_capability_codec);
      size += hardwareIds_.CalculateSize(_repeated_hardwareIds_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MouseData other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.name_ != null) {
        if (name_ == null || other.Name != "") {
          Name = other.Name;
        }
      }
      if (other.isPresent_ != null) {
        // The flag follows the same rule: ours true and other false keeps true, while ours null
        // and other false gives false.
        if (isPresent_ == null || other.IsPresent != false) {
          IsPresent = other.IsPresent;
        }
      }
      if (other.deviceID_ != null) {
        if (deviceID_ == null || other.DeviceID != "") {
          DeviceID = other.DeviceID;
        }
      }
      if (other.description_ != null) {
        if (description_ == null || other.Description != "") {
          Description = other.Description;
        }
      }
      if (other.enumerator_ != null) {
        if (enumerator_ == null || other.Enumerator != "") {
          Enumerator = other.Enumerator;
        }
      }
      if (other.manufacturer_ != null) {
        if (manufacturer_ == null || other.Manufacturer != "") {
          Manufacturer = other.Manufacturer;
        }
      }
      if (other.pDO_ != null) {
        if (pDO_ == null || other.PDO != "") {
          PDO = other.PDO;
        }
      }
      if (other.service_ != null) {
        if (service_ == null || other.Service != "") {
          Service = other.Service;
        }
      }
      if (other.pnPClass_ != null) {
        if (pnPClass_ == null || other.PnPClass != "") {
          PnPClass = other.PnPClass;
        }
      }
      if (other.driverName_ != null) {
        if (driverName_ == null || other.DriverName != "") {
          DriverName = other.DriverName;
        }
      }
      if (other.driverVersion_ != null) {
        if (driverVersion_ == null || other.DriverVersion != "") {
          DriverVersion = other.DriverVersion;
        }
      }
      // Creates an empty timestamp first if needed, then copies other's values into it instead of
      // sharing other's instance, so later changes to other do not reach this message.
      if (other.driverDateTimeStamp_ != null) {
        if (driverDateTimeStamp_ == null) {
          DriverDateTimeStamp = new wkt::Timestamp();
        }
        DriverDateTimeStamp.MergeFrom(other.DriverDateTimeStamp);
      }
      if (other.driverProvider_ != null) {
        if (driverProvider_ == null || other.DriverProvider != "") {
          DriverProvider = other.DriverProvider;
        }
      }
      // Other's elements are added after ours and duplicates are kept, so merging the same source
      // twice doubles both lists.
      capability_.Add(other.capability_);
      hardwareIds_.Add(other.hardwareIds_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage dispatches to InternalMergeFrom. Parsing into an instance that already
      // holds values therefore combines with them instead of resetting them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited message, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any unlisted tag goes into the unknown-field set instead of being dropped. This
            // includes a known field number sent with a different wire type, such as field 1 as
            // tag 8.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_name_codec.Read(ref input);
            // Values read here follow the same rule as MergeFrom: a later occurrence replaces the
            // held value unless it is "" and a value is already held. Example: "A" then "" keeps
            // "A".
            if (name_ == null || value != "") {
              Name = value;
            }
            break;
          }
          case 18: {
            bool? value = _single_isPresent_codec.Read(ref input);
            // An occurrence of false does not overwrite a value already held, while true always
            // does.
            if (isPresent_ == null || value != false) {
              IsPresent = value;
            }
            break;
          }
          case 26: {
            string value = _single_deviceID_codec.Read(ref input);
            if (deviceID_ == null || value != "") {
              DeviceID = value;
            }
            break;
          }
          case 34: {
            string value = _single_description_codec.Read(ref input);
            if (description_ == null || value != "") {
              Description = value;
            }
            break;
          }
          case 42: {
            string value = _single_enumerator_codec.Read(ref input);
            if (enumerator_ == null || value != "") {
              Enumerator = value;
            }
            break;
          }
          case 50: {
            string value = _single_manufacturer_codec.Read(ref input);
            if (manufacturer_ == null || value != "") {
              Manufacturer = value;
            }
            break;
          }
          case 58: {
            string value = _single_pDO_codec.Read(ref input);
            if (pDO_ == null || value != "") {
              PDO = value;
            }
            break;
          }
          case 66: {
            string value = _single_service_codec.Read(ref input);
            if (service_ == null || value != "") {
              Service = value;
            }
            break;
          }
          case 74: {
            string value = _single_pnPClass_codec.Read(ref input);
            if (pnPClass_ == null || value != "") {
              PnPClass = value;
            }
            break;
          }
          case 82: {
            string value = _single_driverName_codec.Read(ref input);
            if (driverName_ == null || value != "") {
              DriverName = value;
            }
            break;
          }
          case 90: {
            string value = _single_driverVersion_codec.Read(ref input);
            if (driverVersion_ == null || value != "") {
              DriverVersion = value;
            }
            break;
          }
          case 98: {
            // Repeated occurrences of tag 98 merge into the same timestamp rather than replacing
            // it.
            if (driverDateTimeStamp_ == null) {
              DriverDateTimeStamp = new wkt::Timestamp();
            }
            input.ReadMessage(DriverDateTimeStamp);
            break;
          }
          case 106: {
            string value = _single_driverProvider_codec.Read(ref input);
            if (driverProvider_ == null || value != "") {
              DriverProvider = value;
            }
            break;
          }
          case 114: {
            // Each occurrence of tag 114 appends one element, and the list is never cleared here.
            capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
            break;
          }
          case 122: {
            hardwareIds_.AddEntriesFrom(ref input, _repeated_hardwareIds_codec);
            break;
          }
        }
      }
    }
  }
}
