/*
 * Holds one sample of physical disk counters as a Protocol Buffers message with fourteen optional
 * fields, each a nullable number that is null when absent and is sent on the wire inside a
 * length-delimited wrapper message. Parsing runs from Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom, and writing runs from WriteTo into InternalWriteTo, with CalculateSize
 * reporting the byte count that writing must produce. Tags the parser does not recognise are kept
 * in _unknownFields, which cloning, equality, hashing, writing and merging all carry along. A
 * static CollectionDatatypeMetadata instance describes the type to the rest of the program through
 * two metadata interfaces.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Torritix.Serdes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Datatypes {
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed partial class PhysicalDiskDynamicInfo : pb::IMessage<PhysicalDiskDynamicInfo>
      , pb::IMessage
      , IEquatable<PhysicalDiskDynamicInfo>
      , pb::IDeepCloneable<PhysicalDiskDynamicInfo>
      , pb::IBufferMessage
  , IMetadataProvider<CollectionDatatypeMetadata>
  , IMetadataProvider<ICollectionDatatypeMetadata> {
    /// <summary>
    /// A single parser is shared by all callers, and its factory builds a fresh instance for each
    /// parse, so every parse starts with all fields null and no unknown fields.
    /// </summary>
    private static readonly pb::MessageParser<PhysicalDiskDynamicInfo> _parser = new pb::MessageParser<PhysicalDiskDynamicInfo>(() => new PhysicalDiskDynamicInfo());
    /// <summary>
    /// Stays null until an unrecognised tag is read or a merge brings one in, so input that holds
    /// only known fields costs nothing here.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Entry point for decoding: the parser creates an empty instance and fills it through the
    /// merge path further down.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PhysicalDiskDynamicInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is this message's position in the DiskInfo.proto descriptor. It would point at
      // another message if messages were reordered in that file.
      get { return DiskInfoReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// The interface member forwards to the static Descriptor, so reflection on an instance and on
    /// the type see the same descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Every field starts null, meaning absent, and _unknownFields starts null as well.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PhysicalDiskDynamicInfo() {
    }

    /// <summary>
    /// Deep copy constructor: the fourteen fields are nullable value types, so plain assignment
    /// duplicates them, and only the unknown-field set needs an explicit clone to give the copy its
    /// own set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PhysicalDiskDynamicInfo(PhysicalDiskDynamicInfo other) : this() {
      oBSOLETEIdleTimePercentage_ = other.oBSOLETEIdleTimePercentage_;
      oBSOLETEReadTimePercentage_ = other.oBSOLETEReadTimePercentage_;
      oBSOLETEWriteTimePercentage_ = other.oBSOLETEWriteTimePercentage_;
      byteReadInMB_ = other.byteReadInMB_;
      byteWriteInMB_ = other.byteWriteInMB_;
      oBSOLETEByteReadPerSecInMB_ = other.oBSOLETEByteReadPerSecInMB_;
      oBSOLETEByteWritePerSecInMB_ = other.oBSOLETEByteWritePerSecInMB_;
      avgDiskMSPerRead_ = other.avgDiskMSPerRead_;
      avgDiskMSPerWrite_ = other.avgDiskMSPerWrite_;
      idleTimePercentage_ = other.idleTimePercentage_;
      readTimePercentage_ = other.readTimePercentage_;
      writeTimePercentage_ = other.writeTimePercentage_;
      byteReadPerSecInMB_ = other.byteReadPerSecInMB_;
      byteWritePerSecInMB_ = other.byteWritePerSecInMB_;
      // Cloning a null set yields null, so a source without unknown fields produces a copy without
      // them.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Serves IDeepCloneable by calling the copy constructor, so later changes to the clone leave
    /// this instance as it was.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PhysicalDiskDynamicInfo Clone() {
      return new PhysicalDiskDynamicInfo(this);
    }

    /// <summary>Field number for the "OBSOLETE_IdleTimePercentage" field.</summary>
    public const int OBSOLETEIdleTimePercentageFieldNumber = 1;
    /// <summary>
    /// Tag 10 is (1 &lt;&lt; 3) | 2, which is field number 1 with wire type 2 (length-delimited),
    /// because ForStructWrapper writes the value inside a wrapper message instead of as a bare
    /// varint. Each codec below follows the same rule; for example, field 8 gives 8 * 8 + 2 = 66.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_oBSOLETEIdleTimePercentage_codec = pb::FieldCodec.ForStructWrapper<ulong>(10);
    /// <summary>
    /// Null means the field was not present, while a present zero is stored as 0 and is written
    /// back out, so the two cases stay distinguishable.
    /// </summary>
    private ulong? oBSOLETEIdleTimePercentage_;
    /// <summary>
    /// Marked obsolete but still read, written, compared and merged like every other field;
    /// IdleTimePercentage at field 10 carries the same measure as a float instead of an unsigned
    /// integer.
    /// </summary>
    [System.Obsolete]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? OBSOLETEIdleTimePercentage {
      get { return oBSOLETEIdleTimePercentage_; }
      // The setter has no validation, and assigning null clears the field so that it is neither
      // written nor counted in the size.
      set {
        oBSOLETEIdleTimePercentage_ = value;
      }
    }

    /// <summary>Field number for the "OBSOLETE_ReadTimePercentage" field.</summary>
    public const int OBSOLETEReadTimePercentageFieldNumber = 2;
    /// <summary>
    /// Field 2 uses tag 18 = 2 * 8 + 2, with the same unsigned 64-bit wrapper as field 1.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_oBSOLETEReadTimePercentage_codec = pb::FieldCodec.ForStructWrapper<ulong>(18);
    private ulong? oBSOLETEReadTimePercentage_;
    [System.Obsolete]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? OBSOLETEReadTimePercentage {
      get { return oBSOLETEReadTimePercentage_; }
      set {
        oBSOLETEReadTimePercentage_ = value;
      }
    }

    /// <summary>Field number for the "OBSOLETE_WriteTimePercentage" field.</summary>
    public const int OBSOLETEWriteTimePercentageFieldNumber = 3;
    /// <summary>
    /// Field 3 uses tag 26 = 3 * 8 + 2.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_oBSOLETEWriteTimePercentage_codec = pb::FieldCodec.ForStructWrapper<ulong>(26);
    private ulong? oBSOLETEWriteTimePercentage_;
    [System.Obsolete]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? OBSOLETEWriteTimePercentage {
      get { return oBSOLETEWriteTimePercentage_; }
      set {
        oBSOLETEWriteTimePercentage_ = value;
      }
    }

    /// <summary>Field number for the "ByteReadInMB" field.</summary>
    public const int ByteReadInMBFieldNumber = 4;
    /// <summary>
    /// Field 4 uses tag 34 = 4 * 8 + 2. A value of 300 costs five bytes: the outer tag, a one-byte
    /// length, and inside the wrapper a one-byte tag plus the two-byte varint for 300.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_byteReadInMB_codec = pb::FieldCodec.ForStructWrapper<long>(34);
    /// <summary>
    /// This field is signed, unlike the unsigned obsolete fields, so its codec is built for long.
    /// </summary>
    private long? byteReadInMB_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? ByteReadInMB {
      get { return byteReadInMB_; }
      set {
        byteReadInMB_ = value;
      }
    }

    /// <summary>Field number for the "ByteWriteInMB" field.</summary>
    public const int ByteWriteInMBFieldNumber = 5;
    /// <summary>
    /// Field 5 uses tag 42 = 5 * 8 + 2 and follows the same signed encoding as field 4.
    /// </summary>
    private static readonly pb::FieldCodec<long?> _single_byteWriteInMB_codec = pb::FieldCodec.ForStructWrapper<long>(42);
    private long? byteWriteInMB_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long? ByteWriteInMB {
      get { return byteWriteInMB_; }
      set {
        byteWriteInMB_ = value;
      }
    }

    /// <summary>Field number for the "OBSOLETE_ByteReadPerSecInMB" field.</summary>
    public const int OBSOLETEByteReadPerSecInMBFieldNumber = 6;
    /// <summary>
    /// Field 6 uses tag 50 = 6 * 8 + 2; ByteReadPerSecInMB at field 13 carries the same measure as
    /// a float.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_oBSOLETEByteReadPerSecInMB_codec = pb::FieldCodec.ForStructWrapper<ulong>(50);
    private ulong? oBSOLETEByteReadPerSecInMB_;
    [System.Obsolete]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? OBSOLETEByteReadPerSecInMB {
      get { return oBSOLETEByteReadPerSecInMB_; }
      set {
        oBSOLETEByteReadPerSecInMB_ = value;
      }
    }

    /// <summary>Field number for the "OBSOLETE_ByteWritePerSecInMB" field.</summary>
    public const int OBSOLETEByteWritePerSecInMBFieldNumber = 7;
    /// <summary>
    /// Field 7 uses tag 58 = 7 * 8 + 2.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_oBSOLETEByteWritePerSecInMB_codec = pb::FieldCodec.ForStructWrapper<ulong>(58);
    private ulong? oBSOLETEByteWritePerSecInMB_;
    [System.Obsolete]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? OBSOLETEByteWritePerSecInMB {
      get { return oBSOLETEByteWritePerSecInMB_; }
      set {
        oBSOLETEByteWritePerSecInMB_ = value;
      }
    }

    /// <summary>Field number for the "AvgDiskMSPerRead" field.</summary>
    public const int AvgDiskMSPerReadFieldNumber = 8;
    /// <summary>
    /// Floats start at field 8 with tag 66. Inside the wrapper, a non-zero float is a fixed four
    /// bytes, so the whole field takes seven bytes: the outer tag, a length of 5, the inner tag and
    /// the four value bytes.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_avgDiskMSPerRead_codec = pb::FieldCodec.ForStructWrapper<float>(66);
    private float? avgDiskMSPerRead_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? AvgDiskMSPerRead {
      get { return avgDiskMSPerRead_; }
      set {
        avgDiskMSPerRead_ = value;
      }
    }

    /// <summary>Field number for the "AvgDiskMSPerWrite" field.</summary>
    public const int AvgDiskMSPerWriteFieldNumber = 9;
    /// <summary>
    /// Field 9 uses tag 74 = 9 * 8 + 2.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_avgDiskMSPerWrite_codec = pb::FieldCodec.ForStructWrapper<float>(74);
    private float? avgDiskMSPerWrite_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? AvgDiskMSPerWrite {
      get { return avgDiskMSPerWrite_; }
      set {
        avgDiskMSPerWrite_ = value;
      }
    }

    /// <summary>Field number for the "IdleTimePercentage" field.</summary>
    public const int IdleTimePercentageFieldNumber = 10;
    /// <summary>
    /// Field 10 uses tag 82. The value's range is not checked, so anything a float can hold,
    /// including negatives and NaN, is stored as given.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_idleTimePercentage_codec = pb::FieldCodec.ForStructWrapper<float>(82);
    private float? idleTimePercentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? IdleTimePercentage {
      get { return idleTimePercentage_; }
      set {
        idleTimePercentage_ = value;
      }
    }

    /// <summary>Field number for the "ReadTimePercentage" field.</summary>
    public const int ReadTimePercentageFieldNumber = 11;
    private static readonly pb::FieldCodec<float?> _single_readTimePercentage_codec = pb::FieldCodec.ForStructWrapper<float>(90);
    private float? readTimePercentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? ReadTimePercentage {
      get { return readTimePercentage_; }
      set {
        readTimePercentage_ = value;
      }
    }

    /// <summary>Field number for the "WriteTimePercentage" field.</summary>
    public const int WriteTimePercentageFieldNumber = 12;
    private static readonly pb::FieldCodec<float?> _single_writeTimePercentage_codec = pb::FieldCodec.ForStructWrapper<float>(98);
    private float? writeTimePercentage_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? WriteTimePercentage {
      get { return writeTimePercentage_; }
      set {
        writeTimePercentage_ = value;
      }
    }

    /// <summary>Field number for the "ByteReadPerSecInMB" field.</summary>
    public const int ByteReadPerSecInMBFieldNumber = 13;
    private static readonly pb::FieldCodec<float?> _single_byteReadPerSecInMB_codec = pb::FieldCodec.ForStructWrapper<float>(106);
    private float? byteReadPerSecInMB_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? ByteReadPerSecInMB {
      get { return byteReadPerSecInMB_; }
      set {
        byteReadPerSecInMB_ = value;
      }
    }

    /// <summary>Field number for the "ByteWritePerSecInMB" field.</summary>
    public const int ByteWritePerSecInMBFieldNumber = 14;
    private static readonly pb::FieldCodec<float?> _single_byteWritePerSecInMB_codec = pb::FieldCodec.ForStructWrapper<float>(114);
    private float? byteWritePerSecInMB_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? ByteWritePerSecInMB {
      get { return byteWritePerSecInMB_; }
      set {
        byteWritePerSecInMB_ = value;
      }
    }

    /// <summary>
    /// Anything that is not this type, including null, becomes null through the as cast and
    /// therefore compares unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as PhysicalDiskDynamicInfo);
    }

    /// <summary>
    /// Compares field by field in field-number order and stops at the first difference; an absent
    /// field and a present zero differ, because null != 0 is true for nullable types.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PhysicalDiskDynamicInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The lifted != on nullable integers treats two nulls as equal, and null against any value,
      // even 0, as different.
      if (OBSOLETEIdleTimePercentage != other.OBSOLETEIdleTimePercentage) return false;
      if (OBSOLETEReadTimePercentage != other.OBSOLETEReadTimePercentage) return false;
      if (OBSOLETEWriteTimePercentage != other.OBSOLETEWriteTimePercentage) return false;
      if (ByteReadInMB != other.ByteReadInMB) return false;
      if (ByteWriteInMB != other.ByteWriteInMB) return false;
      if (OBSOLETEByteReadPerSecInMB != other.OBSOLETEByteReadPerSecInMB) return false;
      if (OBSOLETEByteWritePerSecInMB != other.OBSOLETEByteWritePerSecInMB) return false;
      // Floats go through the bitwise comparer instead of ==, so two NaN values with the same bits
      // are equal and 0.0 differs from -0.0; the hash below uses the same comparer, which keeps
      // the two consistent.
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(AvgDiskMSPerRead, other.AvgDiskMSPerRead)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(AvgDiskMSPerWrite, other.AvgDiskMSPerWrite)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(IdleTimePercentage, other.IdleTimePercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(ReadTimePercentage, other.ReadTimePercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(WriteTimePercentage, other.WriteTimePercentage)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(ByteReadPerSecInMB, other.ByteReadPerSecInMB)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(ByteWritePerSecInMB, other.ByteWritePerSecInMB)) return false;
      // The static object.Equals handles either set being null: two null sets match, and a null
      // set against a non-null one does not.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each present field, so absent fields leave the hash
    /// unchanged and messages that Equals treats as equal hash alike.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // A null field is skipped instead of hashed, which matches Equals treating two nulls as
      // equal.
      if (oBSOLETEIdleTimePercentage_ != null) hash ^= OBSOLETEIdleTimePercentage.GetHashCode();
      if (oBSOLETEReadTimePercentage_ != null) hash ^= OBSOLETEReadTimePercentage.GetHashCode();
      if (oBSOLETEWriteTimePercentage_ != null) hash ^= OBSOLETEWriteTimePercentage.GetHashCode();
      if (byteReadInMB_ != null) hash ^= ByteReadInMB.GetHashCode();
      if (byteWriteInMB_ != null) hash ^= ByteWriteInMB.GetHashCode();
      if (oBSOLETEByteReadPerSecInMB_ != null) hash ^= OBSOLETEByteReadPerSecInMB.GetHashCode();
      if (oBSOLETEByteWritePerSecInMB_ != null) hash ^= OBSOLETEByteWritePerSecInMB.GetHashCode();
      // Uses the same bitwise comparer as Equals, so float values that Equals considers equal also
      // produce the same hash.
      if (avgDiskMSPerRead_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(AvgDiskMSPerRead);
      if (avgDiskMSPerWrite_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(AvgDiskMSPerWrite);
      if (idleTimePercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(IdleTimePercentage);
      if (readTimePercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(ReadTimePercentage);
      if (writeTimePercentage_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(WriteTimePercentage);
      if (byteReadPerSecInMB_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(ByteReadPerSecInMB);
      if (byteWritePerSecInMB_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(ByteWritePerSecInMB);
      // Unknown fields are hashed as well, matching Equals, which compares them after the known
      // fields.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as diagnostic JSON, which the DebuggerDisplay attribute on the class
    /// also shows.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Public write path: WriteRawMessage hands the stream's buffer to InternalWriteTo below.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the present fields in field-number order, then any unknown fields. Every condition
    /// here must match CalculateSize, because an enclosing message writes the length that
    /// CalculateSize reports ahead of these bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Only null skips a field; a value of 0 still writes the tag and a length-delimited wrapper,
      // so the reader sees the field as present.
      if (oBSOLETEIdleTimePercentage_ != null) _single_oBSOLETEIdleTimePercentage_codec.WriteTagAndValue(ref output, OBSOLETEIdleTimePercentage);
      if (oBSOLETEReadTimePercentage_ != null) _single_oBSOLETEReadTimePercentage_codec.WriteTagAndValue(ref output, OBSOLETEReadTimePercentage);
      if (oBSOLETEWriteTimePercentage_ != null) _single_oBSOLETEWriteTimePercentage_codec.WriteTagAndValue(ref output, OBSOLETEWriteTimePercentage);
      if (byteReadInMB_ != null) _single_byteReadInMB_codec.WriteTagAndValue(ref output, ByteReadInMB);
      if (byteWriteInMB_ != null) _single_byteWriteInMB_codec.WriteTagAndValue(ref output, ByteWriteInMB);
      if (oBSOLETEByteReadPerSecInMB_ != null) _single_oBSOLETEByteReadPerSecInMB_codec.WriteTagAndValue(ref output, OBSOLETEByteReadPerSecInMB);
      if (oBSOLETEByteWritePerSecInMB_ != null) _single_oBSOLETEByteWritePerSecInMB_codec.WriteTagAndValue(ref output, OBSOLETEByteWritePerSecInMB);
      if (avgDiskMSPerRead_ != null) _single_avgDiskMSPerRead_codec.WriteTagAndValue(ref output, AvgDiskMSPerRead);
      if (avgDiskMSPerWrite_ != null) _single_avgDiskMSPerWrite_codec.WriteTagAndValue(ref output, AvgDiskMSPerWrite);
      if (idleTimePercentage_ != null) _single_idleTimePercentage_codec.WriteTagAndValue(ref output, IdleTimePercentage);
      if (readTimePercentage_ != null) _single_readTimePercentage_codec.WriteTagAndValue(ref output, ReadTimePercentage);
      if (writeTimePercentage_ != null) _single_writeTimePercentage_codec.WriteTagAndValue(ref output, WriteTimePercentage);
      if (byteReadPerSecInMB_ != null) _single_byteReadPerSecInMB_codec.WriteTagAndValue(ref output, ByteReadPerSecInMB);
      if (byteWritePerSecInMB_ != null) _single_byteWritePerSecInMB_codec.WriteTagAndValue(ref output, ByteWritePerSecInMB);
      // Unknown fields are written last, so a round trip keeps their bytes but not their position
      // among the known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Sums each present field's encoded size, tag included, plus the unknown fields, mirroring
    /// InternalWriteTo case by case. For example, a message holding only ByteReadInMB = 300 and
    /// AvgDiskMSPerRead = 1.5 gives 5 + 7 = 12 bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // An instance with every field null and no unknown fields stays at 0, which encodes as an
      // empty message.
      int size = 0;
      if (oBSOLETEIdleTimePercentage_ != null) {
        size += _single_oBSOLETEIdleTimePercentage_codec.CalculateSizeWithTag(OBSOLETEIdleTimePercentage);
      }
      if (oBSOLETEReadTimePercentage_ != null) {
        size += _single_oBSOLETEReadTimePercentage_codec.CalculateSizeWithTag(OBSOLETEReadTimePercentage);
      }
      if (oBSOLETEWriteTimePercentage_ != null) {
        size += _single_oBSOLETEWriteTimePercentage_codec.CalculateSizeWithTag(OBSOLETEWriteTimePercentage);
      }
      if (byteReadInMB_ != null) {
        size += _single_byteReadInMB_codec.CalculateSizeWithTag(ByteReadInMB);
      }
      if (byteWriteInMB_ != null) {
        size += _single_byteWriteInMB_codec.CalculateSizeWithTag(ByteWriteInMB);
      }
      if (oBSOLETEByteReadPerSecInMB_ != null) {
        size += _single_oBSOLETEByteReadPerSecInMB_codec.CalculateSizeWithTag(OBSOLETEByteReadPerSecInMB);
      }
      if (oBSOLETEByteWritePerSecInMB_ != null) {
        size += _single_oBSOLETEByteWritePerSecInMB_codec.CalculateSizeWithTag(OBSOLETEByteWritePerSecInMB);
      }
      if (avgDiskMSPerRead_ != null) {
        size += _single_avgDiskMSPerRead_codec.CalculateSizeWithTag(AvgDiskMSPerRead);
      }
      if (avgDiskMSPerWrite_ != null) {
        size += _single_avgDiskMSPerWrite_codec.CalculateSizeWithTag(AvgDiskMSPerWrite);
      }
      if (idleTimePercentage_ != null) {
        size += _single_idleTimePercentage_codec.CalculateSizeWithTag(IdleTimePercentage);
      }
      if (readTimePercentage_ != null) {
        size += _single_readTimePercentage_codec.CalculateSizeWithTag(ReadTimePercentage);
      }
      if (writeTimePercentage_ != null) {
        size += _single_writeTimePercentage_codec.CalculateSizeWithTag(WriteTimePercentage);
      }
      if (byteReadPerSecInMB_ != null) {
        size += _single_byteReadPerSecInMB_codec.CalculateSizeWithTag(ByteReadPerSecInMB);
      }
      if (byteWritePerSecInMB_ != null) {
        size += _single_byteWritePerSecInMB_codec.CalculateSizeWithTag(ByteWritePerSecInMB);
      }
      // Unknown fields add their own encoded size, tags included, so they are counted exactly as
      // InternalWriteTo writes them.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Copies each field that is present in other into this instance. A present zero in other only
    /// fills a field that is still null here and never overwrites a value already set: if
    /// this.ByteReadInMB is 5 and other's is 0, the result stays 5, but if this.ByteReadInMB is
    /// null it takes the 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PhysicalDiskDynamicInfo other) {
      // A null source is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // The outer test reads other's backing field, so only fields present in other take part in
      // the merge.
      if (other.oBSOLETEIdleTimePercentage_ != null) {
        if (oBSOLETEIdleTimePercentage_ == null || other.OBSOLETEIdleTimePercentage != 0UL) {
          OBSOLETEIdleTimePercentage = other.OBSOLETEIdleTimePercentage;
        }
      }
      if (other.oBSOLETEReadTimePercentage_ != null) {
        if (oBSOLETEReadTimePercentage_ == null || other.OBSOLETEReadTimePercentage != 0UL) {
          OBSOLETEReadTimePercentage = other.OBSOLETEReadTimePercentage;
        }
      }
      if (other.oBSOLETEWriteTimePercentage_ != null) {
        if (oBSOLETEWriteTimePercentage_ == null || other.OBSOLETEWriteTimePercentage != 0UL) {
          OBSOLETEWriteTimePercentage = other.OBSOLETEWriteTimePercentage;
        }
      }
      if (other.byteReadInMB_ != null) {
        if (byteReadInMB_ == null || other.ByteReadInMB != 0L) {
          ByteReadInMB = other.ByteReadInMB;
        }
      }
      if (other.byteWriteInMB_ != null) {
        if (byteWriteInMB_ == null || other.ByteWriteInMB != 0L) {
          ByteWriteInMB = other.ByteWriteInMB;
        }
      }
      if (other.oBSOLETEByteReadPerSecInMB_ != null) {
        if (oBSOLETEByteReadPerSecInMB_ == null || other.OBSOLETEByteReadPerSecInMB != 0UL) {
          OBSOLETEByteReadPerSecInMB = other.OBSOLETEByteReadPerSecInMB;
        }
      }
      if (other.oBSOLETEByteWritePerSecInMB_ != null) {
        if (oBSOLETEByteWritePerSecInMB_ == null || other.OBSOLETEByteWritePerSecInMB != 0UL) {
          OBSOLETEByteWritePerSecInMB = other.OBSOLETEByteWritePerSecInMB;
        }
      }
      // For floats, != 0F is also true for NaN, so a NaN in other replaces a value that is already
      // set; -0.0 compares equal to 0F and so does not replace it.
      if (other.avgDiskMSPerRead_ != null) {
        if (avgDiskMSPerRead_ == null || other.AvgDiskMSPerRead != 0F) {
          AvgDiskMSPerRead = other.AvgDiskMSPerRead;
        }
      }
      if (other.avgDiskMSPerWrite_ != null) {
        if (avgDiskMSPerWrite_ == null || other.AvgDiskMSPerWrite != 0F) {
          AvgDiskMSPerWrite = other.AvgDiskMSPerWrite;
        }
      }
      if (other.idleTimePercentage_ != null) {
        if (idleTimePercentage_ == null || other.IdleTimePercentage != 0F) {
          IdleTimePercentage = other.IdleTimePercentage;
        }
      }
      if (other.readTimePercentage_ != null) {
        if (readTimePercentage_ == null || other.ReadTimePercentage != 0F) {
          ReadTimePercentage = other.ReadTimePercentage;
        }
      }
      if (other.writeTimePercentage_ != null) {
        if (writeTimePercentage_ == null || other.WriteTimePercentage != 0F) {
          WriteTimePercentage = other.WriteTimePercentage;
        }
      }
      if (other.byteReadPerSecInMB_ != null) {
        if (byteReadPerSecInMB_ == null || other.ByteReadPerSecInMB != 0F) {
          ByteReadPerSecInMB = other.ByteReadPerSecInMB;
        }
      }
      if (other.byteWritePerSecInMB_ != null) {
        if (byteWritePerSecInMB_ == null || other.ByteWritePerSecInMB != 0F) {
          ByteWritePerSecInMB = other.ByteWritePerSecInMB;
        }
      }
      // UnknownFieldSet.MergeFrom returns the combined set, and the result must be assigned back
      // because this instance's set may have been null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads from a stream into this instance; calling it on an instance that already holds values
    /// merges by the same keep-or-replace rules as InternalMergeFrom instead of clearing first.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the input; each known tag decodes its
    /// wrapper value, and any other tag is kept in _unknownFields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // The default label comes first, but C# matches case labels by value, so its position
          // does not matter; unrecognised tags land here, including a known field number sent with
          // a different wire type.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            ulong? value = _single_oBSOLETEIdleTimePercentage_codec.Read(ref input);
            // Same rule as MergeFrom(other): a zero read for a field that is already set is
            // ignored. If the input holds tag 10 with 7 and then again with 0, the field ends at
            // 7, while a 0 read first is kept.
            if (oBSOLETEIdleTimePercentage_ == null || value != 0UL) {
              OBSOLETEIdleTimePercentage = value;
            }
            break;
          }
          case 18: {
            ulong? value = _single_oBSOLETEReadTimePercentage_codec.Read(ref input);
            if (oBSOLETEReadTimePercentage_ == null || value != 0UL) {
              OBSOLETEReadTimePercentage = value;
            }
            break;
          }
          case 26: {
            ulong? value = _single_oBSOLETEWriteTimePercentage_codec.Read(ref input);
            if (oBSOLETEWriteTimePercentage_ == null || value != 0UL) {
              OBSOLETEWriteTimePercentage = value;
            }
            break;
          }
          // Signed field 4 is read through the signed 64-bit wrapper and follows the same
          // keep-or-replace rule as the fields above.
          case 34: {
            long? value = _single_byteReadInMB_codec.Read(ref input);
            if (byteReadInMB_ == null || value != 0L) {
              ByteReadInMB = value;
            }
            break;
          }
          case 42: {
            long? value = _single_byteWriteInMB_codec.Read(ref input);
            if (byteWriteInMB_ == null || value != 0L) {
              ByteWriteInMB = value;
            }
            break;
          }
          case 50: {
            ulong? value = _single_oBSOLETEByteReadPerSecInMB_codec.Read(ref input);
            if (oBSOLETEByteReadPerSecInMB_ == null || value != 0UL) {
              OBSOLETEByteReadPerSecInMB = value;
            }
            break;
          }
          case 58: {
            ulong? value = _single_oBSOLETEByteWritePerSecInMB_codec.Read(ref input);
            if (oBSOLETEByteWritePerSecInMB_ == null || value != 0UL) {
              OBSOLETEByteWritePerSecInMB = value;
            }
            break;
          }
          // The float fields from tag 66 to tag 114 follow the same rule; NaN never equals 0F, so
          // a NaN that is read always replaces the stored value.
          case 66: {
            float? value = _single_avgDiskMSPerRead_codec.Read(ref input);
            if (avgDiskMSPerRead_ == null || value != 0F) {
              AvgDiskMSPerRead = value;
            }
            break;
          }
          case 74: {
            float? value = _single_avgDiskMSPerWrite_codec.Read(ref input);
            if (avgDiskMSPerWrite_ == null || value != 0F) {
              AvgDiskMSPerWrite = value;
            }
            break;
          }
          case 82: {
            float? value = _single_idleTimePercentage_codec.Read(ref input);
            if (idleTimePercentage_ == null || value != 0F) {
              IdleTimePercentage = value;
            }
            break;
          }
          case 90: {
            float? value = _single_readTimePercentage_codec.Read(ref input);
            if (readTimePercentage_ == null || value != 0F) {
              ReadTimePercentage = value;
            }
            break;
          }
          case 98: {
            float? value = _single_writeTimePercentage_codec.Read(ref input);
            if (writeTimePercentage_ == null || value != 0F) {
              WriteTimePercentage = value;
            }
            break;
          }
          case 106: {
            float? value = _single_byteReadPerSecInMB_codec.Read(ref input);
            if (byteReadPerSecInMB_ == null || value != 0F) {
              ByteReadPerSecInMB = value;
            }
            break;
          }
          case 114: {
            float? value = _single_byteWritePerSecInMB_codec.Read(ref input);
            if (byteWritePerSecInMB_ == null || value != 0F) {
              ByteWritePerSecInMB = value;
            }
            break;
          }
        }
      }
    }

  /// <summary>
  /// One metadata instance is built once for the type and shared by every message. The id string,
  /// name, version, commodity, proto file name, state, trigger, volatility and the two time spans
  /// of 15 minutes and 5 seconds are passed by position, so their meaning is set by the
  /// CollectionDatatypeMetadata constructor's parameter order.
  /// </summary>
  private static readonly CollectionDatatypeMetadata _metadata =
                        new CollectionDatatypeMetadata(
                        new DatatypeId("{c6e5c086-feb4-4ac4-ac33-b6e089bf4ce0}"),
                        "PhysicalDiskDynamicInfo",
                        new Version("1.0.0.1"),
                        CommodityType.Disk,
                        "DiskInfo.proto",
                        DatatypeState.Enabled,
                        CollectionTrigger.Periodic,
                        Volatility.Volatile,
                        TimeSpan.FromMinutes(15.0),
                        TimeSpan.FromSeconds(5.0)
                    ) {
                            Description = "Physical Disk Dynamic",
                    };

  /// <summary>
  /// Initialised from the static field, so every instance returns the same metadata object.
  /// </summary>
  public CollectionDatatypeMetadata Metadata { get; } = _metadata;

  /// <summary>
  /// Explicit interface member that returns that same object through the interface type, so callers
  /// asking through either provider interface get identical metadata.
  /// </summary>
  ICollectionDatatypeMetadata IMetadataProvider<ICollectionDatatypeMetadata>.Metadata => Metadata;
    }
}
