/*
 * Defines a protocol buffer message for process queue length data. It holds an optional
 * NumericalStatistics sub-message and nine optional float values, each sent as a wrapped value and
 * named for the queue-length buckets 0 through 5, 6 to 10, 11 to 20 and above 20. Instances are
 * built with the constructors or Parser and filled through properties. WriteTo turns them into
 * bytes through the library's buffer writer, which calls InternalWriteTo, and CalculateSize must
 * agree with that output byte for byte. Reading runs the other way, from
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on wire tags, and a null
 * field means absent everywhere: writing, sizing, hashing, equality and merging all skip it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ProcessQueueLength : pb::IMessage<ProcessQueueLength>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory lambda gives each parse a fresh empty instance, so parsed
    /// messages never share field state with each other.
    /// </summary>
    private static readonly pb::MessageParser<ProcessQueueLength> _parser = new pb::MessageParser<ProcessQueueLength>(() => new ProcessQueueLength());
    /// <summary>
    /// Keeps fields whose tags this type does not recognise, so they survive a read-then-write
    /// round trip; stays null until the first such field is met or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProcessQueueLength> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index is positional: this type is tied to the first message type listed in
      // OsSystemPerfAnalysisReflection's file descriptor.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.OsSystemPerfAnalysisReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessQueueLength() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessQueueLength(ProcessQueueLength other) : this() {
      // The sub-message is cloned rather than shared, so editing the copy's Statistics leaves the
      // source untouched; the float fields below are value types and copy directly, nulls
      // included.
      statistics_ = other.statistics_ != null ? other.statistics_.Clone() : null;
      length0InPct_ = other.length0InPct_;
      length1InPct_ = other.length1InPct_;
      length2InPct_ = other.length2InPct_;
      length3InPct_ = other.length3InPct_;
      length4InPct_ = other.length4InPct_;
      length5InPct_ = other.length5InPct_;
      length6To10InPct_ = other.length6To10InPct_;
      length11To20InPct_ = other.length11To20InPct_;
      lengthGT20InPct_ = other.lengthGT20InPct_;
      // Unknown fields are cloned too, so later merges into either copy do not show up in the
      // other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessQueueLength Clone() {
      // Delegates to the copy constructor, so the result owns its own Statistics and unknown-field
      // set.
      return new ProcessQueueLength(this);
    }

    /// <summary>Field number for the "statistics" field.</summary>
    public const int StatisticsFieldNumber = 1;
    /// <summary>
    /// Field 1; null means not set, and then nothing is written, hashed or compared for it beyond
    /// the null check.
    /// </summary>
    private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics statistics_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics Statistics {
      get { return statistics_; }
      set {
        // Stores the reference as given, so the caller's object becomes shared with this message;
        // assigning null clears the field.
        statistics_ = value;
      }
    }

    /// <summary>Field number for the "length_0_in_pct" field.</summary>
    public const int Length0InPctFieldNumber = 2;
    /// <summary>
    /// Codec for field 2 as a wrapped float; 18 is the wire tag, the field number shifted left
    /// three bits with wire type 2 (length-delimited), i.e. 2*8+2. The other codecs follow the same
    /// rule, so field 3 gives 26 and field 10 gives 82.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_length0InPct_codec = pb::FieldCodec.ForStructWrapper<float>(18);
    /// <summary>
    /// Null means absent; a non-null 0 is still a present value and is written to the wire.
    /// </summary>
    private float? length0InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Length0InPct {
      get { return length0InPct_; }
      set {
        // Assigning null removes the field from output, hashing and equality; any float, NaN
        // included, is stored as given with no range check.
        length0InPct_ = value;
      }
    }

    /// <summary>Field number for the "length_1_in_pct" field.</summary>
    public const int Length1InPctFieldNumber = 3;
    private static readonly pb::FieldCodec<float?> _single_length1InPct_codec = pb::FieldCodec.ForStructWrapper<float>(26);
    private float? length1InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Length1InPct {
      get { return length1InPct_; }
      set {
        length1InPct_ = value;
      }
    }

    /// <summary>Field number for the "length_2_in_pct" field.</summary>
    public const int Length2InPctFieldNumber = 4;
    private static readonly pb::FieldCodec<float?> _single_length2InPct_codec = pb::FieldCodec.ForStructWrapper<float>(34);
    private float? length2InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Length2InPct {
      get { return length2InPct_; }
      set {
        length2InPct_ = value;
      }
    }

    /// <summary>Field number for the "length_3_in_pct" field.</summary>
    public const int Length3InPctFieldNumber = 5;
    private static readonly pb::FieldCodec<float?> _single_length3InPct_codec = pb::FieldCodec.ForStructWrapper<float>(42);
    private float? length3InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Length3InPct {
      get { return length3InPct_; }
      set {
        length3InPct_ = value;
      }
    }

    /// <summary>Field number for the "length_4_in_pct" field.</summary>
    public const int Length4InPctFieldNumber = 6;
    private static readonly pb::FieldCodec<float?> _single_length4InPct_codec = pb::FieldCodec.ForStructWrapper<float>(50);
    private float? length4InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Length4InPct {
      get { return length4InPct_; }
      set {
        length4InPct_ = value;
      }
    }

    /// <summary>Field number for the "length_5_in_pct" field.</summary>
    public const int Length5InPctFieldNumber = 7;
    private static readonly pb::FieldCodec<float?> _single_length5InPct_codec = pb::FieldCodec.ForStructWrapper<float>(58);
    private float? length5InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Length5InPct {
      get { return length5InPct_; }
      set {
        length5InPct_ = value;
      }
    }

    /// <summary>Field number for the "length_6_to_10_in_pct" field.</summary>
    public const int Length6To10InPctFieldNumber = 8;
    private static readonly pb::FieldCodec<float?> _single_length6To10InPct_codec = pb::FieldCodec.ForStructWrapper<float>(66);
    private float? length6To10InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Length6To10InPct {
      get { return length6To10InPct_; }
      set {
        length6To10InPct_ = value;
      }
    }

    /// <summary>Field number for the "length_11_to_20_in_pct" field.</summary>
    public const int Length11To20InPctFieldNumber = 9;
    private static readonly pb::FieldCodec<float?> _single_length11To20InPct_codec = pb::FieldCodec.ForStructWrapper<float>(74);
    private float? length11To20InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Length11To20InPct {
      get { return length11To20InPct_; }
      set {
        length11To20InPct_ = value;
      }
    }

    /// <summary>Field number for the "length_GT20_in_pct" field.</summary>
    public const int LengthGT20InPctFieldNumber = 10;
    /// <summary>
    /// Last bucket, field 10, tag 82 = 10*8+2; each codec's tag must stay in step with the matching
    /// case label in InternalMergeFrom, or values written by this class would be read back into
    /// unknown fields.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_lengthGT20InPct_codec = pb::FieldCodec.ForStructWrapper<float>(82);
    private float? lengthGT20InPct_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? LengthGT20InPct {
      get { return lengthGT20InPct_; }
      set {
        lengthGT20InPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns an argument of any other type into null, which the typed overload
      // answers with false.
      return Equals(other as ProcessQueueLength);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProcessQueueLength other) {
      // Null is never equal; the same instance is equal without comparing any field.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null sub-messages as equal and otherwise defers to
      // NumericalStatistics.Equals.
      if (!object.Equals(Statistics, other.Statistics)) return false;
      // Floats are compared by bit pattern, not with ==: two NaN values with the same bits count
      // as equal, while 0 and -0 differ; null equals only null.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Length0InPct, other.Length0InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Length1InPct, other.Length1InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Length2InPct, other.Length2InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Length3InPct, other.Length3InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Length4InPct, other.Length4InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Length5InPct, other.Length5InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Length6To10InPct, other.Length6To10InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Length11To20InPct, other.Length11To20InPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(LengthGT20InPct, other.LengthGT20InPct)) return false;
      // Unknown fields take part too, so two messages with the same known values but different
      // unrecognised data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs the hash of each set field onto a seed of 1, so an empty message hashes to 1; floats
      // use the same bitwise comparer as Equals, keeping equal messages on equal hashes.
      int hash = 1;
      if (statistics_ != null) hash ^= Statistics.GetHashCode();
      if (length0InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Length0InPct);
      if (length1InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Length1InPct);
      if (length2InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Length2InPct);
      if (length3InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Length3InPct);
      if (length4InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Length4InPct);
      if (length5InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Length5InPct);
      if (length6To10InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Length6To10InPct);
      if (length11To20InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Length11To20InPct);
      if (lengthGT20InPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(LengthGT20InPct);
      // Unknown fields feed the hash just as they feed Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text; the class's DebuggerDisplay attribute shows this string
      // in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the library's buffer path, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field number; tag 10 is field 1 as length-delimited,
      // followed by the sub-message's length prefix and bytes.
      if (statistics_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Statistics);
      }
      // Each codec writes its own tag plus a length-prefixed wrapper holding the float; null
      // fields are skipped entirely, so absent and zero stay distinct on the wire.
      if (length0InPct_ != null) {
        _single_length0InPct_codec.WriteTagAndValue(ref output, Length0InPct);
      }
      if (length1InPct_ != null) {
        _single_length1InPct_codec.WriteTagAndValue(ref output, Length1InPct);
      }
      if (length2InPct_ != null) {
        _single_length2InPct_codec.WriteTagAndValue(ref output, Length2InPct);
      }
      if (length3InPct_ != null) {
        _single_length3InPct_codec.WriteTagAndValue(ref output, Length3InPct);
      }
      if (length4InPct_ != null) {
        _single_length4InPct_codec.WriteTagAndValue(ref output, Length4InPct);
      }
      if (length5InPct_ != null) {
        _single_length5InPct_codec.WriteTagAndValue(ref output, Length5InPct);
      }
      if (length6To10InPct_ != null) {
        _single_length6To10InPct_codec.WriteTagAndValue(ref output, Length6To10InPct);
      }
      if (length11To20InPct_ != null) {
        _single_length11To20InPct_codec.WriteTagAndValue(ref output, Length11To20InPct);
      }
      if (lengthGT20InPct_ != null) {
        _single_lengthGT20InPct_codec.WriteTagAndValue(ref output, LengthGT20InPct);
      }
      // Unrecognised fields captured while reading go out last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (statistics_ != null) {
        // One byte for tag 10, plus what ComputeMessageSize returns for the sub-message, which
        // includes its length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Statistics);
      }
      if (length0InPct_ != null) {
        // Must match what WriteTagAndValue emits for the same value; every field written in
        // InternalWriteTo needs a matching term here, or a length prefix computed from this size
        // would disagree with the bytes actually written.
        size += _single_length0InPct_codec.CalculateSizeWithTag(Length0InPct);
      }
      if (length1InPct_ != null) {
        size += _single_length1InPct_codec.CalculateSizeWithTag(Length1InPct);
      }
      if (length2InPct_ != null) {
        size += _single_length2InPct_codec.CalculateSizeWithTag(Length2InPct);
      }
      if (length3InPct_ != null) {
        size += _single_length3InPct_codec.CalculateSizeWithTag(Length3InPct);
      }
      if (length4InPct_ != null) {
        size += _single_length4InPct_codec.CalculateSizeWithTag(Length4InPct);
      }
      if (length5InPct_ != null) {
        size += _single_length5InPct_codec.CalculateSizeWithTag(Length5InPct);
      }
      if (length6To10InPct_ != null) {
        size += _single_length6To10InPct_codec.CalculateSizeWithTag(Length6To10InPct);
      }
      if (length11To20InPct_ != null) {
        size += _single_length11To20InPct_codec.CalculateSizeWithTag(Length11To20InPct);
      }
      if (lengthGT20InPct_ != null) {
        size += _single_lengthGT20InPct_codec.CalculateSizeWithTag(LengthGT20InPct);
      }
      // Adds the bytes the unknown fields will take when written after the known ones.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProcessQueueLength other) {
      // A null source is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // The sub-message is merged field by field into the existing one, creating it only when this
      // side has none, rather than being replaced.
      if (other.statistics_ != null) {
        if (statistics_ == null) {
          Statistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
        }
        Statistics.MergeFrom(other.Statistics);
      }
      if (other.length0InPct_ != null) {
        // A set value from other replaces ours unless ours is already set and other's is zero. For
        // example, ours 12.5 and other 0 leaves 12.5, ours null and other 0 gives 0, and ours 12.5
        // and other 3 gives 3. Because -0F != 0F is false, a negative zero does not overwrite
        // either, while NaN does; the same rule holds for all nine floats.
        if (length0InPct_ == null || other.Length0InPct != 0F) {
          Length0InPct = other.Length0InPct;
        }
      }
      if (other.length1InPct_ != null) {
        if (length1InPct_ == null || other.Length1InPct != 0F) {
          Length1InPct = other.Length1InPct;
        }
      }
      if (other.length2InPct_ != null) {
        if (length2InPct_ == null || other.Length2InPct != 0F) {
          Length2InPct = other.Length2InPct;
        }
      }
      if (other.length3InPct_ != null) {
        if (length3InPct_ == null || other.Length3InPct != 0F) {
          Length3InPct = other.Length3InPct;
        }
      }
      if (other.length4InPct_ != null) {
        if (length4InPct_ == null || other.Length4InPct != 0F) {
          Length4InPct = other.Length4InPct;
        }
      }
      if (other.length5InPct_ != null) {
        if (length5InPct_ == null || other.Length5InPct != 0F) {
          Length5InPct = other.Length5InPct;
        }
      }
      if (other.length6To10InPct_ != null) {
        if (length6To10InPct_ == null || other.Length6To10InPct != 0F) {
          Length6To10InPct = other.Length6To10InPct;
        }
      }
      if (other.length11To20InPct_ != null) {
        if (length11To20InPct_ == null || other.Length11To20InPct != 0F) {
          Length11To20InPct = other.Length11To20InPct;
        }
      }
      if (other.lengthGT20InPct_ != null) {
        if (lengthGT20InPct_ == null || other.LengthGT20InPct != 0F) {
          LengthGT20InPct = other.LengthGT20InPct;
        }
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parses through the library's buffer path into InternalMergeFrom; fields already set on
      // this instance are kept or merged, not cleared first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; each tag starts one field
      // occurrence, and a field may appear more than once.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Any tag without a case below is stored in _unknownFields instead of failing, including
          // a known field number sent with a different wire type, such as field 2 as tag 21.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Repeated occurrences of field 1 merge into the same NumericalStatistics instance
            // instead of replacing it.
            if (statistics_ == null) {
              Statistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
            }
            input.ReadMessage(Statistics);
            break;
          }
          case 18: {
            // The codec reads the length-prefixed wrapper for tag 18 and yields its float as a
            // nullable value.
            float? value = _single_length0InPct_codec.Read(ref input);
            // Same zero rule as MergeFrom(ProcessQueueLength). If a stream carries field 2 twice,
            // first 7.5 then 0, the result is 7.5, but 0 alone on an unset field gives 0.
            if (length0InPct_ == null || value != 0F) {
              Length0InPct = value;
            }
            break;
          }
          case 26: {
            float? value = _single_length1InPct_codec.Read(ref input);
            if (length1InPct_ == null || value != 0F) {
              Length1InPct = value;
            }
            break;
          }
          case 34: {
            float? value = _single_length2InPct_codec.Read(ref input);
            if (length2InPct_ == null || value != 0F) {
              Length2InPct = value;
            }
            break;
          }
          case 42: {
            float? value = _single_length3InPct_codec.Read(ref input);
            if (length3InPct_ == null || value != 0F) {
              Length3InPct = value;
            }
            break;
          }
          case 50: {
            float? value = _single_length4InPct_codec.Read(ref input);
            if (length4InPct_ == null || value != 0F) {
              Length4InPct = value;
            }
            break;
          }
          case 58: {
            float? value = _single_length5InPct_codec.Read(ref input);
            if (length5InPct_ == null || value != 0F) {
              Length5InPct = value;
            }
            break;
          }
          case 66: {
            float? value = _single_length6To10InPct_codec.Read(ref input);
            if (length6To10InPct_ == null || value != 0F) {
              Length6To10InPct = value;
            }
            break;
          }
          case 74: {
            float? value = _single_length11To20InPct_codec.Read(ref input);
            if (length11To20InPct_ == null || value != 0F) {
              Length11To20InPct = value;
            }
            break;
          }
          case 82: {
            float? value = _single_lengthGT20InPct_codec.Read(ref input);
            // Last known tag, 82 for field 10; a later occurrence of the same tag wins unless it
            // decodes to zero over a value already set.
            if (lengthGT20InPct_ == null || value != 0F) {
              LengthGT20InPct = value;
            }
            break;
          }
        }
      }
    }

  }

}
#endregion Designer generated code
