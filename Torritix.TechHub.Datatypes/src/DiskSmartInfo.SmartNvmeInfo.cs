/*
 * Defines two protocol buffer message classes described by the disk S.M.A.R.T. schema descriptor.
 * The first wraps two optional NVMe health submessages. The second holds four optional boolean
 * capability flags for an NVMe controller. Both read and write the wire format through
 * Google.Protobuf's buffer interfaces: WriteTo and MergeFrom(CodedInputStream) hand off to
 * InternalWriteTo and InternalMergeFrom, which switch on fixed tags. Absent fields are held as
 * null, skipped on write and left out of the hash, and tags the class does not recognize are kept
 * so they survive a parse and re-serialize.
 */
#pragma warning disable 1591, 0612, 3021, 8981, IDE1006
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {
  #region Messages

  /// <summary>
  ///* S.M.A.R.T. Information for NVMe 
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SmartNvmeInfo : pb::IMessage<SmartNvmeInfo>
      , pb::IBufferMessage
      , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
      , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.ICollectionDatatypeMetadata>
  {
    /// <summary>
    /// Shared parser whose factory creates a fresh empty instance for every parse, so parsed
    /// messages never share field state.
    /// </summary>
    private static readonly pb::MessageParser<SmartNvmeInfo> _parser = new pb::MessageParser<SmartNvmeInfo>(() => new SmartNvmeInfo());
    /// <summary>
    /// Holds wire fields whose tags this class does not recognize. It is null until the first such
    /// field arrives, and it is written back after the known fields so those bytes are not lost on
    /// a round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SmartNvmeInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 7 is this message's position among the message types declared in the descriptor
      // file. It must stay in step with that declaration order, or reflection and JSON formatting
      // would describe the wrong message.
      get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SmartNvmeInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SmartNvmeInfo(SmartNvmeInfo other) : this() {
      // Submessages are cloned rather than shared, so editing a nested field on the copy leaves
      // the source unchanged; a null submessage stays null.
      healthInfo_ = other.healthInfo_ != null ? other.healthInfo_.Clone() : null;
      customizedHealthInfo_ = other.customizedHealthInfo_ != null ? other.customizedHealthInfo_.Clone() : null;
      // Unknown fields are copied as well, so the clone re-serializes the same unrecognized data
      // as the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SmartNvmeInfo Clone() {
      return new SmartNvmeInfo(this);
    }

    /// <summary>Field number for the "health_info" field.</summary>
    public const int HealthInfoFieldNumber = 1;
    /// <summary>
    /// Null means field 1 is absent. The setter stores any value, including null, without checks.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.NvmeHealthInfo healthInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.NvmeHealthInfo HealthInfo {
      get { return healthInfo_; }
      set {
        healthInfo_ = value;
      }
    }

    /// <summary>Field number for the "customized_health_info" field.</summary>
    public const int CustomizedHealthInfoFieldNumber = 2;
    /// <summary>
    /// Null means field 2 is absent. Like HealthInfo, the setter accepts null and performs no
    /// validation.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.NvmeCustomizedHealthInfo customizedHealthInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.NvmeCustomizedHealthInfo CustomizedHealthInfo {
      get { return customizedHealthInfo_; }
      set {
        customizedHealthInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument that is not a SmartNvmeInfo becomes null through the as cast, so the typed
      // overload returns false.
      return Equals(other as SmartNvmeInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SmartNvmeInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and a null against a set submessage as unequal;
      // when both are set, it defers to the submessage's own Equals.
      if (!object.Equals(HealthInfo, other.HealthInfo)) return false;
      if (!object.Equals(CustomizedHealthInfo, other.CustomizedHealthInfo)) return false;
      // Unknown fields also take part, so two messages with the same known fields but different
      // unrecognized data compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1, and each present part is XORed in. Absent fields add nothing, so a
      // message with nothing set hashes to 1. This agrees with Equals, where unset fields compare
      // as null.
      int hash = 1;
      if (healthInfo_ != null) hash ^= HealthInfo.GetHashCode();
      if (customizedHealthInfo_ != null) hash ^= CustomizedHealthInfo.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering through the library's diagnostic formatter; the DebuggerDisplay
      // attribute on the class shows this text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Delegates to InternalWriteTo through the buffer-based path, so both write entry points
      // emit the same bytes.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (healthInfo_ != null) {
          // Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2 = 10. WriteMessage
          // then writes the submessage's length followed by its body.
          output.WriteRawTag(10);
          output.WriteMessage(HealthInfo);
        }
        if (customizedHealthInfo_ != null) {
          // Tag 18 is (2 << 3) | 2 for field 2. It is written after field 1, so known fields
          // always appear in field-number order.
          output.WriteRawTag(18);
          output.WriteMessage(CustomizedHealthInfo);
        }
        if (_unknownFields != null) {
          // Unknown fields are appended last, after both known fields.
          _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (healthInfo_ != null) {
        // One byte for the tag, since 10 fits in a single varint byte, plus ComputeMessageSize,
        // which covers the length prefix and the submessage body. This total must match what
        // InternalWriteTo emits, because buffer sizing relies on it.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HealthInfo);
      }
      if (customizedHealthInfo_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CustomizedHealthInfo);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SmartNvmeInfo other) {
      if (other == null) {
        return;
      }
      // Submessages are merged field by field rather than replaced. A missing local submessage is
      // first created empty, then the other message's fields are folded into it. A null field on
      // the other side leaves the local one untouched.
      if (other.healthInfo_ != null) {
        if (healthInfo_ == null) {
          HealthInfo = new global::Torritix.TechHub.Datatypes.NvmeHealthInfo();
        }
        HealthInfo.MergeFrom(other.HealthInfo);
      }
      if (other.customizedHealthInfo_ != null) {
        if (customizedHealthInfo_ == null) {
          CustomizedHealthInfo = new global::Torritix.TechHub.Datatypes.NvmeCustomizedHealthInfo();
        }
        CustomizedHealthInfo.MergeFrom(other.CustomizedHealthInfo);
      }
      // Unknown fields from both messages are combined into this one's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Routes through ReadRawMessage into InternalMergeFrom. Parsing into a message that already
      // holds data merges into it and does not reset it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the current message or input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag other than 10 or 18 is stored as an unknown field instead of being dropped.
            // This includes a known field number sent with another wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, later occurrences merge into the same instance
            // rather than replacing it, which is the protobuf rule for embedded messages.
            if (healthInfo_ == null) {
              HealthInfo = new global::Torritix.TechHub.Datatypes.NvmeHealthInfo();
            }
            input.ReadMessage(HealthInfo);
            break;
          }
          case 18: {
            if (customizedHealthInfo_ == null) {
              CustomizedHealthInfo = new global::Torritix.TechHub.Datatypes.NvmeCustomizedHealthInfo();
            }
            input.ReadMessage(CustomizedHealthInfo);
            break;
          }
        }
      }
    }

    /// <summary>
    /// The class-typed and interface-typed Metadata properties both return the same static record,
    /// so every instance reports identical metadata. The static field is initialized before any
    /// instance exists, so these initializers never see null.
    /// </summary>
    public global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;
    global::Torritix.TechHub.Metadata.ICollectionDatatypeMetadata global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.ICollectionDatatypeMetadata>.Metadata { get; } = _metadata;

    /// <summary>
    /// Static metadata record. It holds a fixed datatype identifier, the message name, a version, a
    /// commodity category, the source proto file name, an enabled state, an on-demand-only
    /// collection trigger, a changeable volatility and two time intervals whose roles are defined
    /// by the metadata type.
    /// </summary>
    private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new(
      new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{a7bdf138-bdfb-476f-ac36-53e9b96c8d1b}"),
      "SmartNvmeInfo", 
      global::Torritix.TechHub.Sdk.Common.CommonValues.Version1, 
      global::Torritix.TechHub.Sdk.Metadata.CommodityType.Power, 
      "DiskSmartInfo.proto", 
      global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      global::Torritix.TechHub.Metadata.CollectionTrigger.OnDemandOnly,
      global::Torritix.TechHub.Metadata.Volatility.Changeable,
      global::System.TimeSpan.FromMinutes(15),
      global::System.TimeSpan.FromMinutes(5)) { Description = "S.M.A.R.T. Health for NVMe" };
  }

  /// <summary>
  ///* NVMe Controller Multi-Path I/O and Namespace Sharing Capability
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class NvmeControllerMultiPathIoAndNamespaceSharingCap : pb::IMessage<NvmeControllerMultiPathIoAndNamespaceSharingCap>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory creates a fresh empty instance for every parse.
    /// </summary>
    private static readonly pb::MessageParser<NvmeControllerMultiPathIoAndNamespaceSharingCap> _parser = new pb::MessageParser<NvmeControllerMultiPathIoAndNamespaceSharingCap>(() => new NvmeControllerMultiPathIoAndNamespaceSharingCap());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<NvmeControllerMultiPathIoAndNamespaceSharingCap> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 8 places this message directly after SmartNvmeInfo in the descriptor's declaration
      // order. Reordering the schema would require changing this index.
      get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeControllerMultiPathIoAndNamespaceSharingCap() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeControllerMultiPathIoAndNamespaceSharingCap(NvmeControllerMultiPathIoAndNamespaceSharingCap other) : this() {
      // The four flags are nullable bools copied by value, so an unset flag stays null on the
      // copy.
      hasMultiplePorts_ = other.hasMultiplePorts_;
      hasMultipleControllers_ = other.hasMultipleControllers_;
      sriovOrPci_ = other.sriovOrPci_;
      supportAsymmetricNamespaceAccessReporting_ = other.supportAsymmetricNamespaceAccessReporting_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeControllerMultiPathIoAndNamespaceSharingCap Clone() {
      return new NvmeControllerMultiPathIoAndNamespaceSharingCap(this);
    }

    /// <summary>Field number for the "has_multiple_ports" field.</summary>
    public const int HasMultiplePortsFieldNumber = 1;
    /// <summary>
    /// Each flag uses a wrapper codec. The value travels as a nested length-delimited message
    /// holding one bool, under tag 10 (field 1, wire type 2). This lets the field tell unset (null)
    /// apart from an explicit false.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_hasMultiplePorts_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
    private bool? hasMultiplePorts_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? HasMultiplePorts {
      get { return hasMultiplePorts_; }
      set {
        hasMultiplePorts_ = value;
      }
    }

    /// <summary>Field number for the "has_multiple_controllers" field.</summary>
    public const int HasMultipleControllersFieldNumber = 2;
    /// <summary>
    /// Tag 18 = (2 &lt;&lt; 3) | 2, the wrapper codec for field 2.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_hasMultipleControllers_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
    private bool? hasMultipleControllers_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? HasMultipleControllers {
      get { return hasMultipleControllers_; }
      set {
        hasMultipleControllers_ = value;
      }
    }

    /// <summary>Field number for the "sriov_or_pci" field.</summary>
    public const int SriovOrPciFieldNumber = 3;
    /// <summary>
    /// Tag 26 = (3 &lt;&lt; 3) | 2, the wrapper codec for field 3.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_sriovOrPci_codec = pb::FieldCodec.ForStructWrapper<bool>(26);
    private bool? sriovOrPci_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? SriovOrPci {
      get { return sriovOrPci_; }
      set {
        sriovOrPci_ = value;
      }
    }

    /// <summary>Field number for the "supportAsymmetricNamespaceAccessReporting" field.</summary>
    public const int SupportAsymmetricNamespaceAccessReportingFieldNumber = 4;
    /// <summary>
    /// Tag 34 = (4 &lt;&lt; 3) | 2, the wrapper codec for field 4.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_supportAsymmetricNamespaceAccessReporting_codec = pb::FieldCodec.ForStructWrapper<bool>(34);
    private bool? supportAsymmetricNamespaceAccessReporting_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? SupportAsymmetricNamespaceAccessReporting {
      get { return supportAsymmetricNamespaceAccessReporting_; }
      set {
        supportAsymmetricNamespaceAccessReporting_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as NvmeControllerMultiPathIoAndNamespaceSharingCap);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(NvmeControllerMultiPathIoAndNamespaceSharingCap other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // This is a lifted nullable comparison: null equals only null, so an unset flag differs from
      // an explicit false.
      if (HasMultiplePorts != other.HasMultiplePorts) return false;
      if (HasMultipleControllers != other.HasMultipleControllers) return false;
      if (SriovOrPci != other.SriovOrPci) return false;
      if (SupportAsymmetricNamespaceAccessReporting != other.SupportAsymmetricNamespaceAccessReporting) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // An absent flag adds nothing to the hash, while a present flag XORs in the bool's hash
      // code. For example, with only HasMultiplePorts = true the hash is 1 ^ 1 = 0. A present
      // false contributes 0 and leaves the hash unchanged, but Equals still tells it apart from
      // unset.
      if (hasMultiplePorts_ != null) hash ^= HasMultiplePorts.GetHashCode();
      if (hasMultipleControllers_ != null) hash ^= HasMultipleControllers.GetHashCode();
      if (sriovOrPci_ != null) hash ^= SriovOrPci.GetHashCode();
      if (supportAsymmetricNamespaceAccessReporting_ != null) hash ^= SupportAsymmetricNamespaceAccessReporting.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (hasMultiplePorts_ != null) {
          // WriteTagAndValue writes the tag, then the wrapped value. Only non-null flags are
          // emitted, so an explicit false still appears on the wire while null does not.
          _single_hasMultiplePorts_codec.WriteTagAndValue(ref output, HasMultiplePorts);
        }
        if (hasMultipleControllers_ != null) {
          _single_hasMultipleControllers_codec.WriteTagAndValue(ref output, HasMultipleControllers);
        }
        if (sriovOrPci_ != null) {
          _single_sriovOrPci_codec.WriteTagAndValue(ref output, SriovOrPci);
        }
        if (supportAsymmetricNamespaceAccessReporting_ != null) {
          _single_supportAsymmetricNamespaceAccessReporting_codec.WriteTagAndValue(ref output, SupportAsymmetricNamespaceAccessReporting);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (hasMultiplePorts_ != null) {
        // The codec sizes the tag and wrapper together in one call, matching what WriteTagAndValue
        // writes in InternalWriteTo.
        size += _single_hasMultiplePorts_codec.CalculateSizeWithTag(HasMultiplePorts);
      }
      if (hasMultipleControllers_ != null) {
        size += _single_hasMultipleControllers_codec.CalculateSizeWithTag(HasMultipleControllers);
      }
      if (sriovOrPci_ != null) {
        size += _single_sriovOrPci_codec.CalculateSizeWithTag(SriovOrPci);
      }
      if (supportAsymmetricNamespaceAccessReporting_ != null) {
        size += _single_supportAsymmetricNamespaceAccessReporting_codec.CalculateSizeWithTag(SupportAsymmetricNamespaceAccessReporting);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(NvmeControllerMultiPathIoAndNamespaceSharingCap other) {
      if (other == null) {
        return;
      }
      if (other.hasMultiplePorts_ != null) {
        // Each flag is merged by the same rule. A null incoming flag is ignored, and an incoming
        // true always overwrites. An incoming false is copied only while the local flag is still
        // unset. For example, local true with other false stays true, and local null with other
        // false becomes false.
        if (hasMultiplePorts_ == null || other.HasMultiplePorts != false) {
          HasMultiplePorts = other.HasMultiplePorts;
        }
      }
      if (other.hasMultipleControllers_ != null) {
        if (hasMultipleControllers_ == null || other.HasMultipleControllers != false) {
          HasMultipleControllers = other.HasMultipleControllers;
        }
      }
      if (other.sriovOrPci_ != null) {
        if (sriovOrPci_ == null || other.SriovOrPci != false) {
          SriovOrPci = other.SriovOrPci;
        }
      }
      if (other.supportAsymmetricNamespaceAccessReporting_ != null) {
        if (supportAsymmetricNamespaceAccessReporting_ == null || other.SupportAsymmetricNamespaceAccessReporting != false) {
          SupportAsymmetricNamespaceAccessReporting = other.SupportAsymmetricNamespaceAccessReporting;
        }
      }
      // Unknown fields from both messages are combined into this one's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the current message or input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag other than 10, 18, 26 or 34 is kept as an unknown field, including a known
            // field number sent with another wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Read decodes the nested wrapper message into a bool?. The same rule as MergeFrom
            // then applies: a false read onto a flag that already holds a value leaves that value
            // in place, and a true always replaces it.
            bool? value = _single_hasMultiplePorts_codec.Read(ref input);
            if (hasMultiplePorts_ == null || value != false) {
              HasMultiplePorts = value;
            }
            break;
          }
          case 18: {
            bool? value = _single_hasMultipleControllers_codec.Read(ref input);
            if (hasMultipleControllers_ == null || value != false) {
              HasMultipleControllers = value;
            }
            break;
          }
          case 26: {
            bool? value = _single_sriovOrPci_codec.Read(ref input);
            if (sriovOrPci_ == null || value != false) {
              SriovOrPci = value;
            }
            break;
          }
          case 34: {
            bool? value = _single_supportAsymmetricNamespaceAccessReporting_codec.Read(ref input);
            if (supportAsymmetricNamespaceAccessReporting_ == null || value != false) {
              SupportAsymmetricNamespaceAccessReporting = value;
            }
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
