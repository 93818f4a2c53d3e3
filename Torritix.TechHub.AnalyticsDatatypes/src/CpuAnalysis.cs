/*
 * Defines CpuAnalysis, a protobuf message that carries a physical-processor summary, a list of
 * per-logical-processor entries, aggregate throttle statistics and five optional percentages that
 * group logical processors by throttle level. Binary input flows from Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on wire tags. Output flows
 * from WriteTo into InternalWriteTo, and CalculateSize must predict the exact number of bytes that
 * writer emits. The percentages are nullable floats sent inside wrapper messages, so an unset
 * value stays distinct from an explicit 0. Tags this type does not recognize are kept in
 * _unknownFields and written back out, so a parse-then-write round trip preserves them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  #region Messages
  /// <summary>
  /// DebuggerDisplay shows the JSON diagnostic text from ToString instead of the type name, and nq
  /// drops the surrounding quotes.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class CpuAnalysis : pb::IMessage<CpuAnalysis>
      , pb::IMessage
      , global::System.IEquatable<CpuAnalysis>
      , pb::IDeepCloneable<CpuAnalysis>
      , pb::IBufferMessage
      , Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.AnalysisDatatypeMetadata>
  {
    /// <summary>
    /// One parser is shared by all callers; its factory builds a fresh empty CpuAnalysis for each
    /// parse, and InternalMergeFrom then fills that instance.
    /// </summary>
    private static readonly pb::MessageParser<CpuAnalysis> _parser = new pb::MessageParser<CpuAnalysis>(() => new CpuAnalysis());
    /// <summary>
    /// Holds fields whose tags InternalMergeFrom does not recognize; it stays null until the first
    /// such field arrives, and the writing, sizing and hashing code skip it while it is null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<CpuAnalysis> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 picks this message out of the file-level descriptor's message list, so the index
      // must match this message's position in that schema or reflection would describe a different
      // message.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.CpuAnalysisReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CpuAnalysis() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CpuAnalysis(CpuAnalysis other) : this() {
      // Deep copy: each submessage is cloned so that edits to the copy never reach the source, and
      // a null submessage stays null rather than becoming an empty instance.
      totalPhysicalProcessor_ = other.totalPhysicalProcessor_ != null ? other.totalPhysicalProcessor_.Clone() : null;
      // The list is never null, so it is cloned unconditionally; a readonly field can be assigned
      // here only because this is a constructor.
      logicalProcessors_ = other.logicalProcessors_.Clone();
      throttleStatistics_ = other.throttleStatistics_ != null ? other.throttleStatistics_.Clone() : null;
      // Nullable floats are value types, so plain assignment copies them, and an unset (null)
      // state carries over as null.
      Throttle0InPct = other.Throttle0InPct;
      Throttle1To25InPct = other.Throttle1To25InPct;
      Throttle26To50InPct = other.Throttle26To50InPct;
      Throttle51To75InPct = other.Throttle51To75InPct;
      Throttle76To100InPct = other.Throttle76To100InPct;
      // Unknown fields are copied as well, so the copy writes the same extra bytes as the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CpuAnalysis Clone() {
      // Goes through the copy constructor, so Clone gets the same deep-copy rules.
      return new CpuAnalysis(this);
    }

    /// <summary>Field number for the "total_physical_processor" field.</summary>
    public const int TotalPhysicalProcessorFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent: InternalWriteTo writes nothing for it and GetHashCode skips
    /// it. The setter stores the reference it is given, so the caller and this message share that
    /// object.
    /// </summary>
    private global::Torritix.TechHub.AnalyticsDatatypes.TotalPhysicalProcessor totalPhysicalProcessor_;
    /// <summary>
    /// Total number of physical processors
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.AnalyticsDatatypes.TotalPhysicalProcessor TotalPhysicalProcessor {
      get { return totalPhysicalProcessor_; }
      set {
        totalPhysicalProcessor_ = value;
      }
    }

    /// <summary>Field number for the "logical_processors" field.</summary>
    public const int LogicalProcessorsFieldNumber = 2;
    /// <summary>
    /// Codec for field 2: tag 18 is (2 &lt;&lt; 3) | 2, which is field number 2 with the
    /// length-delimited wire type, and each element is parsed with LogicalProcessor.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Torritix.TechHub.AnalyticsDatatypes.LogicalProcessor> _repeated_logicalProcessors_codec
        = pb::FieldCodec.ForMessage(18, global::Torritix.TechHub.AnalyticsDatatypes.LogicalProcessor.Parser);
    /// <summary>
    /// The list is never null and cannot be replaced; callers add and remove entries through the
    /// property, and an empty list writes no bytes at all.
    /// </summary>
    private readonly pbc::RepeatedField<global::Torritix.TechHub.AnalyticsDatatypes.LogicalProcessor> logicalProcessors_ = new pbc::RepeatedField<global::Torritix.TechHub.AnalyticsDatatypes.LogicalProcessor>();
    /// <summary>
    /// List of logical processors
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Torritix.TechHub.AnalyticsDatatypes.LogicalProcessor> LogicalProcessors {
      get { return logicalProcessors_; }
    }

    /// <summary>Field number for the "throttle_statistics" field.</summary>
    public const int ThrottleStatisticsFieldNumber = 3;
    /// <summary>
    /// As with field 1, null means absent and the setter stores the given reference without copying
    /// it.
    /// </summary>
    private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics throttleStatistics_;
    /// <summary>
    /// Aggregate statistics for CPU throttling, computed across logical processor
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics ThrottleStatistics {
      get { return throttleStatistics_; }
      set {
        throttleStatistics_ = value;
      }
    }

    /// <summary>Field number for the "throttle_0_in_pct" field.</summary>
    public const int Throttle0InPctFieldNumber = 4;
    /// <summary>
    /// Wrapper codec: the float travels inside a wrapper message under tag 34, which is (4 &lt;&lt;
    /// 3) | 2. This encoding is what lets null (not sent) be told apart from an explicit 0.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_throttle0InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(34);
    /// <summary>
    /// Null means the value was not sent, while 0 means it was sent as zero percent.
    /// </summary>
    private float? throttle0InPct_;
    /// <summary>
    /// Percentage of logical processors with 0 percent throttling.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Throttle0InPct {
      get { return throttle0InPct_; }
      set {
        // The setter does no range check against the 0 to 100 span named in the summary; it stores
        // any float, including NaN.
        throttle0InPct_ = value;
      }
    }

    /// <summary>Field number for the "throttle_1_to_25_in_pct" field.</summary>
    public const int Throttle1To25InPctFieldNumber = 5;
    /// <summary>
    /// Tag 42 is (5 &lt;&lt; 3) | 2 and uses the same wrapper encoding as field 4.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_throttle1To25InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(42);
    private float? throttle1To25InPct_;
    /// <summary>
    /// Percentage of logical processors with throttling between 1 and 25.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Throttle1To25InPct {
      get { return throttle1To25InPct_; }
      set {
        throttle1To25InPct_ = value;
      }
    }

    /// <summary>Field number for the "throttle_26_to_50_in_pct" field.</summary>
    public const int Throttle26To50InPctFieldNumber = 6;
    /// <summary>
    /// Tag 50 is (6 &lt;&lt; 3) | 2 and uses the same wrapper encoding.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_throttle26To50InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(50);
    private float? throttle26To50InPct_;
    /// <summary>
    /// Percentage of logical processors with throttling between 26 and 50.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Throttle26To50InPct {
      get { return throttle26To50InPct_; }
      set {
        throttle26To50InPct_ = value;
      }
    }

    /// <summary>Field number for the "throttle_51_to_75_in_pct" field.</summary>
    public const int Throttle51To75InPctFieldNumber = 7;
    /// <summary>
    /// Tag 58 is (7 &lt;&lt; 3) | 2 and uses the same wrapper encoding.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_throttle51To75InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(58);
    private float? throttle51To75InPct_;
    /// <summary>
    /// Percentage of logical processors with throttling between 51 and 75.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Throttle51To75InPct {
      get { return throttle51To75InPct_; }
      set {
        throttle51To75InPct_ = value;
      }
    }

    /// <summary>Field number for the "throttle_76_to_100_in_pct" field.</summary>
    public const int Throttle76To100InPctFieldNumber = 8;
    /// <summary>
    /// Tag 66 is (8 &lt;&lt; 3) | 2, the last of the five percentage fields, and uses the same
    /// wrapper encoding.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_throttle76To100InPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(66);
    private float? throttle76To100InPct_;
    /// <summary>
    /// Percentage of logical processors with throttling between 76 and 100.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Throttle76To100InPct {
      get { return throttle76To100InPct_; }
      set {
        throttle76To100InPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any object that is not a CpuAnalysis, and the typed overload
      // then reports that case as unequal.
      return Equals(other as CpuAnalysis);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(CpuAnalysis other) {
      // Null fails first, and the same reference succeeds at once before any field is compared.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null submessages as equal and a null paired with a non-null as
      // unequal; only when both are set does it call the submessage's own Equals.
      if (!object.Equals(TotalPhysicalProcessor, other.TotalPhysicalProcessor)) return false;
      // List equality compares elements pairwise in order, so the same processors in a different
      // order are unequal.
      if(!logicalProcessors_.Equals(other.logicalProcessors_)) return false;
      if (!object.Equals(ThrottleStatistics, other.ThrottleStatistics)) return false;
      // Floats compare by bit pattern: two NaNs with identical bits are equal, 0.0 and -0.0 are
      // not, and null equals only null.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Throttle0InPct, other.Throttle0InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Throttle1To25InPct, other.Throttle1To25InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Throttle26To50InPct, other.Throttle26To50InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Throttle51To75InPct, other.Throttle51To75InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Throttle76To100InPct, other.Throttle76To100InPct)) return false;
      // Unknown fields take part in equality, so two messages with identical known fields but
      // different unrecognized bytes are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Each present field XORs its hash into a seed of 1, and absent fields add nothing, which
      // keeps equal messages hashing alike. Because XOR ignores order, the order of these lines
      // has no effect on the result.
      int hash = 1;
      if (totalPhysicalProcessor_ != null) hash ^= TotalPhysicalProcessor.GetHashCode();
      // The list is hashed even when it is empty, since it is never null.
      hash ^= logicalProcessors_.GetHashCode();
      if (throttleStatistics_ != null) hash ^= ThrottleStatistics.GetHashCode();
      if (throttle0InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Throttle0InPct);
      if (throttle1To25InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Throttle1To25InPct);
      if (throttle26To50InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Throttle26To50InPct);
      if (throttle51To75InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Throttle51To75InPct);
      if (throttle76To100InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Throttle76To100InPct);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for logs and debugging; it is not the binary wire form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to InternalWriteTo through the buffer-based write path.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each only when set. Tag 10 is (1 << 3) | 2, and
      // WriteMessage writes the body's length before the body itself.
      if (totalPhysicalProcessor_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(TotalPhysicalProcessor);
      }
      // The list writes one tag-18 record per element, and an empty list writes nothing.
      logicalProcessors_.WriteTo(ref output, _repeated_logicalProcessors_codec);
      if (throttleStatistics_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(ThrottleStatistics);
      }
      // The codec writes tag 34, then the wrapper's length, then the float inside it; a null value
      // is skipped, so absence survives a round trip.
      if (throttle0InPct_ != null) {
        _single_throttle0InPct_codec.WriteTagAndValue(ref output, Throttle0InPct);
      }
      if (throttle1To25InPct_ != null) {
        _single_throttle1To25InPct_codec.WriteTagAndValue(ref output, Throttle1To25InPct);
      }
      if (throttle26To50InPct_ != null) {
        _single_throttle26To50InPct_codec.WriteTagAndValue(ref output, Throttle26To50InPct);
      }
      if (throttle51To75InPct_ != null) {
        _single_throttle51To75InPct_codec.WriteTagAndValue(ref output, Throttle51To75InPct);
      }
      if (throttle76To100InPct_ != null) {
        _single_throttle76To100InPct_codec.WriteTagAndValue(ref output, Throttle76To100InPct);
      }
      // Unknown fields go last, so bytes this type did not recognize are passed on unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The total must equal exactly what InternalWriteTo emits, because an enclosing message uses
      // this count as the length prefix and any mismatch corrupts the output.
      int size = 0;
      if (totalPhysicalProcessor_ != null) {
        // The 1 is the tag byte: 10 and 26 are below 128, so each fits in one varint byte.
        // ComputeMessageSize adds the length prefix to the body size, so a 5-byte body costs 1 + 1
        // + 5 = 7 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TotalPhysicalProcessor);
      }
      // Each element counts its own one-byte tag, length prefix and body, and an empty list counts
      // 0.
      size += logicalProcessors_.CalculateSize(_repeated_logicalProcessors_codec);
      if (throttleStatistics_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ThrottleStatistics);
      }
      if (throttle0InPct_ != null) {
        // The codec counts the tag, the wrapper length and the wrapped float together, matching
        // what WriteTagAndValue writes.
        size += _single_throttle0InPct_codec.CalculateSizeWithTag(Throttle0InPct);
      }
      if (throttle1To25InPct_ != null) {
        size += _single_throttle1To25InPct_codec.CalculateSizeWithTag(Throttle1To25InPct);
      }
      if (throttle26To50InPct_ != null) {
        size += _single_throttle26To50InPct_codec.CalculateSizeWithTag(Throttle26To50InPct);
      }
      if (throttle51To75InPct_ != null) {
        size += _single_throttle51To75InPct_codec.CalculateSizeWithTag(Throttle51To75InPct);
      }
      if (throttle76To100InPct_ != null) {
        size += _single_throttle76To100InPct_codec.CalculateSizeWithTag(Throttle76To100InPct);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CpuAnalysis other) {
      // A null source merges nothing and raises no error.
      if (other == null) {
        return;
      }
      // A submessage merges field by field into the existing instance rather than replacing it,
      // and an empty one is created first when this side has none.
      if (other.totalPhysicalProcessor_ != null) {
        if (totalPhysicalProcessor_ == null) {
          TotalPhysicalProcessor = new global::Torritix.TechHub.AnalyticsDatatypes.TotalPhysicalProcessor();
        }
        TotalPhysicalProcessor.MergeFrom(other.TotalPhysicalProcessor);
      }
      // List entries are appended, not replaced, so merging a message with 2 processors into one
      // with 3 leaves 5.
      logicalProcessors_.Add(other.logicalProcessors_);
      if (other.throttleStatistics_ != null) {
        if (throttleStatistics_ == null) {
          ThrottleStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
        }
        ThrottleStatistics.MergeFrom(other.ThrottleStatistics);
      }
      // A set value in other replaces ours unless ours is set and other's is 0. For example, ours
      // 12.5 with other 0 stays 12.5, ours 12.5 with other 3 becomes 3, and ours null with other 0
      // becomes 0.
      if (other.throttle0InPct_ != null) {
        if (throttle0InPct_ == null || other.Throttle0InPct != 0F) {
          Throttle0InPct = other.Throttle0InPct;
        }
      }
      if (other.throttle1To25InPct_ != null) {
        if (throttle1To25InPct_ == null || other.Throttle1To25InPct != 0F) {
          Throttle1To25InPct = other.Throttle1To25InPct;
        }
      }
      if (other.throttle26To50InPct_ != null) {
        if (throttle26To50InPct_ == null || other.Throttle26To50InPct != 0F) {
          Throttle26To50InPct = other.Throttle26To50InPct;
        }
      }
      if (other.throttle51To75InPct_ != null) {
        if (throttle51To75InPct_ == null || other.Throttle51To75InPct != 0F) {
          Throttle51To75InPct = other.Throttle51To75InPct;
        }
      }
      if (other.throttle76To100InPct_ != null) {
        if (throttle76To100InPct_ == null || other.Throttle76To100InPct != 0F) {
          Throttle76To100InPct = other.Throttle76To100InPct;
        }
      }
      // Unknown fields from both messages are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Routes to InternalMergeFrom through ReadRawMessage, and merges into the current contents
      // rather than clearing them first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the current message's length limit, which
      // ends the loop; fields may arrive in any order and more than once.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any unrecognized tag is stored rather than dropped, including a known field number
            // sent with another wire type, which yields a different tag, such as 8 for field 1 as
            // a varint.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // A repeated field-1 record merges into the existing submessage instead of replacing it,
          // so split occurrences combine.
          case 10: {
            if (totalPhysicalProcessor_ == null) {
              TotalPhysicalProcessor = new global::Torritix.TechHub.AnalyticsDatatypes.TotalPhysicalProcessor();
            }
            input.ReadMessage(TotalPhysicalProcessor);
            break;
          }
          case 18: {
            // Each tag-18 record read appends one element, so the list grows with every
            // occurrence.
            logicalProcessors_.AddEntriesFrom(ref input, _repeated_logicalProcessors_codec);
            break;
          }
          case 26: {
            if (throttleStatistics_ == null) {
              ThrottleStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
            }
            input.ReadMessage(ThrottleStatistics);
            break;
          }
          case 34: {
            // Same rule as MergeFrom(CpuAnalysis): a decoded 0 does not overwrite a value that is
            // already set, but any nonzero value, or any value when none is set yet, is stored.
            float? value = _single_throttle0InPct_codec.Read(ref input);
            if (throttle0InPct_ == null || value != 0F) {
              Throttle0InPct = value;
            }
            break;
          }
          // Fields 5 to 8 follow the tag-34 pattern, each with its own tag, codec and storage.
          case 42: {
            float? value = _single_throttle1To25InPct_codec.Read(ref input);
            if (throttle1To25InPct_ == null || value != 0F) {
              Throttle1To25InPct = value;
            }
            break;
          }
          case 50: {
            float? value = _single_throttle26To50InPct_codec.Read(ref input);
            if (throttle26To50InPct_ == null || value != 0F) {
              Throttle26To50InPct = value;
            }
            break;
          }
          case 58: {
            float? value = _single_throttle51To75InPct_codec.Read(ref input);
            if (throttle51To75InPct_ == null || value != 0F) {
              Throttle51To75InPct = value;
            }
            break;
          }
          case 66: {
            float? value = _single_throttle76To100InPct_codec.Read(ref input);
            if (throttle76To100InPct_ == null || value != 0F) {
              Throttle76To100InPct = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Every instance returns the same static metadata object.
    /// </summary>
    public Torritix.TechHub.Metadata.AnalysisDatatypeMetadata Metadata => _metadata;
    private static Torritix.TechHub.Metadata.AnalysisDatatypeMetadata _metadata =
      new Torritix.TechHub.Metadata.AnalysisDatatypeMetadata(
        new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{4136acd9-b69f-4b6d-96e7-233932755b33}"),
        "CpuAnalysis",
        new System.Version("1.0.0.0"),
        Torritix.TechHub.Sdk.Metadata.CommodityType.Cpu,
        Torritix.TechHub.Sdk.Metadata.DatatypeState.Dormant,
        "CpuAnalysis.proto",
        new System.Collections.Generic.List<Torritix.TechHub.Metadata.Interfaces.DependencyRulesBase>()
        {
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.CpuDynamicData>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1),
          new Torritix.TechHub.Metadata.Interfaces.CollectionDependencyRule<Torritix.TechHub.Datatypes.CpuStaticInfo>(Torritix.TechHub.Metadata.Interfaces.RetrievalOptions.LastNSamples, 1)
        }
);
  }

  #endregion

}

#endregion Designer generated code
