/*
 * Two protobuf message types, each made only of optional boolean flags plus a set of unknown
 * fields. Each flag is carried as a wrapper message, so it has three states: true, false, or
 * absent (null). Bytes come in through MergeFrom(CodedInputStream), which hands off to
 * InternalMergeFrom, and go out through WriteTo, which hands off to InternalWriteTo. CalculateSize
 * must count exactly what InternalWriteTo emits. The private nullable fields and the unknown-field
 * set are the only state, and copy, equality, hashing, merging and encoding all read that state.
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
/// Eight optional flags, numbered 1 to 8, each a nullable bool. The type's schema comes from entry
/// 25 of the shared DiskSmartInfoReflection file descriptor.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class NvmeOptionalNvmCommandSupport : pb::IMessage<NvmeOptionalNvmCommandSupport>, pb::IBufferMessage {
  /// <summary>
  /// A single static parser builds each new instance through the parameterless constructor and then
  /// fills it by merging the input into that empty instance.
  /// </summary>
  private static readonly pb::MessageParser<NvmeOptionalNvmCommandSupport> _parser = new pb::MessageParser<NvmeOptionalNvmCommandSupport>(() => new NvmeOptionalNvmCommandSupport());
  /// <summary>
  /// Holds fields whose tags this type does not recognise, so they survive a parse-and-write round
  /// trip. It stays null until the first unknown tag is read or merged in.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<NvmeOptionalNvmCommandSupport> Parser { get { return _parser; } }

  /// <summary>
  /// Looks the schema up by position, so index 25 must match this message's place in the
  /// descriptor's list of message types.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[25]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvmeOptionalNvmCommandSupport() {
  }

  /// <summary>
  /// Field values are nullable bools, so assigning them copies the value and leaves nothing shared
  /// with the source. The unknown-field set is cloned, so later changes to either copy do not
  /// affect the other.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvmeOptionalNvmCommandSupport(NvmeOptionalNvmCommandSupport other) : this() {
    SupportCompare = other.SupportCompare;
    SupportWriteUncorrectable = other.SupportWriteUncorrectable;
    SupportDataSetMgmt = other.SupportDataSetMgmt;
    SupportWriteZeroes = other.SupportWriteZeroes;
    SupportSetFeaturesSave = other.SupportSetFeaturesSave;
    SupportReservations = other.SupportReservations;
    SupportTimestamp = other.SupportTimestamp;
    SupportVerify = other.SupportVerify;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// Returns a copy made by the copy constructor, so absent flags stay null in the copy rather than
  /// turning into false.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvmeOptionalNvmCommandSupport Clone() {
    return new NvmeOptionalNvmCommandSupport(this);
  }

  /// <summary>
  /// Field number 1 in the wire format. The numbers run 1 to 8 in declaration order, and each tag
  /// used below is derived from its number.
  /// </summary>
  public const int SupportCompareFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field 1 shifted left three bits, with wire type 2 (length-delimited): 1*8+2 = 10.
  /// Wire type 2 is used because the bool is wrapped in a nested wrapper message rather than
  /// written as a bare varint.
  /// </summary>
  private static readonly pb::FieldCodec<bool?> _single_supportCompare_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
  /// <summary>
  /// Null means the flag was never set or received. It is kept separate from false, so an absent
  /// flag is omitted on write.
  /// </summary>
  private bool? supportCompare_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportCompare {
    get { return supportCompare_; }
    set {
      supportCompare_ = value;
    }
  }

  public const int SupportWriteUncorrectableFieldNumber = 2;
  /// <summary>
  /// Tag 18 = 2*8+2. The other codecs follow the same rule: 26, 34, 42, 50, 58, and 66 for field 8.
  /// </summary>
  private static readonly pb::FieldCodec<bool?> _single_supportWriteUncorrectable_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
  private bool? supportWriteUncorrectable_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportWriteUncorrectable {
    get { return supportWriteUncorrectable_; }
    set {
      supportWriteUncorrectable_ = value;
    }
  }

  public const int SupportDataSetMgmtFieldNumber = 3;
  private static readonly pb::FieldCodec<bool?> _single_supportDataSetMgmt_codec = pb::FieldCodec.ForStructWrapper<bool>(26);
  private bool? supportDataSetMgmt_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportDataSetMgmt {
    get { return supportDataSetMgmt_; }
    set {
      supportDataSetMgmt_ = value;
    }
  }

  public const int SupportWriteZeroesFieldNumber = 4;
  private static readonly pb::FieldCodec<bool?> _single_supportWriteZeroes_codec = pb::FieldCodec.ForStructWrapper<bool>(34);
  private bool? supportWriteZeroes_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportWriteZeroes {
    get { return supportWriteZeroes_; }
    set {
      supportWriteZeroes_ = value;
    }
  }

  public const int SupportSetFeaturesSaveFieldNumber = 5;
  private static readonly pb::FieldCodec<bool?> _single_supportSetFeaturesSave_codec = pb::FieldCodec.ForStructWrapper<bool>(42);
  private bool? supportSetFeaturesSave_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportSetFeaturesSave {
    get { return supportSetFeaturesSave_; }
    set {
      supportSetFeaturesSave_ = value;
    }
  }

  public const int SupportReservationsFieldNumber = 6;
  private static readonly pb::FieldCodec<bool?> _single_supportReservations_codec = pb::FieldCodec.ForStructWrapper<bool>(50);
  private bool? supportReservations_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportReservations {
    get { return supportReservations_; }
    set {
      supportReservations_ = value;
    }
  }

  public const int SupportTimestampFieldNumber = 7;
  private static readonly pb::FieldCodec<bool?> _single_supportTimestamp_codec = pb::FieldCodec.ForStructWrapper<bool>(58);
  private bool? supportTimestamp_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportTimestamp {
    get { return supportTimestamp_; }
    set {
      supportTimestamp_ = value;
    }
  }

  public const int SupportVerifyFieldNumber = 8;
  /// <summary>
  /// The last flag uses tag 66 = 8*8+2. Adding a ninth flag would mean a new case in
  /// InternalMergeFrom, and new steps in InternalWriteTo, CalculateSize, Equals, GetHashCode,
  /// MergeFrom and the copy constructor.
  /// </summary>
  private static readonly pb::FieldCodec<bool?> _single_supportVerify_codec = pb::FieldCodec.ForStructWrapper<bool>(66);
  private bool? supportVerify_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportVerify {
    get { return supportVerify_; }
    set {
      supportVerify_ = value;
    }
  }

  /// <summary>
  /// A null argument, or an object of any other type, becomes null through the cast, and the typed
  /// overload then returns false.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as NvmeOptionalNvmCommandSupport);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(NvmeOptionalNvmCommandSupport other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Nullable comparison treats null and false as different, so a message with a flag absent is
    // not equal to one with that flag explicitly false.
    if (SupportCompare != other.SupportCompare) return false;
    if (SupportWriteUncorrectable != other.SupportWriteUncorrectable) return false;
    if (SupportDataSetMgmt != other.SupportDataSetMgmt) return false;
    if (SupportWriteZeroes != other.SupportWriteZeroes) return false;
    if (SupportSetFeaturesSave != other.SupportSetFeaturesSave) return false;
    if (SupportReservations != other.SupportReservations) return false;
    if (SupportTimestamp != other.SupportTimestamp) return false;
    if (SupportVerify != other.SupportVerify) return false;
    // Two messages with equal flags still differ if they carry different unknown fields.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each set flag only. A false value hashes to 0, so an
    // absent flag and a false flag give the same hash; Equals still tells them apart.
    int hash = 1;
    if (supportCompare_ != null) hash ^= SupportCompare.GetHashCode();
    if (supportWriteUncorrectable_ != null) hash ^= SupportWriteUncorrectable.GetHashCode();
    if (supportDataSetMgmt_ != null) hash ^= SupportDataSetMgmt.GetHashCode();
    if (supportWriteZeroes_ != null) hash ^= SupportWriteZeroes.GetHashCode();
    if (supportSetFeaturesSave_ != null) hash ^= SupportSetFeaturesSave.GetHashCode();
    if (supportReservations_ != null) hash ^= SupportReservations.GetHashCode();
    if (supportTimestamp_ != null) hash ^= SupportTimestamp.GetHashCode();
    if (supportVerify_ != null) hash ^= SupportVerify.GetHashCode();
    // Unknown fields join the hash only when some were read, matching their part in Equals.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as diagnostic JSON, which is also what the debugger display shows
    // through DebuggerDisplay.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // The output stream calls back into InternalWriteTo with a write context, so all field
    // encoding lives in that one method.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Writes only flags that are set, in field-number order. An absent flag costs no bytes, while
    // an explicit false is still written as a wrapper so the reader sees false rather than absent.
    if (supportCompare_ != null) {
      _single_supportCompare_codec.WriteTagAndValue(ref output, SupportCompare);
    }
    if (supportWriteUncorrectable_ != null) {
      _single_supportWriteUncorrectable_codec.WriteTagAndValue(ref output, SupportWriteUncorrectable);
    }
    if (supportDataSetMgmt_ != null) {
      _single_supportDataSetMgmt_codec.WriteTagAndValue(ref output, SupportDataSetMgmt);
    }
    if (supportWriteZeroes_ != null) {
      _single_supportWriteZeroes_codec.WriteTagAndValue(ref output, SupportWriteZeroes);
    }
    if (supportSetFeaturesSave_ != null) {
      _single_supportSetFeaturesSave_codec.WriteTagAndValue(ref output, SupportSetFeaturesSave);
    }
    if (supportReservations_ != null) {
      _single_supportReservations_codec.WriteTagAndValue(ref output, SupportReservations);
    }
    if (supportTimestamp_ != null) {
      _single_supportTimestamp_codec.WriteTagAndValue(ref output, SupportTimestamp);
    }
    if (supportVerify_ != null) {
      _single_supportVerify_codec.WriteTagAndValue(ref output, SupportVerify);
    }
    // Unknown fields go out last, after all known fields, so a message parsed and written again
    // keeps them.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Adds up the same set-only fields as InternalWriteTo, tag bytes included. The two methods
    // must stay in step, or the length prefixes written by enclosing messages will be wrong.
    int size = 0;
    if (supportCompare_ != null) {
      size += _single_supportCompare_codec.CalculateSizeWithTag(SupportCompare);
    }
    if (supportWriteUncorrectable_ != null) {
      size += _single_supportWriteUncorrectable_codec.CalculateSizeWithTag(SupportWriteUncorrectable);
    }
    if (supportDataSetMgmt_ != null) {
      size += _single_supportDataSetMgmt_codec.CalculateSizeWithTag(SupportDataSetMgmt);
    }
    if (supportWriteZeroes_ != null) {
      size += _single_supportWriteZeroes_codec.CalculateSizeWithTag(SupportWriteZeroes);
    }
    if (supportSetFeaturesSave_ != null) {
      size += _single_supportSetFeaturesSave_codec.CalculateSizeWithTag(SupportSetFeaturesSave);
    }
    if (supportReservations_ != null) {
      size += _single_supportReservations_codec.CalculateSizeWithTag(SupportReservations);
    }
    if (supportTimestamp_ != null) {
      size += _single_supportTimestamp_codec.CalculateSizeWithTag(SupportTimestamp);
    }
    if (supportVerify_ != null) {
      size += _single_supportVerify_codec.CalculateSizeWithTag(SupportVerify);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(NvmeOptionalNvmCommandSupport other) {
    // Merging a null message changes nothing.
    if (other == null) {
      return;
    }
    // A flag is taken from other only when other has it set. It then replaces this value unless
    // this already has a value and the incoming value is false. Examples: null then false gives
    // false; false then true gives true; true then false keeps true.
    if (other.supportCompare_ != null) {
      if (supportCompare_ == null || other.SupportCompare != false) {
        SupportCompare = other.SupportCompare;
      }
    }
    if (other.supportWriteUncorrectable_ != null) {
      if (supportWriteUncorrectable_ == null || other.SupportWriteUncorrectable != false) {
        SupportWriteUncorrectable = other.SupportWriteUncorrectable;
      }
    }
    if (other.supportDataSetMgmt_ != null) {
      if (supportDataSetMgmt_ == null || other.SupportDataSetMgmt != false) {
        SupportDataSetMgmt = other.SupportDataSetMgmt;
      }
    }
    if (other.supportWriteZeroes_ != null) {
      if (supportWriteZeroes_ == null || other.SupportWriteZeroes != false) {
        SupportWriteZeroes = other.SupportWriteZeroes;
      }
    }
    if (other.supportSetFeaturesSave_ != null) {
      if (supportSetFeaturesSave_ == null || other.SupportSetFeaturesSave != false) {
        SupportSetFeaturesSave = other.SupportSetFeaturesSave;
      }
    }
    if (other.supportReservations_ != null) {
      if (supportReservations_ == null || other.SupportReservations != false) {
        SupportReservations = other.SupportReservations;
      }
    }
    if (other.supportTimestamp_ != null) {
      if (supportTimestamp_ == null || other.SupportTimestamp != false) {
        SupportTimestamp = other.SupportTimestamp;
      }
    }
    if (other.supportVerify_ != null) {
      if (supportVerify_ == null || other.SupportVerify != false) {
        SupportVerify = other.SupportVerify;
      }
    }
    // Unknown fields from both sides are combined. This works even when one or both sets are still
    // null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // The input stream calls back into InternalMergeFrom. Parsing merges into the current values,
    // so fields already set stay unless the input overrides them by the rule below.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 when the input, or the current length-limited message, ends. That ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // A tag not listed below is stored as an unknown field rather than dropped or treated as
          // an error.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // Field 1 arrives as a length-delimited wrapper, and the codec unwraps it to a nullable
        // bool.
        case 10: {
          bool? value = _single_supportCompare_codec.Read(ref input);
          // Same rule as MergeFrom: a repeated occurrence of the field replaces an earlier value
          // only if the new value is not false. For example, reading true and then false leaves
          // true, and reading false and then true leaves true.
          if (supportCompare_ == null || value != false) {
            SupportCompare = value;
          }
          break;
        }
        case 18: {
          bool? value = _single_supportWriteUncorrectable_codec.Read(ref input);
          if (supportWriteUncorrectable_ == null || value != false) {
            SupportWriteUncorrectable = value;
          }
          break;
        }
        case 26: {
          bool? value = _single_supportDataSetMgmt_codec.Read(ref input);
          if (supportDataSetMgmt_ == null || value != false) {
            SupportDataSetMgmt = value;
          }
          break;
        }
        case 34: {
          bool? value = _single_supportWriteZeroes_codec.Read(ref input);
          if (supportWriteZeroes_ == null || value != false) {
            SupportWriteZeroes = value;
          }
          break;
        }
        case 42: {
          bool? value = _single_supportSetFeaturesSave_codec.Read(ref input);
          if (supportSetFeaturesSave_ == null || value != false) {
            SupportSetFeaturesSave = value;
          }
          break;
        }
        case 50: {
          bool? value = _single_supportReservations_codec.Read(ref input);
          if (supportReservations_ == null || value != false) {
            SupportReservations = value;
          }
          break;
        }
        case 58: {
          bool? value = _single_supportTimestamp_codec.Read(ref input);
          if (supportTimestamp_ == null || value != false) {
            SupportTimestamp = value;
          }
          break;
        }
        // Field 8 is the highest number this type recognises. Any larger field number reaches the
        // default branch.
        case 66: {
          bool? value = _single_supportVerify_codec.Read(ref input);
          if (supportVerify_ == null || value != false) {
            SupportVerify = value;
          }
          break;
        }
      }
    }
  }

}

/// <summary>
/// One optional flag, field 1, with the same null/true/false handling as the type above. Its schema
/// is entry 26 of the same file descriptor.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class NvmeFusedOperationSupport : pb::IMessage<NvmeFusedOperationSupport>, pb::IBufferMessage {
  private static readonly pb::MessageParser<NvmeFusedOperationSupport> _parser = new pb::MessageParser<NvmeFusedOperationSupport>(() => new NvmeFusedOperationSupport());
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<NvmeFusedOperationSupport> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 26 must follow 25 in the same descriptor's message list, matching where this type sits
    // in the schema.
    get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[26]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvmeFusedOperationSupport() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvmeFusedOperationSupport(NvmeFusedOperationSupport other) : this() {
    // Copies the single nullable flag by value and clones the unknown fields, so the copy shares
    // no mutable state with the source.
    SupportCompareWrite = other.SupportCompareWrite;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public NvmeFusedOperationSupport Clone() {
    return new NvmeFusedOperationSupport(this);
  }

  public const int SupportCompareWriteFieldNumber = 1;
  /// <summary>
  /// Uses tag 10 (field 1, wire type 2), the same as the first flag of the type above. There is no
  /// clash, because tags are only read within their own message.
  /// </summary>
  private static readonly pb::FieldCodec<bool?> _single_supportCompareWrite_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
  private bool? supportCompareWrite_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? SupportCompareWrite {
    get { return supportCompareWrite_; }
    set {
      supportCompareWrite_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as NvmeFusedOperationSupport);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(NvmeFusedOperationSupport other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // An absent flag and a false flag make the messages unequal, just as in the type above.
    if (SupportCompareWrite != other.SupportCompareWrite) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // With the flag absent and no unknown fields, the hash stays 1. A false flag also leaves it at
    // 1, because false hashes to 0.
    if (supportCompareWrite_ != null) hash ^= SupportCompareWrite.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Emits the wrapper only when the flag is set, so a message with the flag absent and no
    // unknown fields encodes to zero bytes.
    if (supportCompareWrite_ != null) {
      _single_supportCompareWrite_codec.WriteTagAndValue(ref output, SupportCompareWrite);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    // Mirrors InternalWriteTo. An empty message has size 0, and an enclosing message then writes a
    // zero length for it.
    if (supportCompareWrite_ != null) {
      size += _single_supportCompareWrite_codec.CalculateSizeWithTag(SupportCompareWrite);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(NvmeFusedOperationSupport other) {
    if (other == null) {
      return;
    }
    if (other.supportCompareWrite_ != null) {
      // Taking the flag from other follows the same rule: false never overwrites an existing
      // value, while true always does.
      if (supportCompareWrite_ == null || other.SupportCompareWrite != false) {
        SupportCompareWrite = other.SupportCompareWrite;
      }
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A single recognised tag (10). Every other tag read before the end of input is kept as an
    // unknown field.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          bool? value = _single_supportCompareWrite_codec.Read(ref input);
          // Repeated occurrences of field 1 follow the merge rule, so once true has been read, a
          // later false leaves the flag true.
          if (supportCompareWrite_ == null || value != false) {
            SupportCompareWrite = value;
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
