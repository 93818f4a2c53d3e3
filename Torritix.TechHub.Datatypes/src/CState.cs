/*
 * Holds one protocol-buffer message with seven optional fields, six nested messages and one
 * nullable double, and converts it to and from the binary wire format. Parsing enters through
 * Parser or MergeFrom(CodedInputStream); both reach InternalMergeFrom, which dispatches on each
 * wire tag. Writing goes through WriteTo into InternalWriteTo, and CalculateSize must stay in step
 * with it field by field. A null backing field means the field is absent: it is skipped when
 * writing, sizing and hashing, and it is created on demand when a merge or parse brings data for
 * it. Tags the switch does not recognize are kept in _unknownFields, so they take part in equality
 * and are written back out.
 */
using Torritix.TechHub.Datatypes;


namespace Torritix.TechHub.Datatypes;

/// <summary>
/// The debugger shows the JSON diagnostic text from ToString, and nq drops the surrounding quotes.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class CState : Google.Protobuf.IMessage<global::Torritix.TechHub.Datatypes.CState>, global::Google.Protobuf.IMessage, global::System.IEquatable<global::Torritix.TechHub.Datatypes.CState>, global::Google.Protobuf.IDeepCloneable<global::Torritix.TechHub.Datatypes.CState>, global::Google.Protobuf.IBufferMessage {
    /// <summary>
    /// Collects fields read from the wire whose tags none of the switch cases handle. It stays null
    /// until one arrives, and every use below treats null as empty.
    /// </summary>
    private global::Google.Protobuf.UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "block_category" field.</summary>
    public const int BlockCategoryFieldNumber = 1;
    /// <summary>
    /// A message field's wire tag is its field number times eight plus 2 (length-delimited), so
    /// field 1 is written and read as tag 10 and field 4 as tag 34.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.BlockCategory blockCategory_;

    /// <summary>Field number for the "blocked_residency" field.</summary>
    public const int BlockedResidencyFieldNumber = 2;
    private global::Torritix.TechHub.Datatypes.BlockedResidency blockedResidency_;

    /// <summary>Field number for the "residency" field.</summary>
    public const int ResidencyFieldNumber = 3;
    private global::Torritix.TechHub.Datatypes.Residency residency_;

    /// <summary>Field number for the "device_block_cause" field.</summary>
    public const int DeviceBlockCauseFieldNumber = 4;
    private global::Torritix.TechHub.Datatypes.DeviceBlockCause deviceBlockCause_;

    /// <summary>
    /// The shared parser's factory hands it a fresh empty CState for each parse, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly global::Google.Protobuf.MessageParser<global::Torritix.TechHub.Datatypes.CState> _parser
        = new global::Google.Protobuf.MessageParser<global::Torritix.TechHub.Datatypes.CState>(() => new global::Torritix.TechHub.Datatypes.CState());

    /// <summary>
    /// Field 5 is carried as a wrapper message around a double rather than as a bare double, which
    /// lets null stand for absent separately from 0. Its full tag is 42, that is 5 * 8 + 2.
    /// </summary>
    private static readonly global::Google.Protobuf.FieldCodec<double?> _single_llcFlushedResidency_codec
        = global::Google.Protobuf.FieldCodec.ForStructWrapper<double>(42);

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<global::Torritix.TechHub.Datatypes.CState> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Returns entry 7 (zero-based) in the message list of CpuPowerDataReflection's file
      // descriptor.
      get { return global::Torritix.TechHub.Datatypes.CpuPowerDataReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CState() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CState(global::Torritix.TechHub.Datatypes.CState other) : this() {
      // Deep copy: each nested message is cloned, so later changes to the copy's sub-messages do
      // not reach other. A null stays null.
      blockCategory_ = other.blockCategory_ != null ? other.blockCategory_.Clone() : null;
      blockedResidency_ = other.blockedResidency_ != null ? other.blockedResidency_.Clone() : null;
      residency_ = other.residency_ != null ? other.residency_.Clone() : null;
      deviceBlockCause_ = other.deviceBlockCause_ != null ? other.deviceBlockCause_.Clone() : null;
      // A nullable double is a value type, so plain assignment copies it.
      LlcFlushedResidency = other.LlcFlushedResidency;
      latencyTolerance_ = other.latencyTolerance_ != null ? other.latencyTolerance_.Clone() : null;
      wakeSource_ = other.wakeSource_ != null ? other.wakeSource_.Clone() : null;
      // Unknown fields are cloned as well, so the copy writes out the same bytes as the source.
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.CState Clone() {
      // Delegates to the copy constructor, so the clone is deep.
      return new global::Torritix.TechHub.Datatypes.CState(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.BlockCategory BlockCategory {
      get { return blockCategory_; }
      set {
        // Setters accept null without a check. Assigning null clears the field, which is then left
        // out of writing, sizing, hashing and merging.
        blockCategory_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.BlockedResidency BlockedResidency {
      get { return blockedResidency_; }
      set {
        blockedResidency_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.Residency Residency {
      get { return residency_; }
      set {
        residency_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DeviceBlockCause DeviceBlockCause {
      get { return deviceBlockCause_; }
      set {
        deviceBlockCause_ = value;
      }
    }

    /// <summary>Field number for the "llc_flushed_residency" field.</summary>
    public const int LlcFlushedResidencyFieldNumber = 5;
    /// <summary>
    /// Null means field 5 is absent. Any double, including 0, means it is present and will be
    /// written.
    /// </summary>
    private double? llcFlushedResidency_;
    /// <summary>
    /// llc_flushed_residency = 5;
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double? LlcFlushedResidency {
      get { return llcFlushedResidency_; }
      set {
        llcFlushedResidency_ = value;
      }
    }

    /// <summary>Field number for the "latency_tolerance" field.</summary>
    public const int LatencyToleranceFieldNumber = 6;
    private global::Torritix.TechHub.Datatypes.LatencyTolerance latencyTolerance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.LatencyTolerance LatencyTolerance {
      get { return latencyTolerance_; }
      set {
        latencyTolerance_ = value;
      }
    }

    /// <summary>Field number for the "wake_source" field.</summary>
    public const int WakeSourceFieldNumber = 7;
    private global::Torritix.TechHub.Datatypes.WakeSource wakeSource_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.WakeSource WakeSource {
      get { return wakeSource_; }
      set {
        wakeSource_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A null or non-CState argument becomes null through the as cast, and the typed overload
      // returns false for it.
      return Equals(other as global::Torritix.TechHub.Datatypes.CState);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(global::Torritix.TechHub.Datatypes.CState other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nested messages are compared through object.Equals, which is null-safe and calls the
      // sub-message's own Equals when both sides are set.
      if (!object.Equals(BlockCategory, other.BlockCategory)) return false;
      if (!object.Equals(BlockedResidency, other.BlockedResidency)) return false;
      if (!object.Equals(Residency, other.Residency)) return false;
      if (!object.Equals(DeviceBlockCause, other.DeviceBlockCause)) return false;
      // Compares the doubles by bit pattern rather than with ==. Two NaNs with the same bits are
      // therefore equal, 0.0 and -0.0 are not, and two nulls are equal.
      if (!global::Google.Protobuf.Collections.ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(LlcFlushedResidency, other.LlcFlushedResidency)) return false;
      if (!object.Equals(LatencyTolerance, other.LatencyTolerance)) return false;
      if (!object.Equals(WakeSource, other.WakeSource)) return false;
      // Unknown fields must match too, so two messages with identical known fields can still
      // differ.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present field; absent fields add nothing. Every
      // field Equals compares is mixed in, so equal messages hash alike.
      int hash = 1;
      if (blockCategory_ != null) hash ^= BlockCategory.GetHashCode();
      if (blockedResidency_ != null) hash ^= BlockedResidency.GetHashCode();
      if (residency_ != null) hash ^= Residency.GetHashCode();
      if (deviceBlockCause_ != null) hash ^= DeviceBlockCause.GetHashCode();
      // Uses the same bitwise comparer as Equals, so NaN and signed-zero cases hash consistently
      // with equality.
      if (llcFlushedResidency_ != null) hash ^= global::Google.Protobuf.Collections.ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(LlcFlushedResidency);
      if (latencyTolerance_ != null) hash ^= LatencyTolerance.GetHashCode();
      if (wakeSource_ != null) hash ^= WakeSource.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which the DebuggerDisplay attribute also uses.
      return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(global::Google.Protobuf.CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through IBufferMessage.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output) {
      // Fields go out in field-number order, each as a one-byte tag followed by the
      // length-prefixed sub-message. For example, BlockCategory is written as tag 10, then its
      // length, then its bytes.
      if (blockCategory_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(BlockCategory);
      }
      if (blockedResidency_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(BlockedResidency);
      }
      if (residency_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Residency);
      }
      if (deviceBlockCause_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(DeviceBlockCause);
      }
      // The codec writes tag 42 and the wrapper message itself, so no WriteRawTag call precedes
      // it.
      if (llcFlushedResidency_ != null) {
        _single_llcFlushedResidency_codec.WriteTagAndValue(ref output, LlcFlushedResidency);
      }
      if (latencyTolerance_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(LatencyTolerance);
      }
      if (wakeSource_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(WakeSource);
      }
      // Unknown fields are written last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo field for field, because this size becomes the length prefix
      // when the message is nested inside another.
      int size = 0;
      if (blockCategory_ != null) {
        // The 1 is the tag byte: tags 10 through 58 are below 128 and fit in one varint byte.
        // ComputeMessageSize adds the length prefix to the sub-message's own size.
        size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(BlockCategory);
      }
      if (blockedResidency_ != null) {
        size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(BlockedResidency);
      }
      if (residency_ != null) {
        size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(Residency);
      }
      if (deviceBlockCause_ != null) {
        size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(DeviceBlockCause);
      }
      if (llcFlushedResidency_ != null) {
        // The codec's size already includes tag 42 and the wrapper's length prefix, so no extra 1
        // is added.
        size += _single_llcFlushedResidency_codec.CalculateSizeWithTag(LlcFlushedResidency);
      }
      if (latencyTolerance_ != null) {
        size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(LatencyTolerance);
      }
      if (wakeSource_ != null) {
        size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(WakeSource);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Torritix.TechHub.Datatypes.CState other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Nested messages are merged into, not replaced. A missing local one is first created empty,
      // then other's set fields are merged in, so fields set only on this side survive.
      if (other.blockCategory_ != null) {
        if (blockCategory_ == null) {
          BlockCategory = new global::Torritix.TechHub.Datatypes.BlockCategory();
        }
        BlockCategory.MergeFrom(other.BlockCategory);
      }
      if (other.blockedResidency_ != null) {
        if (blockedResidency_ == null) {
          BlockedResidency = new global::Torritix.TechHub.Datatypes.BlockedResidency();
        }
        BlockedResidency.MergeFrom(other.BlockedResidency);
      }
      if (other.residency_ != null) {
        if (residency_ == null) {
          Residency = new global::Torritix.TechHub.Datatypes.Residency();
        }
        Residency.MergeFrom(other.Residency);
      }
      if (other.deviceBlockCause_ != null) {
        if (deviceBlockCause_ == null) {
          DeviceBlockCause = new global::Torritix.TechHub.Datatypes.DeviceBlockCause();
        }
        DeviceBlockCause.MergeFrom(other.DeviceBlockCause);
      }
      if (other.llcFlushedResidency_ != null) {
        // The double is overwritten only when this side has no value or other's value is nonzero.
        // Local 3.5 merged with other 0.0 stays 3.5, local 3.5 with other 1.25 becomes 1.25, and
        // local null with other 0.0 becomes 0.0.
        if (llcFlushedResidency_ == null || other.LlcFlushedResidency != 0D) {
          LlcFlushedResidency = other.LlcFlushedResidency;
        }
      }
      if (other.latencyTolerance_ != null) {
        if (latencyTolerance_ == null) {
          LatencyTolerance = new global::Torritix.TechHub.Datatypes.LatencyTolerance();
        }
        LatencyTolerance.MergeFrom(other.LatencyTolerance);
      }
      if (other.wakeSource_ != null) {
        if (wakeSource_ == null) {
          WakeSource = new global::Torritix.TechHub.Datatypes.WakeSource();
        }
        WakeSource.MergeFrom(other.WakeSource);
      }
      // The two unknown-field sets are combined rather than one replacing the other.
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Google.Protobuf.CodedInputStream input) {
      // ReadRawMessage routes to InternalMergeFrom, and the input is merged into the current
      // contents rather than replacing them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Each iteration handles one
      // field occurrence.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not listed below, including a known field number that arrives with a
            // different wire type, is stored in _unknownFields rather than dropped.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the same field occurs more than once in the input, the later occurrence is merged
            // into the message already built, just as MergeFrom(CState) does.
            if (blockCategory_ == null) {
              BlockCategory = new global::Torritix.TechHub.Datatypes.BlockCategory();
            }
            input.ReadMessage(BlockCategory);
            break;
          }
          case 18: {
            if (blockedResidency_ == null) {
              BlockedResidency = new global::Torritix.TechHub.Datatypes.BlockedResidency();
            }
            input.ReadMessage(BlockedResidency);
            break;
          }
          case 26: {
            if (residency_ == null) {
              Residency = new global::Torritix.TechHub.Datatypes.Residency();
            }
            input.ReadMessage(Residency);
            break;
          }
          case 34: {
            if (deviceBlockCause_ == null) {
              DeviceBlockCause = new global::Torritix.TechHub.Datatypes.DeviceBlockCause();
            }
            input.ReadMessage(DeviceBlockCause);
            break;
          }
          case 42: {
            // The codec reads the whole length-delimited wrapper and returns its inner double.
            double? value = _single_llcFlushedResidency_codec.Read(ref input);
            // Follows the same rule as MergeFrom: a decoded 0 fills only an empty field. With 2.0
            // already set, a later occurrence carrying 0 leaves 2.0, while one carrying 4.0
            // replaces it.
            if (llcFlushedResidency_ == null || value != 0D) {
              LlcFlushedResidency = value;
            }
            break;
          }
          case 50: {
            if (latencyTolerance_ == null) {
              LatencyTolerance = new global::Torritix.TechHub.Datatypes.LatencyTolerance();
            }
            input.ReadMessage(LatencyTolerance);
            break;
          }
          // WakeSource, field 7, is the highest field number this message knows; higher numbers
          // fall to the default case.
          case 58: {
            if (wakeSource_ == null) {
              WakeSource = new global::Torritix.TechHub.Datatypes.WakeSource();
            }
            input.ReadMessage(WakeSource);
            break;
          }
        }
      }
    }
}
