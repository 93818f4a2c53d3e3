/*
 * Holds ten optional single-precision values, From0To10 through From90To100, and keeps any
 * unrecognised fields, as a Google.Protobuf message. Each value lives in a nullable field: null
 * means absent and nothing is written for it, while any non-null value, zero included, is written
 * through a wrapper codec. Writing runs WriteTo into InternalWriteTo. Reading runs
 * MergeFrom(CodedInputStream) into InternalMergeFrom. CalculateSize must list the same fields
 * under the same conditions as InternalWriteTo so the computed length matches the bytes written.
 * Equality, hashing, cloning and merging all treat null as unset, and they carry the unknown-field
 * set along with the ten values.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {

  /// <summary>
  /// The debugger shows the JSON diagnostic string returned by ToString instead of the type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class MemoryPercentageRange : pb::IMessage<MemoryPercentageRange>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory starts every parse from an empty instance, so the result holds
    /// only what the input supplies.
    /// </summary>
    private static readonly pb::MessageParser<MemoryPercentageRange> _parser = new pb::MessageParser<MemoryPercentageRange>(() => new MemoryPercentageRange());
    /// <summary>
    /// Stays null until parsing or merging meets a tag that no case of InternalMergeFrom
    /// recognises, and every null check on it below relies on that.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MemoryPercentageRange> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Returns the entry at index 1 of the descriptor's message list, so the position of this
      // type in that list must not change.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.MemoryAnalysisReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MemoryPercentageRange() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MemoryPercentageRange(MemoryPercentageRange other) : this() {
      // The nullable floats are value types, so these assignments leave the copy independent of
      // the source for the ten values.
      from0To10_ = other.from0To10_;
      from10To20_ = other.from10To20_;
      from20To30_ = other.from20To30_;
      from30To40_ = other.from30To40_;
      from40To50_ = other.from40To50_;
      from50To60_ = other.from50To60_;
      from60To70_ = other.from60To70_;
      from70To80_ = other.from70To80_;
      from80To90_ = other.from80To90_;
      from90To100_ = other.from90To100_;
      // The unknown-field set goes through its own Clone so that the copy does not share that set
      // with the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MemoryPercentageRange Clone() {
      // Clone goes through the copy constructor, so every field it copies, unknown fields
      // included, appears in the clone.
      return new MemoryPercentageRange(this);
    }

    /// <summary>Field number for the "from_0_to_10" field.</summary>
    public const int From0To10FieldNumber = 1;
    /// <summary>
    /// The number passed in is the wire tag, not the field number: it is (field number &lt;&lt; 3)
    /// | 2, the length-delimited wire type, so field 1 gives 8 | 2 = 10. InternalMergeFrom switches
    /// on these same tags.
    /// </summary>
    private readonly static pb::FieldCodec<float?> _single_from0To10_codec
        = pb::FieldCodec.ForStructWrapper<float>(10);
    /// <summary>
    /// Null means the field is absent, which differs from a present value of 0.
    /// </summary>
    private float? from0To10_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From0To10 {
      get { return from0To10_; }
      // The setter takes any value, null included, and checks no range, so a value outside 0 to
      // 100 is stored as given.
      set {
        from0To10_ = value;
      }
    }

    /// <summary>Field number for the "from_10_to_20" field.</summary>
    public const int From10To20FieldNumber = 2;
    private readonly static pb::FieldCodec<float?> _single_from10To20_codec
        = pb::FieldCodec.ForStructWrapper<float>(18);
    private float? from10To20_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From10To20 {
      get { return from10To20_; }
      set {
        from10To20_ = value;
      }
    }

    /// <summary>Field number for the "from_20_to_30" field.</summary>
    public const int From20To30FieldNumber = 3;
    private readonly static pb::FieldCodec<float?> _single_from20To30_codec
        = pb::FieldCodec.ForStructWrapper<float>(26);
    private float? from20To30_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From20To30 {
      get { return from20To30_; }
      set {
        from20To30_ = value;
      }
    }

    /// <summary>Field number for the "from_30_to_40" field.</summary>
    public const int From30To40FieldNumber = 4;
    private readonly static pb::FieldCodec<float?> _single_from30To40_codec
        = pb::FieldCodec.ForStructWrapper<float>(34);
    private float? from30To40_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From30To40 {
      get { return from30To40_; }
      set {
        from30To40_ = value;
      }
    }

    /// <summary>Field number for the "from_40_to_50" field.</summary>
    public const int From40To50FieldNumber = 5;
    private readonly static pb::FieldCodec<float?> _single_from40To50_codec
        = pb::FieldCodec.ForStructWrapper<float>(42);
    private float? from40To50_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From40To50 {
      get { return from40To50_; }
      set {
        from40To50_ = value;
      }
    }

    /// <summary>Field number for the "from_50_to_60" field.</summary>
    public const int From50To60FieldNumber = 6;
    private readonly static pb::FieldCodec<float?> _single_from50To60_codec
        = pb::FieldCodec.ForStructWrapper<float>(50);
    private float? from50To60_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From50To60 {
      get { return from50To60_; }
      set {
        from50To60_ = value;
      }
    }

    /// <summary>Field number for the "from_60_to_70" field.</summary>
    public const int From60To70FieldNumber = 7;
    private readonly static pb::FieldCodec<float?> _single_from60To70_codec
        = pb::FieldCodec.ForStructWrapper<float>(58);
    private float? from60To70_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From60To70 {
      get { return from60To70_; }
      set {
        from60To70_ = value;
      }
    }

    /// <summary>Field number for the "from_70_to_80" field.</summary>
    public const int From70To80FieldNumber = 8;
    private readonly static pb::FieldCodec<float?> _single_from70To80_codec
        = pb::FieldCodec.ForStructWrapper<float>(66);
    private float? from70To80_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From70To80 {
      get { return from70To80_; }
      set {
        from70To80_ = value;
      }
    }

    /// <summary>Field number for the "from_80_to_90" field.</summary>
    public const int From80To90FieldNumber = 9;
    private readonly static pb::FieldCodec<float?> _single_from80To90_codec
        = pb::FieldCodec.ForStructWrapper<float>(74);
    private float? from80To90_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From80To90 {
      get { return from80To90_; }
      set {
        from80To90_ = value;
      }
    }

    /// <summary>Field number for the "from_90_to_100" field.</summary>
    public const int From90To100FieldNumber = 10;
    /// <summary>
    /// Field 10 gives the tag (10 &lt;&lt; 3) | 2 = 82, which matches the last case in
    /// InternalMergeFrom.
    /// </summary>
    private readonly static pb::FieldCodec<float?> _single_from90To100_codec
        = pb::FieldCodec.ForStructWrapper<float>(82);
    private float? from90To100_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? From90To100 {
      get { return from90To100_; }
      set {
        from90To100_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A null argument or an object of another type becomes null through the as-cast, and the
      // typed overload then returns false.
      return Equals(other as MemoryPercentageRange);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MemoryPercentageRange other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same instance short-circuits to true before any field is compared.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Values are compared by bit pattern rather than by ==, so a NaN equals a NaN with the same
      // bits, and 0.0 and -0.0 count as different. Null equals only null.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From0To10, other.From0To10)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From10To20, other.From10To20)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From20To30, other.From20To30)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From30To40, other.From30To40)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From40To50, other.From40To50)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From50To60, other.From50To60)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From60To70, other.From60To70)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From70To80, other.From70To80)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From80To90, other.From80To90)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(From90To100, other.From90To100)) return false;
      // Two messages whose ten values all match are still unequal when their unknown-field sets
      // differ.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in the hash of each present field. Absent fields are
      // skipped, so two messages that Equals accepts as equal get the same hash.
      int hash = 1;
      if (from0To10_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From0To10);
      if (from10To20_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From10To20);
      if (from20To30_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From20To30);
      if (from30To40_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From30To40);
      if (from40To50_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From40To50);
      if (from50To60_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From50To60);
      if (from60To70_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From60To70);
      if (from70To80_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From70To80);
      if (from80To90_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From80To90);
      if (from90To100_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(From90To100);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Uses the library's diagnostic JSON form, which is meant for display and not for parsing
      // back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based path, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, and only when non-null, so a present 0 still
      // produces a tag and a wrapped value.
      if (from0To10_ != null) {
        _single_from0To10_codec.WriteTagAndValue(ref output, From0To10);
      }
      if (from10To20_ != null) {
        _single_from10To20_codec.WriteTagAndValue(ref output, From10To20);
      }
      if (from20To30_ != null) {
        _single_from20To30_codec.WriteTagAndValue(ref output, From20To30);
      }
      if (from30To40_ != null) {
        _single_from30To40_codec.WriteTagAndValue(ref output, From30To40);
      }
      if (from40To50_ != null) {
        _single_from40To50_codec.WriteTagAndValue(ref output, From40To50);
      }
      if (from50To60_ != null) {
        _single_from50To60_codec.WriteTagAndValue(ref output, From50To60);
      }
      if (from60To70_ != null) {
        _single_from60To70_codec.WriteTagAndValue(ref output, From60To70);
      }
      if (from70To80_ != null) {
        _single_from70To80_codec.WriteTagAndValue(ref output, From70To80);
      }
      if (from80To90_ != null) {
        _single_from80To90_codec.WriteTagAndValue(ref output, From80To90);
      }
      if (from90To100_ != null) {
        _single_from90To100_codec.WriteTagAndValue(ref output, From90To100);
      }
      // Unknown fields kept from an earlier parse are written after the known ones, so they
      // survive a read-then-write round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Every branch here mirrors one branch of InternalWriteTo. If a field is added to one method
      // but not the other, the length prefix computed from this size will not match the bytes
      // actually written.
      int size = 0;
      if (from0To10_ != null) {
        size += _single_from0To10_codec.CalculateSizeWithTag(From0To10);
      }
      if (from10To20_ != null) {
        size += _single_from10To20_codec.CalculateSizeWithTag(From10To20);
      }
      if (from20To30_ != null) {
        size += _single_from20To30_codec.CalculateSizeWithTag(From20To30);
      }
      if (from30To40_ != null) {
        size += _single_from30To40_codec.CalculateSizeWithTag(From30To40);
      }
      if (from40To50_ != null) {
        size += _single_from40To50_codec.CalculateSizeWithTag(From40To50);
      }
      if (from50To60_ != null) {
        size += _single_from50To60_codec.CalculateSizeWithTag(From50To60);
      }
      if (from60To70_ != null) {
        size += _single_from60To70_codec.CalculateSizeWithTag(From60To70);
      }
      if (from70To80_ != null) {
        size += _single_from70To80_codec.CalculateSizeWithTag(From70To80);
      }
      if (from80To90_ != null) {
        size += _single_from80To90_codec.CalculateSizeWithTag(From80To90);
      }
      if (from90To100_ != null) {
        size += _single_from90To100_codec.CalculateSizeWithTag(From90To100);
      }
      // The unknown fields' size counts only when the set exists, matching the null check used
      // when writing.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MemoryPercentageRange other) {
      // Merging from null does nothing and leaves this instance unchanged.
      if (other == null) {
        return;
      }
      if (other.from0To10_ != null) {
        // A present value from other is taken when this field is unset or the incoming value is
        // not 0. For example, this = 5 and other = 0 keeps 5, while this = null and other = 0 sets
        // 0. A NaN is not equal to 0F, so it always overwrites.
        if (from0To10_ == null || other.From0To10 != 0F) {
          From0To10 = other.From0To10;
        }
      }
      if (other.from10To20_ != null) {
        if (from10To20_ == null || other.From10To20 != 0F) {
          From10To20 = other.From10To20;
        }
      }
      if (other.from20To30_ != null) {
        if (from20To30_ == null || other.From20To30 != 0F) {
          From20To30 = other.From20To30;
        }
      }
      if (other.from30To40_ != null) {
        if (from30To40_ == null || other.From30To40 != 0F) {
          From30To40 = other.From30To40;
        }
      }
      if (other.from40To50_ != null) {
        if (from40To50_ == null || other.From40To50 != 0F) {
          From40To50 = other.From40To50;
        }
      }
      if (other.from50To60_ != null) {
        if (from50To60_ == null || other.From50To60 != 0F) {
          From50To60 = other.From50To60;
        }
      }
      if (other.from60To70_ != null) {
        if (from60To70_ == null || other.From60To70 != 0F) {
          From60To70 = other.From60To70;
        }
      }
      if (other.from70To80_ != null) {
        if (from70To80_ == null || other.From70To80 != 0F) {
          From70To80 = other.From70To80;
        }
      }
      if (other.from80To90_ != null) {
        if (from80To90_ == null || other.From80To90 != 0F) {
          From80To90 = other.From80To90;
        }
      }
      if (other.from90To100_ != null) {
        if (from90To100_ == null || other.From90To100 != 0F) {
          From90To100 = other.From90To100;
        }
      }
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the buffer-based path, which ends in InternalMergeFrom, so reading into a
      // non-empty instance merges instead of resetting it.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. A field that appears more
      // than once is processed once per occurrence.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not listed, including a known field number sent with another wire type, is
            // stored in the unknown-field set instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            float? value = _single_from0To10_codec.Read(ref input);
            // Applies the same rule as MergeFrom(MemoryPercentageRange): a 0 read from input does
            // not replace a value already set, but it does fill an unset field, and any non-zero
            // value overwrites. For example, reading tag 10 twice, with 7 and then 0, leaves 7.
            if (from0To10_ == null || value != 0F) {
              From0To10 = value;
            }
            break;
          }
          case 18: {
            float? value = _single_from10To20_codec.Read(ref input);
            if (from10To20_ == null || value != 0F) {
              From10To20 = value;
            }
            break;
          }
          case 26: {
            float? value = _single_from20To30_codec.Read(ref input);
            if (from20To30_ == null || value != 0F) {
              From20To30 = value;
            }
            break;
          }
          case 34: {
            float? value = _single_from30To40_codec.Read(ref input);
            if (from30To40_ == null || value != 0F) {
              From30To40 = value;
            }
            break;
          }
          case 42: {
            float? value = _single_from40To50_codec.Read(ref input);
            if (from40To50_ == null || value != 0F) {
              From40To50 = value;
            }
            break;
          }
          case 50: {
            float? value = _single_from50To60_codec.Read(ref input);
            if (from50To60_ == null || value != 0F) {
              From50To60 = value;
            }
            break;
          }
          case 58: {
            float? value = _single_from60To70_codec.Read(ref input);
            if (from60To70_ == null || value != 0F) {
              From60To70 = value;
            }
            break;
          }
          case 66: {
            float? value = _single_from70To80_codec.Read(ref input);
            if (from70To80_ == null || value != 0F) {
              From70To80 = value;
            }
            break;
          }
          case 74: {
            float? value = _single_from80To90_codec.Read(ref input);
            if (from80To90_ == null || value != 0F) {
              From80To90 = value;
            }
            break;
          }
          // Tag 82 is field 10 with wire type 2. Adding a field means adding its case here as well
          // as its branches in InternalWriteTo, CalculateSize, MergeFrom, Equals and GetHashCode.
          case 82: {
            float? value = _single_from90To100_codec.Read(ref input);
            if (from90To100_ == null || value != 0F) {
              From90To100 = value;
            }
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
