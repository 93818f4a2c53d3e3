/*
 * Defines a serializable message of thirteen optional float values, each stored as a nullable
 * float and carried on the wire inside the float wrapper message, so an unset value (null) stays
 * distinct from an explicit 0. Values come in through the setters, the copy constructor,
 * MergeFrom(MemoryInPct) or parsing, which ends in InternalMergeFrom. They go out through WriteTo,
 * which ends in InternalWriteTo, and CalculateSize must count the same bytes that method writes.
 * Tags the code does not recognise are kept in _unknownFields and carried through copying,
 * merging, equality, hashing and writing. Both merge paths share one rule: an incoming 0 never
 * replaces a value that is already set.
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
  /// The debugger shows an instance through ToString, which gives the JSON diagnostic form rather
  /// than the type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class MemoryInPct : pb::IMessage<MemoryInPct>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Holds every field read under a tag that InternalMergeFrom does not list, so those bytes
    /// survive a parse-then-write round trip. It stays null until such a field is read or merged
    /// in, and every method that touches it checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "memory0To256MbInPct" field.</summary>
    public const int Memory0To256MbInPctFieldNumber = 1;
    /// <summary>
    /// A null value means the field is absent, and it is then neither written nor hashed. Any
    /// float, including 0, a negative number or NaN, means present, and the code never checks the
    /// range.
    /// </summary>
    private float? memory0To256MbInPct_;
    /// <summary>Field number for the "memory256To512MbInPct" field.</summary>
    public const int Memory256To512MbInPctFieldNumber = 2;
    private float? memory256To512MbInPct_;
    /// <summary>Field number for the "memory512To768MbInPct" field.</summary>
    public const int Memory512To768MbInPctFieldNumber = 3;
    private float? memory512To768MbInPct_;
    /// <summary>Field number for the "memory768To1024MbInPct" field.</summary>
    public const int Memory768To1024MbInPctFieldNumber = 4;
    private float? memory768To1024MbInPct_;
    /// <summary>Field number for the "memory1024To1280MbInPct" field.</summary>
    public const int Memory1024To1280MbInPctFieldNumber = 5;
    private float? memory1024To1280MbInPct_;
    /// <summary>Field number for the "memory1280To1536MbInPct" field.</summary>
    public const int Memory1280To1536MbInPctFieldNumber = 6;
    private float? memory1280To1536MbInPct_;
    /// <summary>Field number for the "memory1536To1792MbInPct" field.</summary>
    public const int Memory1536To1792MbInPctFieldNumber = 7;
    private float? memory1536To1792MbInPct_;
    /// <summary>Field number for the "memory1792To2048MbInPct" field.</summary>
    public const int Memory1792To2048MbInPctFieldNumber = 8;
    private float? memory1792To2048MbInPct_;
    /// <summary>Field number for the "memory2048To2304MbInPct" field.</summary>
    public const int Memory2048To2304MbInPctFieldNumber = 9;
    private float? memory2048To2304MbInPct_;
    /// <summary>Field number for the "memory2304To2560MbInPct" field.</summary>
    public const int Memory2304To2560MbInPctFieldNumber = 10;
    private float? memory2304To2560MbInPct_;
    /// <summary>Field number for the "memory2560To2816MbInPct" field.</summary>
    public const int Memory2560To2816MbInPctFieldNumber = 11;
    private float? memory2560To2816MbInPct_;
    /// <summary>Field number for the "memory2816To3072MbInPct" field.</summary>
    public const int Memory2816To3072MbInPctFieldNumber = 12;
    private float? memory2816To3072MbInPct_;
    /// <summary>Field number for the "memoryGT3072MbInPct" field.</summary>
    public const int MemoryGT3072MbInPctFieldNumber = 13;
    /// <summary>
    /// Last of the thirteen backing fields. Field numbers run 1 to 13 without gaps, and each tag
    /// used in the codecs and the parse switch is derived from its field number.
    /// </summary>
    private float? memoryGT3072MbInPct_;

    /// <summary>
    /// Each codec's tag is the field number shifted left by three, combined with wire type 2
    /// (length-delimited), because a wrapper is written as an embedded message. For field 1 that is
    /// 1 &lt;&lt; 3 | 2 = 10, and for field 13 it is 13 &lt;&lt; 3 | 2 = 106. Every tag here is
    /// below 128, so each fits in one varint byte.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_memory0To256MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(10);
    private static readonly pb::FieldCodec<float?> _single_memory256To512MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(18);
    private static readonly pb::FieldCodec<float?> _single_memory512To768MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(26);
    private static readonly pb::FieldCodec<float?> _single_memory768To1024MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(34);
    private static readonly pb::FieldCodec<float?> _single_memory1024To1280MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(42);
    private static readonly pb::FieldCodec<float?> _single_memory1280To1536MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(50);
    private static readonly pb::FieldCodec<float?> _single_memory1536To1792MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(58);
    private static readonly pb::FieldCodec<float?> _single_memory1792To2048MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(66);
    private static readonly pb::FieldCodec<float?> _single_memory2048To2304MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(74);
    private static readonly pb::FieldCodec<float?> _single_memory2304To2560MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(82);
    private static readonly pb::FieldCodec<float?> _single_memory2560To2816MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(90);
    private static readonly pb::FieldCodec<float?> _single_memory2816To3072MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(98);
    /// <summary>
    /// If a field number changes, this tag and the matching case in InternalMergeFrom must change
    /// with it. A mismatch sends the value into _unknownFields when read.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_memoryGT3072MbInPct_codec
        = pb::FieldCodec.ForStructWrapper<float>(106);

    /// <summary>
    /// The parser creates each instance with the parameterless constructor and then fills it from
    /// the input, so a parsed message starts with every field null.
    /// </summary>
    private static readonly pb::MessageParser<MemoryInPct> _parser = new pb::MessageParser<MemoryInPct>(() => new MemoryInPct());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MemoryInPct> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes entry 0 of the message list in MemoryAnalysisReflection's file descriptor. If
      // messages are reordered in that descriptor, this index must follow.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.MemoryAnalysisReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member that forwards to the static Descriptor, so generic code holding
      // only an IMessage gets the same descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every field null and _unknownFields null, which is an empty message with no bytes to
    /// write.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MemoryInPct() {
    }

    /// <summary>
    /// Deep copy: the thirteen nullable floats are value types, so assigning them copies the
    /// values, and later changes to either message do not affect the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MemoryInPct(MemoryInPct other) : this() {
      memory0To256MbInPct_ = other.memory0To256MbInPct_;
      memory256To512MbInPct_ = other.memory256To512MbInPct_;
      memory512To768MbInPct_ = other.memory512To768MbInPct_;
      memory768To1024MbInPct_ = other.memory768To1024MbInPct_;
      memory1024To1280MbInPct_ = other.memory1024To1280MbInPct_;
      memory1280To1536MbInPct_ = other.memory1280To1536MbInPct_;
      memory1536To1792MbInPct_ = other.memory1536To1792MbInPct_;
      memory1792To2048MbInPct_ = other.memory1792To2048MbInPct_;
      memory2048To2304MbInPct_ = other.memory2048To2304MbInPct_;
      memory2304To2560MbInPct_ = other.memory2304To2560MbInPct_;
      memory2560To2816MbInPct_ = other.memory2560To2816MbInPct_;
      memory2816To3072MbInPct_ = other.memory2816To3072MbInPct_;
      memoryGT3072MbInPct_ = other.memoryGT3072MbInPct_;
      // The unknown fields are cloned rather than shared, so merging into the copy's unknown set
      // leaves the source's set unchanged.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MemoryInPct Clone() {
      // Clone goes through the copy constructor, so any field added later must be copied there for
      // Clone to carry it.
      return new MemoryInPct(this);
    }


    /// <summary>
    /// The setter stores the value as given, with no validation. Assigning null clears the field,
    /// and it is then left out of writing, size and hash.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory0To256MbInPct {
      get { return memory0To256MbInPct_; }
      set {
        memory0To256MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory256To512MbInPct {
      get { return memory256To512MbInPct_; }
      set {
        memory256To512MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory512To768MbInPct {
      get { return memory512To768MbInPct_; }
      set {
        memory512To768MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory768To1024MbInPct {
      get { return memory768To1024MbInPct_; }
      set {
        memory768To1024MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory1024To1280MbInPct {
      get { return memory1024To1280MbInPct_; }
      set {
        memory1024To1280MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory1280To1536MbInPct {
      get { return memory1280To1536MbInPct_; }
      set {
        memory1280To1536MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory1536To1792MbInPct {
      get { return memory1536To1792MbInPct_; }
      set {
        memory1536To1792MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory1792To2048MbInPct {
      get { return memory1792To2048MbInPct_; }
      set {
        memory1792To2048MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory2048To2304MbInPct {
      get { return memory2048To2304MbInPct_; }
      set {
        memory2048To2304MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory2304To2560MbInPct {
      get { return memory2304To2560MbInPct_; }
      set {
        memory2304To2560MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory2560To2816MbInPct {
      get { return memory2560To2816MbInPct_; }
      set {
        memory2560To2816MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? Memory2816To3072MbInPct {
      get { return memory2816To3072MbInPct_; }
      set {
        memory2816To3072MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? MemoryGT3072MbInPct {
      // Like the other twelve properties, this reads and writes only its own backing field.
      // Nothing ties the thirteen values together, so the code does not require them to sum to any
      // total.
      get { return memoryGT3072MbInPct_; }
      set {
        memoryGT3072MbInPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast turns a non-MemoryInPct argument into null, which the typed overload answers
      // with false.
      return Equals(other as MemoryInPct);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MemoryInPct other) {
      // A null argument is never equal, even to an empty message.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same reference is equal at once, without checking any field.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared by their float bit patterns. NaN therefore matches an identical NaN, 0
      // does not match -0, two nulls match, and null never matches 0. The method stops at the
      // first field that differs.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory0To256MbInPct, other.Memory0To256MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory256To512MbInPct, other.Memory256To512MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory512To768MbInPct, other.Memory512To768MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory768To1024MbInPct, other.Memory768To1024MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory1024To1280MbInPct, other.Memory1024To1280MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory1280To1536MbInPct, other.Memory1280To1536MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory1536To1792MbInPct, other.Memory1536To1792MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory1792To2048MbInPct, other.Memory1792To2048MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory2048To2304MbInPct, other.Memory2048To2304MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory2304To2560MbInPct, other.Memory2304To2560MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory2560To2816MbInPct, other.Memory2560To2816MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(Memory2816To3072MbInPct, other.Memory2816To3072MbInPct)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(MemoryGT3072MbInPct, other.MemoryGT3072MbInPct)) return false;
      // After all thirteen fields match, the unknown fields must also be equal, so two messages
      // that differ only in unrecognised tags are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1, and each present field's bit-pattern hash is folded in with XOR.
      // Skipping null fields keeps the hash in step with Equals, which also treats null as its own
      // state.
      int hash = 1;
      if (memory0To256MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory0To256MbInPct);
      if (memory256To512MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory256To512MbInPct);
      if (memory512To768MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory512To768MbInPct);
      if (memory768To1024MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory768To1024MbInPct);
      if (memory1024To1280MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory1024To1280MbInPct);
      if (memory1280To1536MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory1280To1536MbInPct);
      if (memory1536To1792MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory1536To1792MbInPct);
      if (memory1792To2048MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory1792To2048MbInPct);
      if (memory2048To2304MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory2048To2304MbInPct);
      if (memory2304To2560MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory2304To2560MbInPct);
      if (memory2560To2816MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory2560To2816MbInPct);
      if (memory2816To3072MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(Memory2816To3072MbInPct);
      if (memoryGT3072MbInPct_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(MemoryGT3072MbInPct);
      // Unknown fields join the hash only when present, matching their part in Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, where an unset wrapper field is left out rather than
      // shown as 0.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the buffer-based writer, which calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Writes the set fields in ascending field-number order, each as its one-byte tag followed by
    /// the wrapper message. Null fields write nothing. Unknown fields are appended last, after all
    /// known ones.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // This test reads the backing field, while the write reads the property. Both give the same
      // nullable value here.
      if (memory0To256MbInPct_ != null) {
        _single_memory0To256MbInPct_codec.WriteTagAndValue(ref output, Memory0To256MbInPct);
      }
      if (memory256To512MbInPct_ != null) {
        _single_memory256To512MbInPct_codec.WriteTagAndValue(ref output, Memory256To512MbInPct);
      }
      if (memory512To768MbInPct_ != null) {
        _single_memory512To768MbInPct_codec.WriteTagAndValue(ref output, Memory512To768MbInPct);
      }
      if (memory768To1024MbInPct_ != null) {
        _single_memory768To1024MbInPct_codec.WriteTagAndValue(ref output, Memory768To1024MbInPct);
      }
      if (memory1024To1280MbInPct_ != null) {
        _single_memory1024To1280MbInPct_codec.WriteTagAndValue(ref output, Memory1024To1280MbInPct);
      }
      if (memory1280To1536MbInPct_ != null) {
        _single_memory1280To1536MbInPct_codec.WriteTagAndValue(ref output, Memory1280To1536MbInPct);
      }
      if (memory1536To1792MbInPct_ != null) {
        _single_memory1536To1792MbInPct_codec.WriteTagAndValue(ref output, Memory1536To1792MbInPct);
      }
      if (memory1792To2048MbInPct_ != null) {
        _single_memory1792To2048MbInPct_codec.WriteTagAndValue(ref output, Memory1792To2048MbInPct);
      }
      if (memory2048To2304MbInPct_ != null) {
        _single_memory2048To2304MbInPct_codec.WriteTagAndValue(ref output, Memory2048To2304MbInPct);
      }
      if (memory2304To2560MbInPct_ != null) {
        _single_memory2304To2560MbInPct_codec.WriteTagAndValue(ref output, Memory2304To2560MbInPct);
      }
      if (memory2560To2816MbInPct_ != null) {
        _single_memory2560To2816MbInPct_codec.WriteTagAndValue(ref output, Memory2560To2816MbInPct);
      }
      if (memory2816To3072MbInPct_ != null) {
        _single_memory2816To3072MbInPct_codec.WriteTagAndValue(ref output, Memory2816To3072MbInPct);
      }
      if (memoryGT3072MbInPct_ != null) {
        _single_memoryGT3072MbInPct_codec.WriteTagAndValue(ref output, MemoryGT3072MbInPct);
      }
      // Unknown fields are written back as they were read, so unrecognised tags round-trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must add up exactly the bytes InternalWriteTo emits, because length-prefixed writing of this
    /// message relies on this count. Every null check here mirrors one in InternalWriteTo.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // An empty message, with all fields null and no unknown fields, has size 0.
      int size = 0;
      // Each present field adds its one-byte tag plus the length prefix and the encoded wrapper,
      // as worked out by the codec for that field.
      if (memory0To256MbInPct_ != null) {
        size += _single_memory0To256MbInPct_codec.CalculateSizeWithTag(Memory0To256MbInPct);
      }
      if (memory256To512MbInPct_ != null) {
        size += _single_memory256To512MbInPct_codec.CalculateSizeWithTag(Memory256To512MbInPct);
      }
      if (memory512To768MbInPct_ != null) {
        size += _single_memory512To768MbInPct_codec.CalculateSizeWithTag(Memory512To768MbInPct);
      }
      if (memory768To1024MbInPct_ != null) {
        size += _single_memory768To1024MbInPct_codec.CalculateSizeWithTag(Memory768To1024MbInPct);
      }
      if (memory1024To1280MbInPct_ != null) {
        size += _single_memory1024To1280MbInPct_codec.CalculateSizeWithTag(Memory1024To1280MbInPct);
      }
      if (memory1280To1536MbInPct_ != null) {
        size += _single_memory1280To1536MbInPct_codec.CalculateSizeWithTag(Memory1280To1536MbInPct);
      }
      if (memory1536To1792MbInPct_ != null) {
        size += _single_memory1536To1792MbInPct_codec.CalculateSizeWithTag(Memory1536To1792MbInPct);
      }
      if (memory1792To2048MbInPct_ != null) {
        size += _single_memory1792To2048MbInPct_codec.CalculateSizeWithTag(Memory1792To2048MbInPct);
      }
      if (memory2048To2304MbInPct_ != null) {
        size += _single_memory2048To2304MbInPct_codec.CalculateSizeWithTag(Memory2048To2304MbInPct);
      }
      if (memory2304To2560MbInPct_ != null) {
        size += _single_memory2304To2560MbInPct_codec.CalculateSizeWithTag(Memory2304To2560MbInPct);
      }
      if (memory2560To2816MbInPct_ != null) {
        size += _single_memory2560To2816MbInPct_codec.CalculateSizeWithTag(Memory2560To2816MbInPct);
      }
      if (memory2816To3072MbInPct_ != null) {
        size += _single_memory2816To3072MbInPct_codec.CalculateSizeWithTag(Memory2816To3072MbInPct);
      }
      if (memoryGT3072MbInPct_ != null) {
        size += _single_memoryGT3072MbInPct_codec.CalculateSizeWithTag(MemoryGT3072MbInPct);
      }
      // Unknown fields add their own encoded size, in step with their write at the end of
      // InternalWriteTo.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // Plain int addition; thirteen short fields stay far below any overflow, though a large
      // unknown-field set adds to the total.
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MemoryInPct other) {
      // Merging from null is a no-op and does not throw.
      if (other == null) {
        return;
      }
      // Fields that are null in the source never clear a value already set here.
      if (other.memory0To256MbInPct_ != null) {
        // A source value is taken when this field is unset or the source value is not 0. Example:
        // this 2.5, source 0 keeps 2.5. This null, source 0 becomes 0. This 2.5, source 7 becomes
        // 7. Since -0 equals 0 in this test, -0 is treated like 0. NaN compares unequal to 0, so
        // it is taken.
        if (memory0To256MbInPct_ == null || other.Memory0To256MbInPct != 0F) {
          Memory0To256MbInPct = other.Memory0To256MbInPct;
        }
      }
      if (other.memory256To512MbInPct_ != null) {
        if (memory256To512MbInPct_ == null || other.Memory256To512MbInPct != 0F) {
          Memory256To512MbInPct = other.Memory256To512MbInPct;
        }
      }
      if (other.memory512To768MbInPct_ != null) {
        if (memory512To768MbInPct_ == null || other.Memory512To768MbInPct != 0F) {
          Memory512To768MbInPct = other.Memory512To768MbInPct;
        }
      }
      if (other.memory768To1024MbInPct_ != null) {
        if (memory768To1024MbInPct_ == null || other.Memory768To1024MbInPct != 0F) {
          Memory768To1024MbInPct = other.Memory768To1024MbInPct;
        }
      }
      if (other.memory1024To1280MbInPct_ != null) {
        if (memory1024To1280MbInPct_ == null || other.Memory1024To1280MbInPct != 0F) {
          Memory1024To1280MbInPct = other.Memory1024To1280MbInPct;
        }
      }
      if (other.memory1280To1536MbInPct_ != null) {
        if (memory1280To1536MbInPct_ == null || other.Memory1280To1536MbInPct != 0F) {
          Memory1280To1536MbInPct = other.Memory1280To1536MbInPct;
        }
      }
      if (other.memory1536To1792MbInPct_ != null) {
        if (memory1536To1792MbInPct_ == null || other.Memory1536To1792MbInPct != 0F) {
          Memory1536To1792MbInPct = other.Memory1536To1792MbInPct;
        }
      }
      if (other.memory1792To2048MbInPct_ != null) {
        if (memory1792To2048MbInPct_ == null || other.Memory1792To2048MbInPct != 0F) {
          Memory1792To2048MbInPct = other.Memory1792To2048MbInPct;
        }
      }
      if (other.memory2048To2304MbInPct_ != null) {
        if (memory2048To2304MbInPct_ == null || other.Memory2048To2304MbInPct != 0F) {
          Memory2048To2304MbInPct = other.Memory2048To2304MbInPct;
        }
      }
      if (other.memory2304To2560MbInPct_ != null) {
        if (memory2304To2560MbInPct_ == null || other.Memory2304To2560MbInPct != 0F) {
          Memory2304To2560MbInPct = other.Memory2304To2560MbInPct;
        }
      }
      if (other.memory2560To2816MbInPct_ != null) {
        if (memory2560To2816MbInPct_ == null || other.Memory2560To2816MbInPct != 0F) {
          Memory2560To2816MbInPct = other.Memory2560To2816MbInPct;
        }
      }
      if (other.memory2816To3072MbInPct_ != null) {
        if (memory2816To3072MbInPct_ == null || other.Memory2816To3072MbInPct != 0F) {
          Memory2816To3072MbInPct = other.Memory2816To3072MbInPct;
        }
      }
      if (other.memoryGT3072MbInPct_ != null) {
        if (memoryGT3072MbInPct_ == null || other.MemoryGT3072MbInPct != 0F) {
          MemoryGT3072MbInPct = other.MemoryGT3072MbInPct;
        }
      }
      // Unknown fields from both messages are combined into this one's set, and the source's set
      // is left as it is.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands the stream to the buffer-based reader, which calls back into InternalMergeFrom
      // below. Data already in this message is merged into, not cleared first.
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Reads tag after tag until the input is used up, applying each known field with the same
    /// keep-unless-nonzero rule as MergeFrom(MemoryInPct). If a tag repeats, later non-zero values
    /// replace earlier ones.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Tag 0 is never a valid
      // field tag.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // The default case comes first, but a switch picks by value, so order has no effect. Any
          // tag not listed, including a known field number with a different wire type, goes to
          // _unknownFields.
          default:
            // Reads and stores the whole unknown field so the input moves past it and the next
            // ReadTag starts at a field boundary.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 is field 1 with wire type 2, matching the codec's tag for this field.
          case 10: {
            // The codec reads the length-prefixed wrapper and unwraps its float.
            float? value = _single_memory0To256MbInPct_codec.Read(ref input);
            // An incoming 0 only sets the field when it is still null. After values 3 then 0 for
            // this tag, the field stays 3, while 0 alone gives 0 rather than null.
            if (memory0To256MbInPct_ == null || value != 0F) {
              Memory0To256MbInPct = value;
            }
            break;
          }
          case 18: {
            float? value = _single_memory256To512MbInPct_codec.Read(ref input);
            if (memory256To512MbInPct_ == null || value != 0F) {
              Memory256To512MbInPct = value;
            }
            break;
          }
          case 26: {
            float? value = _single_memory512To768MbInPct_codec.Read(ref input);
            if (memory512To768MbInPct_ == null || value != 0F) {
              Memory512To768MbInPct = value;
            }
            break;
          }
          case 34: {
            float? value = _single_memory768To1024MbInPct_codec.Read(ref input);
            if (memory768To1024MbInPct_ == null || value != 0F) {
              Memory768To1024MbInPct = value;
            }
            break;
          }
          case 42: {
            float? value = _single_memory1024To1280MbInPct_codec.Read(ref input);
            if (memory1024To1280MbInPct_ == null || value != 0F) {
              Memory1024To1280MbInPct = value;
            }
            break;
          }
          case 50: {
            float? value = _single_memory1280To1536MbInPct_codec.Read(ref input);
            if (memory1280To1536MbInPct_ == null || value != 0F) {
              Memory1280To1536MbInPct = value;
            }
            break;
          }
          case 58: {
            float? value = _single_memory1536To1792MbInPct_codec.Read(ref input);
            if (memory1536To1792MbInPct_ == null || value != 0F) {
              Memory1536To1792MbInPct = value;
            }
            break;
          }
          case 66: {
            float? value = _single_memory1792To2048MbInPct_codec.Read(ref input);
            if (memory1792To2048MbInPct_ == null || value != 0F) {
              Memory1792To2048MbInPct = value;
            }
            break;
          }
          case 74: {
            float? value = _single_memory2048To2304MbInPct_codec.Read(ref input);
            if (memory2048To2304MbInPct_ == null || value != 0F) {
              Memory2048To2304MbInPct = value;
            }
            break;
          }
          case 82: {
            float? value = _single_memory2304To2560MbInPct_codec.Read(ref input);
            if (memory2304To2560MbInPct_ == null || value != 0F) {
              Memory2304To2560MbInPct = value;
            }
            break;
          }
          case 90: {
            float? value = _single_memory2560To2816MbInPct_codec.Read(ref input);
            if (memory2560To2816MbInPct_ == null || value != 0F) {
              Memory2560To2816MbInPct = value;
            }
            break;
          }
          case 98: {
            float? value = _single_memory2816To3072MbInPct_codec.Read(ref input);
            if (memory2816To3072MbInPct_ == null || value != 0F) {
              Memory2816To3072MbInPct = value;
            }
            break;
          }
          // Tag 106 is field 13 (13 << 3 | 2). It is the last known field, so a higher field
          // number reaches the default case.
          case 106: {
            float? value = _single_memoryGT3072MbInPct_codec.Read(ref input);
            if (memoryGT3072MbInPct_ == null || value != 0F) {
              MemoryGT3072MbInPct = value;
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
