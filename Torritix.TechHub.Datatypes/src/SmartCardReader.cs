/*
 * Defines SmartCardReaderData, a protobuf message with eight optional strings, each sent as a
 * StringValue wrapper, and one repeated string list. The message's descriptor comes from a
 * companion static class that builds a file descriptor from embedded bytes on first use. Writing
 * goes through WriteTo, then WriteRawMessage, then InternalWriteTo, and CalculateSize repeats the
 * same presence checks. Parsing goes through MergeFrom(CodedInputStream), then ReadRawMessage,
 * then InternalMergeFrom, which dispatches on each tag. A null backing field means the value is
 * absent, and an empty string means it is present but empty. The two states stay distinct in
 * equality, hashing and output.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from SmartCardReader.proto</summary>
  public static class SmartCardReaderReflection {

    #region Descriptor
    /// <summary>
    /// The backing field is set once by the static constructor, so it is ready before any caller
    /// reads it. SmartCardReaderData.Descriptor takes the first message type from it.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, before the first access to any static member of this
    /// class.
    /// </summary>
    static SmartCardReaderReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChVTbWFydENhcmRSZWFkZXIucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRhdHlw",
            "ZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90byLdAwoTU21hcnRD",
            "YXJkUmVhZGVyRGF0YRIqCgROYW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVm",
            "LlN0cmluZ1ZhbHVlEjAKCkRldmljZU5hbWUYAiABKAsyHC5nb29nbGUucHJv",
            "dG9idWYuU3RyaW5nVmFsdWUSNgoQRGV2aWNlSW5zdGFuY2VJZBgDIAEoCzIc",
            "Lmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRI3ChFEZXZpY2VEZXNjcmlw",
            "dGlvbhgEIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIyCgxN",
            "YW51ZmFjdHVyZXIYBSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSMgoMU2VyaWFsTnVtYmVyGAYgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
            "cmluZ1ZhbHVlEisKBU1vZGVsGAcgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0",
            "cmluZ1ZhbHVlEjAKCkRldmljZVR5cGUYCCABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuU3RyaW5nVmFsdWUSMAoKQ2FwYWJpbGl0eRgJIAMoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5TdHJpbmdWYWx1ZWIGcHJvdG8z"));
      // The wrappers descriptor is listed as a dependency because every field refers to the
      // StringValue wrapper type. The single CLR type entry maps the one message type to its
      // parser and to the nine property names, listed in field-number order from 1 to 9.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.SmartCardReaderData), global::Torritix.TechHub.Datatypes.SmartCardReaderData.Parser, new[]{ "Name", "DeviceName", "DeviceInstanceId", "DeviceDescription", "Manufacturer", "SerialNumber", "Model", "DeviceType", "Capability" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// The debugger shows ToString(), which is the JSON diagnostic text of the message.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SmartCardReaderData : pb::IMessage<SmartCardReaderData>
      , pb::IMessage
      , pb::IBufferMessage
      , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
  {
    /// <summary>
    /// Holds fields from parsed input whose tags this class does not handle. They are kept through
    /// copy, equality, hashing, merge and write, so they round-trip. The field is null until the
    /// first unknown tag is seen.
    /// </summary>
    private pb::UnknownFieldSet? _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SmartCardReaderData> Parser => _parser;
    private static readonly pb::MessageParser<SmartCardReaderData> _parser = new pb::MessageParser<SmartCardReaderData>(() => new SmartCardReaderData());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc generator doesn't work with modern suppressions")]
    public static pbr::MessageDescriptor Descriptor => global::Torritix.TechHub.Datatypes.SmartCardReaderReflection.Descriptor.MessageTypes[0];

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "protoc generator doesn't work with modern suppressions")]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    /// <summary>
    /// Metadata allows the engines to know how to properly handle this message type.
    /// </summary>
    public global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SmartCardReaderData() {
    }

    /// <summary>
    /// Strings are copied by reference, which is enough because .NET strings are immutable, and a
    /// null stays null so an absent value stays absent. The list and the unknown-field set are
    /// cloned so that later changes to the copy do not reach the original.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SmartCardReaderData(SmartCardReaderData other) : this() {
      Name = other.Name;
      DeviceName = other.DeviceName;
      DeviceInstanceId = other.DeviceInstanceId;
      DeviceDescription = other.DeviceDescription;
      Manufacturer = other.Manufacturer;
      SerialNumber = other.SerialNumber;
      Model = other.Model;
      DeviceType = other.DeviceType;
      capability_ = other.capability_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SmartCardReaderData Clone() {
      // Returns a new instance through the copy constructor, so its list and unknown fields are
      // separate from this one.
      return new SmartCardReaderData(this);
    }

    /// <summary>Field number for the "Name" field.</summary>
    public const int NameFieldNumber = 1;
    /// <summary>
    /// The tag is the field number shifted left three bits, plus wire type 2 (length-delimited),
    /// because each value goes out as an embedded StringValue message. For field 1 this is (1
    /// &lt;&lt; 3) | 2 = 10. The other codecs follow the same rule, so field 2 gives 18 and field 9
    /// gives 74.
    /// </summary>
    private static readonly pb::FieldCodec<string?> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    /// <summary>
    /// null means Name is absent and is not written. An empty string means it is present and is
    /// written as an empty wrapper.
    /// </summary>
    private string? name_;
    /// <summary>
    /// Model Name from Driver
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      // There is no check on the value, so assigning null makes the field absent again.
      set {
        name_ = value;
      }
    }

    /// <summary>Field number for the "DeviceName" field.</summary>
    public const int DeviceNameFieldNumber = 2;
    private static readonly pb::FieldCodec<string?> _single_deviceName_codec = pb::FieldCodec.ForClassWrapper<string>(18);
    private string? deviceName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceName {
      get { return deviceName_; }
      set {
        deviceName_ = value;
      }
    }

    /// <summary>Field number for the "DeviceInstanceId" field.</summary>
    public const int DeviceInstanceIdFieldNumber = 3;
    private static readonly pb::FieldCodec<string?> _single_deviceInstanceId_codec = pb::FieldCodec.ForClassWrapper<string>(26);
    private string? deviceInstanceId_;
    /// <summary>
    /// Device Instance Id
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceInstanceId {
      get { return deviceInstanceId_; }
      set {
        deviceInstanceId_ = value;
      }
    }

    /// <summary>Field number for the "DeviceDescription" field.</summary>
    public const int DeviceDescriptionFieldNumber = 4;
    private static readonly pb::FieldCodec<string?> _single_deviceDescription_codec = pb::FieldCodec.ForClassWrapper<string>(34);
    private string? deviceDescription_;
    /// <summary>
    /// Product Description from Driver
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceDescription {
      get { return deviceDescription_; }
      set {
        deviceDescription_ = value;
      }
    }

    /// <summary>Field number for the "Manufacturer" field.</summary>
    public const int ManufacturerFieldNumber = 5;
    private static readonly pb::FieldCodec<string?> _single_manufacturer_codec = pb::FieldCodec.ForClassWrapper<string>(42);
    private string? manufacturer_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Manufacturer {
      get { return manufacturer_; }
      set {
        manufacturer_ = value;
      }
    }

    /// <summary>Field number for the "SerialNumber" field.</summary>
    public const int SerialNumberFieldNumber = 6;
    private static readonly pb::FieldCodec<string?> _single_serialNumber_codec = pb::FieldCodec.ForClassWrapper<string>(50);
    private string? serialNumber_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SerialNumber {
      get { return serialNumber_; }
      set {
        serialNumber_ = value;
      }
    }

    /// <summary>Field number for the "Model" field.</summary>
    public const int ModelFieldNumber = 7;
    private static readonly pb::FieldCodec<string?> _single_model_codec = pb::FieldCodec.ForClassWrapper<string>(58);
    private string? model_;
    /// <summary>
    /// Model Number of the the device
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Model {
      get { return model_; }
      set {
        model_ = value;
      }
    }

    /// <summary>Field number for the "DeviceType" field.</summary>
    public const int DeviceTypeFieldNumber = 8;
    private static readonly pb::FieldCodec<string?> _single_deviceType_codec = pb::FieldCodec.ForClassWrapper<string>(66);
    private string? deviceType_;
    /// <summary>
    /// Device Type (whether its internal or external)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceType {
      get { return deviceType_; }
      set {
        deviceType_ = value;
      }
    }

    /// <summary>Field number for the "Capability" field.</summary>
    public const int CapabilityFieldNumber = 9;
    /// <summary>
    /// Each list element is written as its own tagged StringValue message with tag 74, one after
    /// another.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_capability_codec
        = pb::FieldCodec.ForClassWrapper<string>(74);
    /// <summary>
    /// The list object is never replaced, only changed in place. The getter returns this live list,
    /// and there is no setter.
    /// </summary>
    private readonly pbc::RepeatedField<string> capability_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Capability {
      get { return capability_; }
    }

    /// <summary>
    /// This record is shared by all instances and passed through the Metadata property. Its
    /// collection trigger is periodic.
    /// </summary>
    private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{cf143ad8-d54c-4e31-9945-80f3124bd513}"),
        "SmartCardReaderData",
        global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        global::Torritix.TechHub.Sdk.Metadata.CommodityType.SmartcardReader,
        "SmartCardReader.proto",
        global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        global::Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
        global::Torritix.TechHub.Metadata.Volatility.Changeable,
        global::System.TimeSpan.FromDays(1),
        global::System.TimeSpan.FromSeconds(15)) {
      Description = "Smart Card Reader",
    };

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object? other) {
      // The `as` cast gives null for a different type or for null, and the typed overload returns
      // false for null.
      return Equals(other as SmartCardReaderData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SmartCardReaderData? other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Strings are compared by value, and null does not equal "". An absent field and an empty
      // but present field therefore make two messages unequal.
      if (Name != other.Name) return false;
      if (DeviceName != other.DeviceName) return false;
      if (DeviceInstanceId != other.DeviceInstanceId) return false;
      if (DeviceDescription != other.DeviceDescription) return false;
      if (Manufacturer != other.Manufacturer) return false;
      if (SerialNumber != other.SerialNumber) return false;
      if (Model != other.Model) return false;
      if (DeviceType != other.DeviceType) return false;
      // RepeatedField equality compares the element count and the elements in order, so ["a","b"]
      // does not equal ["b","a"].
      if(!capability_.Equals(other.capability_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Combines the values with XOR, and absent fields add nothing. Messages that are equal under
      // Equals hash alike, because both use the same fields. Equal strings in two fields cancel
      // out: Name "A" and Model "A" give the same hash as neither being set.
      int hash = 1;
      if (name_ != null) hash ^= Name.GetHashCode();
      if (deviceName_ != null) hash ^= DeviceName.GetHashCode();
      if (deviceInstanceId_ != null) hash ^= DeviceInstanceId.GetHashCode();
      if (deviceDescription_ != null) hash ^= DeviceDescription.GetHashCode();
      if (manufacturer_ != null) hash ^= Manufacturer.GetHashCode();
      if (serialNumber_ != null) hash ^= SerialNumber.GetHashCode();
      if (model_ != null) hash ^= Model.GetHashCode();
      if (deviceType_ != null) hash ^= DeviceType.GetHashCode();
      hash ^= capability_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Formats the message as diagnostic JSON, including the wrapper fields that are present.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order and only when not null. A present empty string is
      // still written, as a wrapper holding an empty value.
      if (name_ != null) {
        _single_name_codec.WriteTagAndValue(ref output, Name);
      }
      if (deviceName_ != null) {
        _single_deviceName_codec.WriteTagAndValue(ref output, DeviceName);
      }
      if (deviceInstanceId_ != null) {
        _single_deviceInstanceId_codec.WriteTagAndValue(ref output, DeviceInstanceId);
      }
      if (deviceDescription_ != null) {
        _single_deviceDescription_codec.WriteTagAndValue(ref output, DeviceDescription);
      }
      if (manufacturer_ != null) {
        _single_manufacturer_codec.WriteTagAndValue(ref output, Manufacturer);
      }
      if (serialNumber_ != null) {
        _single_serialNumber_codec.WriteTagAndValue(ref output, SerialNumber);
      }
      if (model_ != null) {
        _single_model_codec.WriteTagAndValue(ref output, Model);
      }
      if (deviceType_ != null) {
        _single_deviceType_codec.WriteTagAndValue(ref output, DeviceType);
      }
      // An empty list writes no bytes.
      capability_.WriteTo(ref output, _repeated_capability_codec);
      // Unknown fields are written after all known fields, so they come out at the end of the
      // output.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The null checks here must match the ones in InternalWriteTo. If they differ, the size used
      // for a length prefix would not match the bytes actually written. An empty message with no
      // unknown fields gives 0.
      int size = 0;
      if (name_ != null) {
        size += _single_name_codec.CalculateSizeWithTag(Name);
      }
      if (deviceName_ != null) {
        size += _single_deviceName_codec.CalculateSizeWithTag(DeviceName);
      }
      if (deviceInstanceId_ != null) {
        size += _single_deviceInstanceId_codec.CalculateSizeWithTag(DeviceInstanceId);
      }
      if (deviceDescription_ != null) {
        size += _single_deviceDescription_codec.CalculateSizeWithTag(DeviceDescription);
      }
      if (manufacturer_ != null) {
        size += _single_manufacturer_codec.CalculateSizeWithTag(Manufacturer);
      }
      if (serialNumber_ != null) {
        size += _single_serialNumber_codec.CalculateSizeWithTag(SerialNumber);
      }
      if (model_ != null) {
        size += _single_model_codec.CalculateSizeWithTag(Model);
      }
      if (deviceType_ != null) {
        size += _single_deviceType_codec.CalculateSizeWithTag(DeviceType);
      }
      size += capability_.CalculateSize(_repeated_capability_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SmartCardReaderData? other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.name_ != null) {
        // A present value from other replaces this one unless it is empty and this field is
        // already set. For example, "X" merged with "" stays "X", while an absent field merged
        // with "" becomes a present "".
        if (name_ == null || other.Name != "") {
          Name = other.Name;
        }
      }
      if (other.deviceName_ != null) {
        if (deviceName_ == null || other.DeviceName != "") {
          DeviceName = other.DeviceName;
        }
      }
      if (other.deviceInstanceId_ != null) {
        if (deviceInstanceId_ == null || other.DeviceInstanceId != "") {
          DeviceInstanceId = other.DeviceInstanceId;
        }
      }
      if (other.deviceDescription_ != null) {
        if (deviceDescription_ == null || other.DeviceDescription != "") {
          DeviceDescription = other.DeviceDescription;
        }
      }
      if (other.manufacturer_ != null) {
        if (manufacturer_ == null || other.Manufacturer != "") {
          Manufacturer = other.Manufacturer;
        }
      }
      if (other.serialNumber_ != null) {
        if (serialNumber_ == null || other.SerialNumber != "") {
          SerialNumber = other.SerialNumber;
        }
      }
      if (other.model_ != null) {
        if (model_ == null || other.Model != "") {
          Model = other.Model;
        }
      }
      if (other.deviceType_ != null) {
        if (deviceType_ == null || other.DeviceType != "") {
          DeviceType = other.DeviceType;
        }
      }
      // Capabilities are appended, not replaced: ["a"] merged with ["a","b"] gives ["a","a","b"].
      capability_.Add(other.capability_);
      // Unknown fields from both sides are combined, and the result stays null if both sides are
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage sends the bytes to InternalMergeFrom. Reading into an instance that already
      // holds values merges into them rather than clearing them first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags other than the nine handled below are kept as unknown fields rather than
            // dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string? value = _single_name_codec.Read(ref input);
            // This follows the same rule as MergeFrom. If a tag repeats, the last non-empty value
            // wins, and an empty value only sets the field when it was absent.
            if (name_ == null || value != "") {
              Name = value;
            }
            break;
          }
          case 18: {
            string? value = _single_deviceName_codec.Read(ref input);
            if (deviceName_ == null || value != "") {
              DeviceName = value;
            }
            break;
          }
          case 26: {
            string? value = _single_deviceInstanceId_codec.Read(ref input);
            if (deviceInstanceId_ == null || value != "") {
              DeviceInstanceId = value;
            }
            break;
          }
          case 34: {
            string? value = _single_deviceDescription_codec.Read(ref input);
            if (deviceDescription_ == null || value != "") {
              DeviceDescription = value;
            }
            break;
          }
          case 42: {
            string? value = _single_manufacturer_codec.Read(ref input);
            if (manufacturer_ == null || value != "") {
              Manufacturer = value;
            }
            break;
          }
          case 50: {
            string? value = _single_serialNumber_codec.Read(ref input);
            if (serialNumber_ == null || value != "") {
              SerialNumber = value;
            }
            break;
          }
          case 58: {
            string? value = _single_model_codec.Read(ref input);
            if (model_ == null || value != "") {
              Model = value;
            }
            break;
          }
          case 66: {
            string? value = _single_deviceType_codec.Read(ref input);
            if (deviceType_ == null || value != "") {
              DeviceType = value;
            }
            break;
          }
          case 74: {
            // Each occurrence of tag 74 appends to the existing list, so values from repeated
            // occurrences build up.
            capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
            break;
          }
        }
      }
    }
  }
  #endregion
}

#endregion Designer generated code
