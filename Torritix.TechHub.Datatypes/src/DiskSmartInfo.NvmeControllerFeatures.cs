/*
 * Defines three protocol-buffer messages that carry NVMe controller feature data. Every field is
 * an optional wrapper value (bool or uint) in which null means absent, which is distinct from a
 * present false or 0. Each class follows the same path. The static Parser creates an empty
 * instance and feeds wire bytes through MergeFrom into InternalMergeFrom. WriteTo reaches
 * InternalWriteTo, and CalculateSize must add up exactly the bytes InternalWriteTo emits. Tags the
 * parser does not match are kept in _unknownFields and written back out, so a parse-and-write
 * round trip preserves them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  #region Messages
  /// <summary>
  ///security configuration for Nvme Admin Vendor Specific Command
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed partial class NvmeAdminVendorSpecificCommandCfg : pb::IMessage<NvmeAdminVendorSpecificCommandCfg>
      , pb::IBufferMessage {
    /// <summary>
    /// The factory lambda gives every parse a fresh instance, so InternalMergeFrom starts with all
    /// fields null and the first value read for a field is always taken.
    /// </summary>
    private static readonly pb::MessageParser<NvmeAdminVendorSpecificCommandCfg> _parser = new pb::MessageParser<NvmeAdminVendorSpecificCommandCfg>(() => new NvmeAdminVendorSpecificCommandCfg());
    /// <summary>
    /// Stays null until InternalMergeFrom meets an unmatched tag or a merge brings some in. It
    /// takes part in Equals, GetHashCode, CalculateSize and output.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<NvmeAdminVendorSpecificCommandCfg> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 16 must match this message's position in the DiskSmartInfoReflection descriptor's
      // message list. If the two disagree, reflection and JSON formatting describe the wrong
      // message.
      get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Forwards the interface property to the static Descriptor, so instance and static
      // reflection return the same descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeAdminVendorSpecificCommandCfg() {
      // Calls the partial OnConstruction hook. If no other part of the class implements it, the
      // language drops the call.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeAdminVendorSpecificCommandCfg(NvmeAdminVendorSpecificCommandCfg other) : this() {
      // bool? is a value type, so the copy holds its own value and later changes to either object
      // do not affect the other.
      allCompliant_ = other.allCompliant_;
      // The copy gets its own unknown-field set, so merging into the copy leaves the source's set
      // unchanged.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeAdminVendorSpecificCommandCfg Clone() {
      return new NvmeAdminVendorSpecificCommandCfg(this);
    }

    /// <summary>Field number for the "all_compliant" field.</summary>
    public const int AllCompliantFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field number 1 shifted left by three, OR wire type 2 (length-delimited). The bool
    /// travels inside a nested wrapper message, not as a bare varint.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_allCompliant_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
    /// <summary>
    /// Null means the field was never set and is not written; false is a real value and is written.
    /// </summary>
    private bool? allCompliant_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool? AllCompliant {
      get { return allCompliant_; }
      set {
        // Assigning null clears the field, so InternalWriteTo and CalculateSize skip it.
        allCompliant_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload then returns false.
      return Equals(other as NvmeAdminVendorSpecificCommandCfg);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(NvmeAdminVendorSpecificCommandCfg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nullable comparison treats null and false as different, and null and null as equal.
      if (AllCompliant != other.AllCompliant) return false;
      // Messages whose AllCompliant values match still compare unequal if their preserved unknown
      // fields differ.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Starts from 1 and XORs in each present part. bool.GetHashCode gives 0 for false and 1 for
      // true, so with no unknown fields both absent and false hash to 1, and true hashes to 0.
      if (allCompliant_ != null) hash ^= AllCompliant.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // The result is the JSON form of the message, which the DebuggerDisplay attribute on the
      // class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes back into the IBufferMessage.InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A present false is still written as a wrapper, so the distinction between false and absent
      // survives a round trip.
      if (allCompliant_ != null) {
        _single_allCompliant_codec.WriteTagAndValue(ref output, AllCompliant);
      }
      if (_unknownFields != null) {
        // Unknown fields go after the known field, in the order they were collected.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (allCompliant_ != null) {
        // The size includes the tag byte, the length prefix and the wrapper's content. It must
        // match what InternalWriteTo writes, or the output size would be computed wrongly.
        size += _single_allCompliant_codec.CalculateSizeWithTag(AllCompliant);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(NvmeAdminVendorSpecificCommandCfg other) {
      // Merging null is a no-op, not an error.
      if (other == null) {
        return;
      }
      if (other.allCompliant_ != null) {
        // Takes the incoming value when this field is unset, or when the incoming value is true.
        // For example, true merged with false stays true, null merged with false becomes false,
        // and false merged with true becomes true.
        if (allCompliant_ == null || other.AllCompliant != false) {
          AllCompliant = other.AllCompliant;
        }
      }
      // Unknown fields from other are added to this message's set; a null set on either side is
      // allowed.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the current instance without resetting it, so fields already set combine with
      // the input under the rules in InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed is kept as raw data, including field 1 sent with a different wire
            // type (tag 8 would land here).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            bool? value = _single_allCompliant_codec.Read(ref input);
            // Applies the same rule as MergeFrom when field 1 appears more than once. A later
            // false never replaces an earlier true, but a later true replaces an earlier false.
            if (allCompliant_ == null || value != false) {
              AllCompliant = value;
            }
            break;
          }
        }
      }
    }
  }

  /// <summary>
  ///Attributes of the NVMe controller automatic transitions between power management states
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed partial class NvmeAutoPowerStateTransitionAttributes : pb::IMessage<NvmeAutoPowerStateTransitionAttributes>
      , pb::IBufferMessage {
    /// <summary>
    /// Each call to Parser builds a new empty instance through this lambda before reading.
    /// </summary>
    private static readonly pb::MessageParser<NvmeAutoPowerStateTransitionAttributes> _parser = new pb::MessageParser<NvmeAutoPowerStateTransitionAttributes>(() => new NvmeAutoPowerStateTransitionAttributes());
    /// <summary>
    /// Collects tags the parser does not recognize so they can be written back unchanged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<NvmeAutoPowerStateTransitionAttributes> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 17 ties this class to its entry in the DiskSmartInfoReflection descriptor. It must
      // follow the message order there.
      get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeAutoPowerStateTransitionAttributes() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeAutoPowerStateTransitionAttributes(NvmeAutoPowerStateTransitionAttributes other) : this() {
      // The nullable bool is copied by value, so it keeps both the absent state and the
      // explicit-false state.
      supportAutoPowerStateTransitions_ = other.supportAutoPowerStateTransitions_;
      // The clone owns a separate unknown-field set, so later merges into one object do not show
      // up in the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeAutoPowerStateTransitionAttributes Clone() {
      return new NvmeAutoPowerStateTransitionAttributes(this);
    }

    /// <summary>Field number for the "support_auto_power_state_transitions" field.</summary>
    public const int SupportAutoPowerStateTransitionsFieldNumber = 1;
    /// <summary>
    /// Field 1 with wire type 2 gives tag 10, because the bool is framed as a length-delimited
    /// wrapper message.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_supportAutoPowerStateTransitions_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
    /// <summary>
    /// Null marks "not reported" and keeps it apart from a reported false.
    /// </summary>
    private bool? supportAutoPowerStateTransitions_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool? SupportAutoPowerStateTransitions {
      get { return supportAutoPowerStateTransitions_; }
      set {
        // A null assignment removes the field from output and from size calculation.
        supportAutoPowerStateTransitions_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as NvmeAutoPowerStateTransitionAttributes);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(NvmeAutoPowerStateTransitionAttributes other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // An absent value and false count as different here, so a message that reports false never
      // equals one that leaves the field unset.
      if (SupportAutoPowerStateTransitions != other.SupportAutoPowerStateTransitions) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // With no unknown fields, the hash is 1 when the field is absent or false, and 0 when it is
      // true.
      if (supportAutoPowerStateTransitions_ != null) hash ^= SupportAutoPowerStateTransitions.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (supportAutoPowerStateTransitions_ != null) {
        // Writes the tag and the wrapped value only when the field is present, including when it
        // is false.
        _single_supportAutoPowerStateTransitions_codec.WriteTagAndValue(ref output, SupportAutoPowerStateTransitions);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (supportAutoPowerStateTransitions_ != null) {
        // Must count exactly the same bytes InternalWriteTo emits for this field.
        size += _single_supportAutoPowerStateTransitions_codec.CalculateSizeWithTag(SupportAutoPowerStateTransitions);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(NvmeAutoPowerStateTransitionAttributes other) {
      if (other == null) {
        return;
      }
      if (other.supportAutoPowerStateTransitions_ != null) {
        // An incoming false fills an unset field but never clears an existing true. An incoming
        // true always wins.
        if (supportAutoPowerStateTransitions_ == null || other.SupportAutoPowerStateTransitions != false) {
          SupportAutoPowerStateTransitions = other.SupportAutoPowerStateTransitions;
        }
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Continues from the current state, so values merged earlier stay unless the input's rules
      // replace them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // The loop stops when ReadTag reports 0 at the end of the data.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognized tags are kept raw for re-serialization rather than being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            bool? value = _single_supportAutoPowerStateTransitions_codec.Read(ref input);
            // A repeated field 1 behaves like a merge. The first occurrence is always taken, and
            // later ones replace it unless they are false.
            if (supportAutoPowerStateTransitions_ == null || value != false) {
              SupportAutoPowerStateTransitions = value;
            }
            break;
          }
        }
      }
    }
  }

  /// <summary>
  ///Describes a replay protected memory block (RPMB) features and supported capabilities
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed partial class NvmeReplayProtectedMemoryBlockSupport : pb::IMessage<NvmeReplayProtectedMemoryBlockSupport>
      , pb::IBufferMessage {
    /// <summary>
    /// Parsing always starts from a new instance made here, with all four fields null.
    /// </summary>
    private static readonly pb::MessageParser<NvmeReplayProtectedMemoryBlockSupport> _parser = new pb::MessageParser<NvmeReplayProtectedMemoryBlockSupport>(() => new NvmeReplayProtectedMemoryBlockSupport());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<NvmeReplayProtectedMemoryBlockSupport> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 18 selects this message's descriptor; it must stay aligned with the message order in
      // DiskSmartInfoReflection.
      get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeReplayProtectedMemoryBlockSupport() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeReplayProtectedMemoryBlockSupport(NvmeReplayProtectedMemoryBlockSupport other) : this() {
      // All four uint? fields copy by value, keeping both set and unset states.
      numberOfRpmbUnits_ = other.numberOfRpmbUnits_;
      authenticationMethod_ = other.authenticationMethod_;
      totalSize_ = other.totalSize_;
      accessSize_ = other.accessSize_;
      // Unknown fields are duplicated so the copy and the source never share one set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public NvmeReplayProtectedMemoryBlockSupport Clone() {
      return new NvmeReplayProtectedMemoryBlockSupport(this);
    }

    /// <summary>Field number for the "number_of_rpmb_units" field.</summary>
    public const int NumberOfRpmbUnitsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2; each uint is carried inside a length-delimited wrapper
    /// message.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_numberOfRpmbUnits_codec = pb::FieldCodec.ForStructWrapper<uint>(10);
    /// <summary>
    /// Null means not reported, while 0 is a reported zero that is still written.
    /// </summary>
    private uint? numberOfRpmbUnits_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint? NumberOfRpmbUnits {
      get { return numberOfRpmbUnits_; }
      set {
        numberOfRpmbUnits_ = value;
      }
    }

    /// <summary>Field number for the "authentication_method" field.</summary>
    public const int AuthenticationMethodFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 shifted left by three, OR wire type 2.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_authenticationMethod_codec = pb::FieldCodec.ForStructWrapper<uint>(18);
    private uint? authenticationMethod_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint? AuthenticationMethod {
      get { return authenticationMethod_; }
      set {
        authenticationMethod_ = value;
      }
    }

    /// <summary>Field number for the "total_size" field.</summary>
    public const int TotalSizeFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 shifted left by three, OR wire type 2.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_totalSize_codec = pb::FieldCodec.ForStructWrapper<uint>(26);
    private uint? totalSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint? TotalSize {
      get { return totalSize_; }
      set {
        totalSize_ = value;
      }
    }

    /// <summary>Field number for the "access_size" field.</summary>
    public const int AccessSizeFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4 shifted left by three, OR wire type 2.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_accessSize_codec = pb::FieldCodec.ForStructWrapper<uint>(34);
    private uint? accessSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint? AccessSize {
      get { return accessSize_; }
      set {
        accessSize_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as NvmeReplayProtectedMemoryBlockSupport);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(NvmeReplayProtectedMemoryBlockSupport other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares the four fields in field-number order and returns false at the first mismatch.
      // Here null and 0 count as different.
      if (NumberOfRpmbUnits != other.NumberOfRpmbUnits) return false;
      if (AuthenticationMethod != other.AuthenticationMethod) return false;
      if (TotalSize != other.TotalSize) return false;
      if (AccessSize != other.AccessSize) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // uint hashes to its own value and the parts are XORed, so equal values cancel out. For
      // example, NumberOfRpmbUnits 3 and TotalSize 3 with nothing else set give 1 ^ 3 ^ 3 = 1, the
      // same hash as an empty message.
      if (numberOfRpmbUnits_ != null) hash ^= NumberOfRpmbUnits.GetHashCode();
      if (authenticationMethod_ != null) hash ^= AuthenticationMethod.GetHashCode();
      if (totalSize_ != null) hash ^= TotalSize.GetHashCode();
      if (accessSize_ != null) hash ^= AccessSize.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, 1 to 4, and each is skipped when null.
      if (numberOfRpmbUnits_ != null) {
        _single_numberOfRpmbUnits_codec.WriteTagAndValue(ref output, NumberOfRpmbUnits);
      }
      if (authenticationMethod_ != null) {
        _single_authenticationMethod_codec.WriteTagAndValue(ref output, AuthenticationMethod);
      }
      if (totalSize_ != null) {
        _single_totalSize_codec.WriteTagAndValue(ref output, TotalSize);
      }
      if (accessSize_ != null) {
        _single_accessSize_codec.WriteTagAndValue(ref output, AccessSize);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Sums the same four fields and unknown fields that InternalWriteTo emits; the two methods
      // must change together.
      int size = 0;
      if (numberOfRpmbUnits_ != null) {
        size += _single_numberOfRpmbUnits_codec.CalculateSizeWithTag(NumberOfRpmbUnits);
      }
      if (authenticationMethod_ != null) {
        size += _single_authenticationMethod_codec.CalculateSizeWithTag(AuthenticationMethod);
      }
      if (totalSize_ != null) {
        size += _single_totalSize_codec.CalculateSizeWithTag(TotalSize);
      }
      if (accessSize_ != null) {
        size += _single_accessSize_codec.CalculateSizeWithTag(AccessSize);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(NvmeReplayProtectedMemoryBlockSupport other) {
      if (other == null) {
        return;
      }
      if (other.numberOfRpmbUnits_ != null) {
        // The incoming value is taken when this field is unset or the incoming value is nonzero.
        // For example, 4 merged with 0 stays 4, null merged with 0 becomes 0, and 4 merged with 2
        // becomes 2.
        if (numberOfRpmbUnits_ == null || other.NumberOfRpmbUnits != 0) {
          NumberOfRpmbUnits = other.NumberOfRpmbUnits;
        }
      }
      if (other.authenticationMethod_ != null) {
        if (authenticationMethod_ == null || other.AuthenticationMethod != 0) {
          AuthenticationMethod = other.AuthenticationMethod;
        }
      }
      if (other.totalSize_ != null) {
        if (totalSize_ == null || other.TotalSize != 0) {
          TotalSize = other.TotalSize;
        }
      }
      if (other.accessSize_ != null) {
        if (accessSize_ == null || other.AccessSize != 0) {
          AccessSize = other.AccessSize;
        }
      }
      // Unknown fields from other are combined into this message's set after the known fields are
      // merged.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag yields 0 at the end of input, which ends the loop. Each field's case accepts only
      // its own length-delimited tag.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            uint? value = _single_numberOfRpmbUnits_codec.Read(ref input);
            // A repeated field 1 keeps its first value, and later occurrences replace it only when
            // nonzero.
            if (numberOfRpmbUnits_ == null || value != 0) {
              NumberOfRpmbUnits = value;
            }
            break;
          }
          case 18: {
            uint? value = _single_authenticationMethod_codec.Read(ref input);
            if (authenticationMethod_ == null || value != 0) {
              AuthenticationMethod = value;
            }
            break;
          }
          case 26: {
            uint? value = _single_totalSize_codec.Read(ref input);
            if (totalSize_ == null || value != 0) {
              TotalSize = value;
            }
            break;
          }
          case 34: {
            uint? value = _single_accessSize_codec.Read(ref input);
            // Field 4 follows the same rule, so a later 0 on the wire cannot erase an AccessSize
            // read earlier.
            if (accessSize_ == null || value != 0) {
              AccessSize = value;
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
