/*
 * Defines a protobuf message for package-level processor metrics: an optional nested
 * NumericalStatistics plus ten optional float percentages, four for C-states and six for usage
 * buckets. Each float is a `float?` encoded as a length-delimited wrapper message, so null means
 * absent and 0 is a real value. The descriptor, copy and equality methods all read the same
 * backing fields. Serialization goes from WriteTo through InternalWriteTo, with CalculateSize
 * sizing the same fields in the same order. Parsing goes from MergeFrom(CodedInputStream) through
 * InternalMergeFrom, and any tag this message does not know lands in `_unknownFields` so it
 * survives a round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  #region Messages
  /// <summary>
  /// Metric counters within this catalog represent the overall/total processor
  /// activity, sometimes called the "package" or "socket" level activity, as
  /// opposed to that of its individual cores (often called the individual processors)
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class TotalPhysicalProcessor : pb::IMessage<TotalPhysicalProcessor>
      , pb::IMessage
      , global::System.IEquatable<TotalPhysicalProcessor>
      , pb::IDeepCloneable<TotalPhysicalProcessor>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory builds an empty instance for each parse; the parser then fills
    /// it through the merge path.
    /// </summary>
    private static readonly pb::MessageParser<TotalPhysicalProcessor> _parser = new pb::MessageParser<TotalPhysicalProcessor>(() => new TotalPhysicalProcessor());
    /// <summary>
    /// Holds fields read from the wire whose tags match no case in InternalMergeFrom; it stays null
    /// until the first such field arrives. It is written back on output and takes part in equality
    /// and hashing.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "UsageStatistics" field.</summary>
    public const int UsageStatisticsFieldNumber = 1;
    /// <summary>
    /// Null means the submessage is absent; when set it is written under tag 10, which is field 1
    /// with wire type 2.
    /// </summary>
    private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics usageStatistics_;

    /// <summary>Field number for the "C0StatePercentageAverage" field.</summary>
    public const int C0StatePercentageAverageFieldNumber = 2;
    /// <summary>
    /// The tag passed here is (field number &lt;&lt; 3) | 2. For field 2 that is (2 &lt;&lt; 3) | 2
    /// = 18, marking a length-delimited wrapper around the float.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_c0StatePercentageAverage_codec
        = pb::FieldCodec.ForStructWrapper<float>(18);
    /// <summary>
    /// Null means the field was never set or read, and such a field is left out of the output; 0 is
    /// a present value and is written.
    /// </summary>
    private float? c0StatePercentageAverage_;

    /// <summary>Field number for the "C1StatePercentageAverage" field.</summary>
    public const int C1StatePercentageAverageFieldNumber = 3;
    /// <summary>
    /// Tag 26 = (3 &lt;&lt; 3) | 2; it must match case 26 in InternalMergeFrom or the value would
    /// go to unknown fields.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_c1StatePercentageAverage_codec
        = pb::FieldCodec.ForStructWrapper<float>(26);
    private float? c1StatePercentageAverage_;

    /// <summary>Field number for the "C2StatePercentageAverage" field.</summary>
    public const int C2StatePercentageAverageFieldNumber = 4;
    /// <summary>
    /// Tag 34 = (4 &lt;&lt; 3) | 2, matching case 34 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_c2StatePercentageAverage_codec
        = pb::FieldCodec.ForStructWrapper<float>(34);
    private float? c2StatePercentageAverage_;

    /// <summary>Field number for the "C3StatePercentageAverage" field.</summary>
    public const int C3StatePercentageAverageFieldNumber = 5;
    /// <summary>
    /// Tag 42 = (5 &lt;&lt; 3) | 2, matching case 42 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_c3StatePercentageAverage_codec
        = pb::FieldCodec.ForStructWrapper<float>(42);
    private float? c3StatePercentageAverage_;

    /// <summary>Field number for the "Usage0InPct" field.</summary>
    public const int Usage0InPctFieldNumber = 6;
    /// <summary>
    /// Tag 50 = (6 &lt;&lt; 3) | 2, matching case 50 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_usage0InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(50);
    private float? usage0InPct_;

    /// <summary>Field number for the "Usage1To20InPct" field.</summary>
    public const int Usage1To20InPctFieldNumber = 7;
    /// <summary>
    /// Tag 58 = (7 &lt;&lt; 3) | 2, matching case 58 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_usage1To20InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(58);
    private float? usage1To20InPct_;

    /// <summary>Field number for the "Usage21To40InPct" field.</summary>
    public const int Usage21To40InPctFieldNumber = 8;
    /// <summary>
    /// Tag 66 = (8 &lt;&lt; 3) | 2, matching case 66 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_usage21To40InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(66);
    private float? usage21To40InPct_;

    /// <summary>Field number for the "Usage41To60InPct" field.</summary>
    public const int Usage41To60InPctFieldNumber = 9;
    /// <summary>
    /// Tag 74 = (9 &lt;&lt; 3) | 2, matching case 74 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_usage41To60InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(74);
    private float? usage41To60InPct_;

    /// <summary>Field number for the "Usage61To80InPct" field.</summary>
    public const int Usage61To80InPctFieldNumber = 10;
    /// <summary>
    /// Tag 82 = (10 &lt;&lt; 3) | 2, matching case 82 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_usage61To80InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(82);
    private float? usage61To80InPct_;

    /// <summary>Field number for the "Usage81To100InPct" field.</summary>
    public const int Usage81To100InPctFieldNumber = 11;
    /// <summary>
    /// Tag 90 = (11 &lt;&lt; 3) | 2, matching case 90 when parsing.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_usage81To100InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(90);
    private float? usage81To100InPct_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<TotalPhysicalProcessor> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 picks this message from the reflection file's list of message types. The index
      // follows declaration order in that file, so reordering messages there would point this at
      // the wrong descriptor.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.CpuAnalysisReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Routes the interface member to the static descriptor, so reflection works through either
      // path.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TotalPhysicalProcessor() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TotalPhysicalProcessor(TotalPhysicalProcessor other) : this() {
      // The nested message is cloned rather than shared, so later edits to the copy's statistics
      // do not reach the source.
      usageStatistics_ = other.usageStatistics_ != null ? other.usageStatistics_.Clone() : null;
      // Nullable floats are value types, so plain assignment keeps both presence (null or not) and
      // the value.
      c0StatePercentageAverage_ = other.c0StatePercentageAverage_;
      c1StatePercentageAverage_ = other.c1StatePercentageAverage_;
      c2StatePercentageAverage_ = other.c2StatePercentageAverage_;
      c3StatePercentageAverage_ = other.c3StatePercentageAverage_;
      usage0InPct_ = other.usage0InPct_;
      usage1To20InPct_ = other.usage1To20InPct_;
      usage21To40InPct_ = other.usage21To40InPct_;
      usage41To60InPct_ = other.usage41To60InPct_;
      usage61To80InPct_ = other.usage61To80InPct_;
      usage81To100InPct_ = other.usage81To100InPct_;
      // Unknown fields are cloned as well, so data this message does not know is still carried by
      // the copy.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TotalPhysicalProcessor Clone() {
      // Delegates to the copy constructor, giving a deep copy of the nested message and of the
      // unknown fields.
      return new TotalPhysicalProcessor(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics UsageStatistics {
      get { return usageStatistics_; }
      set {
        // No null check: assigning null clears the submessage, which then drops out of output,
        // size and hash.
        usageStatistics_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? C0StatePercentageAverage {
      get { return c0StatePercentageAverage_; }
      set {
        // Assigning null removes the field from the output. Assigning 0 keeps it present, and it
        // is then serialized as a wrapper holding 0.
        c0StatePercentageAverage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? C1StatePercentageAverage {
      get { return c1StatePercentageAverage_; }
      set {
        c1StatePercentageAverage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? C2StatePercentageAverage {
      get { return c2StatePercentageAverage_; }
      set {
        c2StatePercentageAverage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? C3StatePercentageAverage {
      get { return c3StatePercentageAverage_; }
      set {
        c3StatePercentageAverage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Usage0InPct {
      get { return usage0InPct_; }
      set {
        usage0InPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Usage1To20InPct {
      get { return usage1To20InPct_; }
      set {
        usage1To20InPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Usage21To40InPct {
      get { return usage21To40InPct_; }
      set {
        usage21To40InPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Usage41To60InPct {
      get { return usage41To60InPct_; }
      set {
        usage41To60InPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Usage61To80InPct {
      get { return usage61To80InPct_; }
      set {
        usage61To80InPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Usage81To100InPct {
      get { return usage81To100InPct_; }
      set {
        usage81To100InPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-matching type turns into null through `as`, and the typed overload returns false for
      // null.
      return Equals(other as TotalPhysicalProcessor);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(TotalPhysicalProcessor other) {
      // Null never equals an instance.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same reference skips all the field checks.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and otherwise uses NumericalStatistics equality,
      // so a missing submessage differs from an empty one.
      if (!object.Equals(UsageStatistics, other.UsageStatistics)) return false;
      // Compares presence and bit patterns rather than using `==`. So null differs from 0, two
      // NaNs with the same bits are equal, and 0 differs from -0.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(C0StatePercentageAverage, other.C0StatePercentageAverage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(C1StatePercentageAverage, other.C1StatePercentageAverage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(C2StatePercentageAverage, other.C2StatePercentageAverage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(C3StatePercentageAverage, other.C3StatePercentageAverage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Usage0InPct, other.Usage0InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Usage1To20InPct, other.Usage1To20InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Usage21To40InPct, other.Usage21To40InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Usage41To60InPct, other.Usage41To60InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Usage61To80InPct, other.Usage61To80InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Usage81To100InPct, other.Usage81To100InPct)) return false;
      // Unknown fields take part too, so messages that differ only in fields this type does not
      // know are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the fields that are present. With every field absent the hash
      // stays 1, consistent with Equals treating such messages as equal.
      int hash = 1;
      // Guarded by the same null test used by Equals, so equal messages hash alike.
      if (usageStatistics_ != null) hash ^= UsageStatistics.GetHashCode();
      if (c0StatePercentageAverage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(C0StatePercentageAverage);
      if (c1StatePercentageAverage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(C1StatePercentageAverage);
      if (c2StatePercentageAverage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(C2StatePercentageAverage);
      if (c3StatePercentageAverage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(C3StatePercentageAverage);
      if (usage0InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Usage0InPct);
      if (usage1To20InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Usage1To20InPct);
      if (usage21To40InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Usage21To40InPct);
      if (usage41To60InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Usage41To60InPct);
      if (usage61To80InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Usage61To80InPct);
      if (usage81To100InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Usage81To100InPct);
      // Unknown fields feed the hash just as they feed Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for debugging; the debugger display attribute on the class
      // shows this text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the library, which calls InternalWriteTo below through the buffer-message
      // interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, and only when present.
      if (usageStatistics_ != null) {
        // Raw tag 10 is field 1, length-delimited; WriteMessage then writes the length prefix and
        // the body.
        output.WriteRawTag(10);
        output.WriteMessage(UsageStatistics);
      }
      // The codec writes tag 18, then the wrapper's length and its float. A present 0 is still
      // written because the check is on null, not on zero.
      if (c0StatePercentageAverage_ != null) {
        _single_c0StatePercentageAverage_codec.WriteTagAndValue(ref output, C0StatePercentageAverage);
      }
      if (c1StatePercentageAverage_ != null) {
        _single_c1StatePercentageAverage_codec.WriteTagAndValue(ref output, C1StatePercentageAverage);
      }
      if (c2StatePercentageAverage_ != null) {
        _single_c2StatePercentageAverage_codec.WriteTagAndValue(ref output, C2StatePercentageAverage);
      }
      if (c3StatePercentageAverage_ != null) {
        _single_c3StatePercentageAverage_codec.WriteTagAndValue(ref output, C3StatePercentageAverage);
      }
      if (usage0InPct_ != null) {
        _single_usage0InPct_codec.WriteTagAndValue(ref output, Usage0InPct);
      }
      if (usage1To20InPct_ != null) {
        _single_usage1To20InPct_codec.WriteTagAndValue(ref output, Usage1To20InPct);
      }
      if (usage21To40InPct_ != null) {
        _single_usage21To40InPct_codec.WriteTagAndValue(ref output, Usage21To40InPct);
      }
      if (usage41To60InPct_ != null) {
        _single_usage41To60InPct_codec.WriteTagAndValue(ref output, Usage41To60InPct);
      }
      if (usage61To80InPct_ != null) {
        _single_usage61To80InPct_codec.WriteTagAndValue(ref output, Usage61To80InPct);
      }
      if (usage81To100InPct_ != null) {
        _single_usage81To100InPct_codec.WriteTagAndValue(ref output, Usage81To100InPct);
      }
      // Unknown fields go last, after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must visit exactly the fields InternalWriteTo writes, under the same null checks, or the
      // length prefixes computed from it would disagree with the bytes written.
      int size = 0;
      if (usageStatistics_ != null) {
        // The 1 counts the single-byte tag 10; ComputeMessageSize adds the length prefix and the
        // body size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UsageStatistics);
      }
      if (c0StatePercentageAverage_ != null) {
        // Includes the tag byte, the wrapper length and the wrapper body, matching what
        // WriteTagAndValue emits.
        size += _single_c0StatePercentageAverage_codec.CalculateSizeWithTag(C0StatePercentageAverage);
      }
      if (c1StatePercentageAverage_ != null) {
        size += _single_c1StatePercentageAverage_codec.CalculateSizeWithTag(C1StatePercentageAverage);
      }
      if (c2StatePercentageAverage_ != null) {
        size += _single_c2StatePercentageAverage_codec.CalculateSizeWithTag(C2StatePercentageAverage);
      }
      if (c3StatePercentageAverage_ != null) {
        size += _single_c3StatePercentageAverage_codec.CalculateSizeWithTag(C3StatePercentageAverage);
      }
      if (usage0InPct_ != null) {
        size += _single_usage0InPct_codec.CalculateSizeWithTag(Usage0InPct);
      }
      if (usage1To20InPct_ != null) {
        size += _single_usage1To20InPct_codec.CalculateSizeWithTag(Usage1To20InPct);
      }
      if (usage21To40InPct_ != null) {
        size += _single_usage21To40InPct_codec.CalculateSizeWithTag(Usage21To40InPct);
      }
      if (usage41To60InPct_ != null) {
        size += _single_usage41To60InPct_codec.CalculateSizeWithTag(Usage41To60InPct);
      }
      if (usage61To80InPct_ != null) {
        size += _single_usage61To80InPct_codec.CalculateSizeWithTag(Usage61To80InPct);
      }
      if (usage81To100InPct_ != null) {
        size += _single_usage81To100InPct_codec.CalculateSizeWithTag(Usage81To100InPct);
      }
      // Unknown fields add their own encoded size.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(TotalPhysicalProcessor other) {
      // Merging null is a no-op.
      if (other == null) {
        return;
      }
      // A present source submessage is merged field by field into this one, creating an empty
      // target first if needed, rather than replacing the reference.
      if (other.usageStatistics_ != null) {
        if (usageStatistics_ == null) {
          UsageStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
        }
        UsageStatistics.MergeFrom(other.UsageStatistics);
      }
      if (other.c0StatePercentageAverage_ != null) {
        // A source value is taken unless this field is already present and the source holds 0.
        // Example: this = 5, source = 0 gives 5; this = null, source = 0 gives 0; this = 5, source
        // = 7 gives 7. A source of -0 also compares equal to 0 here.
        if (c0StatePercentageAverage_ == null || other.C0StatePercentageAverage != 0F) {
          C0StatePercentageAverage = other.C0StatePercentageAverage;
        }
      }
      if (other.c1StatePercentageAverage_ != null) {
        if (c1StatePercentageAverage_ == null || other.C1StatePercentageAverage != 0F) {
          C1StatePercentageAverage = other.C1StatePercentageAverage;
        }
      }
      if (other.c2StatePercentageAverage_ != null) {
        if (c2StatePercentageAverage_ == null || other.C2StatePercentageAverage != 0F) {
          C2StatePercentageAverage = other.C2StatePercentageAverage;
        }
      }
      if (other.c3StatePercentageAverage_ != null) {
        if (c3StatePercentageAverage_ == null || other.C3StatePercentageAverage != 0F) {
          C3StatePercentageAverage = other.C3StatePercentageAverage;
        }
      }
      if (other.usage0InPct_ != null) {
        if (usage0InPct_ == null || other.Usage0InPct != 0F) {
          Usage0InPct = other.Usage0InPct;
        }
      }
      if (other.usage1To20InPct_ != null) {
        if (usage1To20InPct_ == null || other.Usage1To20InPct != 0F) {
          Usage1To20InPct = other.Usage1To20InPct;
        }
      }
      if (other.usage21To40InPct_ != null) {
        if (usage21To40InPct_ == null || other.Usage21To40InPct != 0F) {
          Usage21To40InPct = other.Usage21To40InPct;
        }
      }
      if (other.usage41To60InPct_ != null) {
        if (usage41To60InPct_ == null || other.Usage41To60InPct != 0F) {
          Usage41To60InPct = other.Usage41To60InPct;
        }
      }
      if (other.usage61To80InPct_ != null) {
        if (usage61To80InPct_ == null || other.Usage61To80InPct != 0F) {
          Usage61To80InPct = other.Usage61To80InPct;
        }
      }
      if (other.usage81To100InPct_ != null) {
        if (usage81To100InPct_ == null || other.Usage81To100InPct != 0F) {
          Usage81To100InPct = other.Usage81To100InPct;
        }
      }
      // Combines both sets of unknown fields; the result may be a new set, so it is reassigned.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the library, which calls InternalMergeFrom with a parse context over the
      // stream.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; fields may arrive in any
      // order and more than once.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag without a case below, including a known field number sent with another wire
            // type, is kept in the unknown set instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // A repeated field 1 merges into the existing submessage, so fields from several
          // occurrences are combined.
          case 10: {
            if (usageStatistics_ == null) {
              UsageStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
            }
            input.ReadMessage(UsageStatistics);
            break;
          }
          case 18: {
            // The codec reads the length-delimited wrapper and yields its float.
            float? value = _single_c0StatePercentageAverage_codec.Read(ref input);
            // Same rule as the object merge: a later 0 does not overwrite a present value, while
            // any nonzero value replaces it. Example: a stream carrying field 2 as 3 and then as 0
            // ends with 3.
            if (c0StatePercentageAverage_ == null || value != 0F) {
              C0StatePercentageAverage = value;
            }
            break;
          }
          case 26: {
            float? value = _single_c1StatePercentageAverage_codec.Read(ref input);
            if (c1StatePercentageAverage_ == null || value != 0F) {
              C1StatePercentageAverage = value;
            }
            break;
          }
          case 34: {
            float? value = _single_c2StatePercentageAverage_codec.Read(ref input);
            if (c2StatePercentageAverage_ == null || value != 0F) {
              C2StatePercentageAverage = value;
            }
            break;
          }
          case 42: {
            float? value = _single_c3StatePercentageAverage_codec.Read(ref input);
            if (c3StatePercentageAverage_ == null || value != 0F) {
              C3StatePercentageAverage = value;
            }
            break;
          }
          case 50: {
            float? value = _single_usage0InPct_codec.Read(ref input);
            if (usage0InPct_ == null || value != 0F) {
              Usage0InPct = value;
            }
            break;
          }
          case 58: {
            float? value = _single_usage1To20InPct_codec.Read(ref input);
            if (usage1To20InPct_ == null || value != 0F) {
              Usage1To20InPct = value;
            }
            break;
          }
          case 66: {
            float? value = _single_usage21To40InPct_codec.Read(ref input);
            if (usage21To40InPct_ == null || value != 0F) {
              Usage21To40InPct = value;
            }
            break;
          }
          case 74: {
            float? value = _single_usage41To60InPct_codec.Read(ref input);
            if (usage41To60InPct_ == null || value != 0F) {
              Usage41To60InPct = value;
            }
            break;
          }
          case 82: {
            float? value = _single_usage61To80InPct_codec.Read(ref input);
            if (usage61To80InPct_ == null || value != 0F) {
              Usage61To80InPct = value;
            }
            break;
          }
          // Field 11, last of the known cases; anything after it in the stream is still handled by
          // the loop and the default case.
          case 90: {
            float? value = _single_usage81To100InPct_codec.Read(ref input);
            if (usage81To100InPct_ == null || value != 0F) {
              Usage81To100InPct = value;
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
