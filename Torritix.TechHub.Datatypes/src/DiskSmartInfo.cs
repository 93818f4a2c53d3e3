/*
 * Defines two Protocol Buffers message types in which every field is an optional boolean: one has
 * six flags and the other has three. Each flag is held as bool?, so null means the field is absent
 * rather than false. WriteTo hands off to the buffer-based InternalWriteTo to produce wire bytes,
 * and CalculateSize walks the same presence checks so the predicted length matches what is
 * written. Reading goes through the static Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which fills the flags and keeps unrecognized fields so they survive a round
 * trip. Both merge paths share one rule: an incoming value replaces the current one only when the
 * current one is absent or the incoming one is true.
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
  /// Six independent optional flags with field numbers 1 to 6; no flag depends on another, and a
  /// fresh instance has all six absent. The debugger display shows the JSON text from ToString.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class NvmeCriticalWarning : pb::IMessage<NvmeCriticalWarning>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all callers; the factory gives the parser an empty instance, which the parser then
    /// fills through the merge path, so parsing starts from all-absent flags.
    /// </summary>
    private static readonly pb::MessageParser<NvmeCriticalWarning> _parser = new pb::MessageParser<NvmeCriticalWarning>(() => new NvmeCriticalWarning());
    /// <summary>
    /// Holds fields read from the wire whose tags this type does not recognize. It stays null until
    /// the first such field arrives, and it is written back, sized, hashed and compared along with
    /// the known flags.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<NvmeCriticalWarning> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message by its position in the DiskSmartInfoReflection file descriptor's
      // message list, so the index must stay in step with the order of message declarations there;
      // a shifted list would return another message's metadata.
      get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member that returns the same static descriptor, so code holding only an
      // IMessage reaches identical metadata.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeCriticalWarning() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeCriticalWarning(NvmeCriticalWarning other) : this() {
      lowAvailableSpace_ = other.lowAvailableSpace_;
      outOfTemperatureThreshold_ = other.outOfTemperatureThreshold_;
      degradedReliability_ = other.degradedReliability_;
      readOnly_ = other.readOnly_;
      failedVolatileMemoryBackupDevice_ = other.failedVolatileMemoryBackupDevice_;
      unreliablePersistentMemoryRegion_ = other.unreliablePersistentMemoryRegion_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeCriticalWarning Clone() {
      // Returns an independent copy through the copy constructor above.
      return new NvmeCriticalWarning(this);
    }

    /// <summary>Field number for the "low_available_space" field.</summary>
    public const int LowAvailableSpaceFieldNumber = 1;
    /// <summary>
    /// Null means the flag was never set or read, which is distinct from false; the setter stores
    /// whatever it is given, so assigning null clears the flag.
    /// </summary>
    private bool? lowAvailableSpace_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? LowAvailableSpace {
      get { return lowAvailableSpace_; }
      set {
        lowAvailableSpace_ = value;
      }
    }

    /// <summary>Field number for the "out_of_temperature_threshold" field.</summary>
    public const int OutOfTemperatureThresholdFieldNumber = 2;
    private bool? outOfTemperatureThreshold_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? OutOfTemperatureThreshold {
      get { return outOfTemperatureThreshold_; }
      set {
        outOfTemperatureThreshold_ = value;
      }
    }

    /// <summary>Field number for the "degraded_reliability" field.</summary>
    public const int DegradedReliabilityFieldNumber = 3;
    private bool? degradedReliability_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? DegradedReliability {
      get { return degradedReliability_; }
      set {
        degradedReliability_ = value;
      }
    }

    /// <summary>Field number for the "read_only" field.</summary>
    public const int ReadOnlyFieldNumber = 4;
    private bool? readOnly_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? ReadOnly {
      get { return readOnly_; }
      set {
        readOnly_ = value;
      }
    }

    /// <summary>Field number for the "failed_volatile_memory_backup_device" field.</summary>
    public const int FailedVolatileMemoryBackupDeviceFieldNumber = 5;
    private bool? failedVolatileMemoryBackupDevice_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? FailedVolatileMemoryBackupDevice {
      get { return failedVolatileMemoryBackupDevice_; }
      set {
        failedVolatileMemoryBackupDevice_ = value;
      }
    }

    /// <summary>Field number for the "unreliable_persistent_memory_region" field.</summary>
    public const int UnreliablePersistentMemoryRegionFieldNumber = 6;
    private bool? unreliablePersistentMemoryRegion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? UnreliablePersistentMemoryRegion {
      get { return unreliablePersistentMemoryRegion_; }
      set {
        unreliablePersistentMemoryRegion_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not an NvmeCriticalWarning, including null, becomes null through the as
      // cast and so compares unequal.
      return Equals(other as NvmeCriticalWarning);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(NvmeCriticalWarning other) {
      // A null argument is never equal, and the same reference is always equal, without looking at
      // any field.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lifted comparison on bool? treats absent and false as different: null against false counts
      // as not equal, so a message with LowAvailableSpace unset never equals one where it is
      // false.
      if (LowAvailableSpace != other.LowAvailableSpace) return false;
      if (OutOfTemperatureThreshold != other.OutOfTemperatureThreshold) return false;
      if (DegradedReliability != other.DegradedReliability) return false;
      if (ReadOnly != other.ReadOnly) return false;
      if (FailedVolatileMemoryBackupDevice != other.FailedVolatileMemoryBackupDevice) return false;
      if (UnreliablePersistentMemoryRegion != other.UnreliablePersistentMemoryRegion) return false;
      // Unknown fields count too, so two messages with the same flags but different unrecognized
      // wire data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present flag, where a bool hashes to 1 for true
      // and 0 for false. With only LowAvailableSpace = true and ReadOnly = false set, the hash is
      // 1 ^ 1 ^ 0 = 0. Absent flags leave the hash untouched, so equal messages always hash the
      // same.
      int hash = 1;
      if (lowAvailableSpace_ != null) hash ^= LowAvailableSpace.GetHashCode();
      if (outOfTemperatureThreshold_ != null) hash ^= OutOfTemperatureThreshold.GetHashCode();
      if (degradedReliability_ != null) hash ^= DegradedReliability.GetHashCode();
      if (readOnly_ != null) hash ^= ReadOnly.GetHashCode();
      if (failedVolatileMemoryBackupDevice_ != null) hash ^= FailedVolatileMemoryBackupDevice.GetHashCode();
      if (unreliablePersistentMemoryRegion_ != null) hash ^= UnreliablePersistentMemoryRegion.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON through the protobuf JsonFormatter; the class's
      // debugger display uses this text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Delegates to WriteRawMessage, which calls back into InternalWriteTo below through the
      // IBufferMessage interface.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes present flags in ascending field-number order, each as its tag followed by the
      // wrapped bool; absent flags produce no bytes.
      if (lowAvailableSpace_ != null) {
        _single_lowAvailableSpace_codec.WriteTagAndValue(ref output, LowAvailableSpace);
      }
      if (outOfTemperatureThreshold_ != null) {
        _single_outOfTemperatureThreshold_codec.WriteTagAndValue(ref output, OutOfTemperatureThreshold);
      }
      if (degradedReliability_ != null) {
        _single_degradedReliability_codec.WriteTagAndValue(ref output, DegradedReliability);
      }
      if (readOnly_ != null) {
        _single_readOnly_codec.WriteTagAndValue(ref output, ReadOnly);
      }
      if (failedVolatileMemoryBackupDevice_ != null) {
        _single_failedVolatileMemoryBackupDevice_codec.WriteTagAndValue(ref output, FailedVolatileMemoryBackupDevice);
      }
      if (unreliablePersistentMemoryRegion_ != null) {
        _single_unreliablePersistentMemoryRegion_codec.WriteTagAndValue(ref output, UnreliablePersistentMemoryRegion);
      }
      // Unknown fields are written last, after all known flags, so data this type does not
      // recognize is passed on unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo exactly, with the same presence tests, so the length computed
      // here equals the bytes written. A field added to one method but not the other would make
      // nested length prefixes wrong.
      int size = 0;
      if (lowAvailableSpace_ != null) {
        size += _single_lowAvailableSpace_codec.CalculateSizeWithTag(LowAvailableSpace);
      }
      if (outOfTemperatureThreshold_ != null) {
        size += _single_outOfTemperatureThreshold_codec.CalculateSizeWithTag(OutOfTemperatureThreshold);
      }
      if (degradedReliability_ != null) {
        size += _single_degradedReliability_codec.CalculateSizeWithTag(DegradedReliability);
      }
      if (readOnly_ != null) {
        size += _single_readOnly_codec.CalculateSizeWithTag(ReadOnly);
      }
      if (failedVolatileMemoryBackupDevice_ != null) {
        size += _single_failedVolatileMemoryBackupDevice_codec.CalculateSizeWithTag(FailedVolatileMemoryBackupDevice);
      }
      if (unreliablePersistentMemoryRegion_ != null) {
        size += _single_unreliablePersistentMemoryRegion_codec.CalculateSizeWithTag(UnreliablePersistentMemoryRegion);
      }
      // Counts preserved unknown fields, because InternalWriteTo emits them too.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(NvmeCriticalWarning other) {
      // Merging from null does nothing and leaves this message as it was.
      if (other == null) {
        return;
      }
      if (other.lowAvailableSpace_ != null) {
        // Overwrites when this flag is absent or the incoming flag is true, and an incoming false
        // never replaces a value already set. With this = true and other = false the result stays
        // true, this = null and other = false gives false, and a flag absent in other is skipped
        // entirely.
        if (lowAvailableSpace_ == null || other.LowAvailableSpace != false) {
          LowAvailableSpace = other.LowAvailableSpace;
        }
      }
      if (other.outOfTemperatureThreshold_ != null) {
        if (outOfTemperatureThreshold_ == null || other.OutOfTemperatureThreshold != false) {
          OutOfTemperatureThreshold = other.OutOfTemperatureThreshold;
        }
      }
      if (other.degradedReliability_ != null) {
        if (degradedReliability_ == null || other.DegradedReliability != false) {
          DegradedReliability = other.DegradedReliability;
        }
      }
      if (other.readOnly_ != null) {
        if (readOnly_ == null || other.ReadOnly != false) {
          ReadOnly = other.ReadOnly;
        }
      }
      if (other.failedVolatileMemoryBackupDevice_ != null) {
        if (failedVolatileMemoryBackupDevice_ == null || other.FailedVolatileMemoryBackupDevice != false) {
          FailedVolatileMemoryBackupDevice = other.FailedVolatileMemoryBackupDevice;
        }
      }
      if (other.unreliablePersistentMemoryRegion_ != null) {
        if (unreliablePersistentMemoryRegion_ == null || other.UnreliablePersistentMemoryRegion != false) {
          UnreliablePersistentMemoryRegion = other.UnreliablePersistentMemoryRegion;
        }
      }
      // Combines other's unknown fields with this message's, creating the set if this message had
      // none.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to ReadRawMessage, which drives InternalMergeFrom below; existing flags are
      // merged into, not cleared first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until ReadTag returns 0, which marks the end of the input or of the current
      // length limit.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          // Any tag not listed below, including a known field number sent with a different wire
          // type, is kept in the unknown-field set instead of being dropped.
          default:
            // Reads the field's payload according to the wire type in its tag and adds it to the
            // set, creating the set on first use.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each tag is the field number times 8 plus wire type 2, because wrapped values travel
          // as length-delimited nested messages: field 1 gives 1 * 8 + 2 = 10, and field 6 gives 6
          // * 8 + 2 = 50.
          case 10: {
            bool? value = _single_lowAvailableSpace_codec.Read(ref input);
            // Same rule as MergeFrom(other): a repeated field on the wire replaces the stored
            // value only if nothing is stored yet or the new value is true, so reading true and
            // then false for this field leaves true.
            if (lowAvailableSpace_ == null || value != false) {
              LowAvailableSpace = value;
            }
            break;
          }
          case 18: {
            bool? value = _single_outOfTemperatureThreshold_codec.Read(ref input);
            if (outOfTemperatureThreshold_ == null || value != false) {
              OutOfTemperatureThreshold = value;
            }
            break;
          }
          case 26: {
            bool? value = _single_degradedReliability_codec.Read(ref input);
            if (degradedReliability_ == null || value != false) {
              DegradedReliability = value;
            }
            break;
          }
          // Field 4, tag 4 * 8 + 2 = 34, handled by the same absent-or-true rule as the cases
          // above.
          case 34: {
            bool? value = _single_readOnly_codec.Read(ref input);
            if (readOnly_ == null || value != false) {
              ReadOnly = value;
            }
            break;
          }
          case 42: {
            bool? value = _single_failedVolatileMemoryBackupDevice_codec.Read(ref input);
            if (failedVolatileMemoryBackupDevice_ == null || value != false) {
              FailedVolatileMemoryBackupDevice = value;
            }
            break;
          }
          case 50: {
            bool? value = _single_unreliablePersistentMemoryRegion_codec.Read(ref input);
            if (unreliablePersistentMemoryRegion_ == null || value != false) {
              UnreliablePersistentMemoryRegion = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Wrapped-bool codecs, each built with its field's full tag. The same codec writes, sizes and
    /// reads its field, so the tag and encoding agree across all three paths.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_lowAvailableSpace_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
    private static readonly pb::FieldCodec<bool?> _single_outOfTemperatureThreshold_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
    private static readonly pb::FieldCodec<bool?> _single_degradedReliability_codec = pb::FieldCodec.ForStructWrapper<bool>(26);
    private static readonly pb::FieldCodec<bool?> _single_readOnly_codec = pb::FieldCodec.ForStructWrapper<bool>(34);
    private static readonly pb::FieldCodec<bool?> _single_failedVolatileMemoryBackupDevice_codec = pb::FieldCodec.ForStructWrapper<bool>(42);
    /// <summary>
    /// Tags 10 through 50 must match the case labels in InternalMergeFrom; changing one without the
    /// other would send that field into the unknown set.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_unreliablePersistentMemoryRegion_codec = pb::FieldCodec.ForStructWrapper<bool>(50);
  }

  /// <summary>
  /// Three optional flags with field numbers 1 to 3, following the same absent-versus-false, merge
  /// and wire rules as NvmeCriticalWarning.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class NvmeEnduranceGroupCriticalWarningSummary : pb::IMessage<NvmeEnduranceGroupCriticalWarningSummary>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Parses into a fresh instance whose three flags all start absent.
    /// </summary>
    private static readonly pb::MessageParser<NvmeEnduranceGroupCriticalWarningSummary> _parser = new pb::MessageParser<NvmeEnduranceGroupCriticalWarningSummary>(() => new NvmeEnduranceGroupCriticalWarningSummary());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<NvmeEnduranceGroupCriticalWarningSummary> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the entry after NvmeCriticalWarning in the descriptor's message list, so it depends
      // on declaration order in the same way.
      get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeEnduranceGroupCriticalWarningSummary() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeEnduranceGroupCriticalWarningSummary(NvmeEnduranceGroupCriticalWarningSummary other) : this() {
      // Copies the three flags by value and clones the unknown fields so the copy is independent
      // of the source.
      lowAvailableSpareCapacity_ = other.lowAvailableSpareCapacity_;
      degradedReliability_ = other.degradedReliability_;
      readOnly_ = other.readOnly_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmeEnduranceGroupCriticalWarningSummary Clone() {
      return new NvmeEnduranceGroupCriticalWarningSummary(this);
    }

    /// <summary>Field number for the "low_available_spare_capacity" field.</summary>
    public const int LowAvailableSpareCapacityFieldNumber = 1;
    /// <summary>
    /// As in the other type, null marks the flag as absent rather than false.
    /// </summary>
    private bool? lowAvailableSpareCapacity_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? LowAvailableSpareCapacity {
      get { return lowAvailableSpareCapacity_; }
      set {
        lowAvailableSpareCapacity_ = value;
      }
    }

    /// <summary>Field number for the "degraded_reliability" field.</summary>
    public const int DegradedReliabilityFieldNumber = 2;
    private bool? degradedReliability_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? DegradedReliability {
      get { return degradedReliability_; }
      set {
        degradedReliability_ = value;
      }
    }

    /// <summary>Field number for the "read_only" field.</summary>
    public const int ReadOnlyFieldNumber = 3;
    private bool? readOnly_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? ReadOnly {
      get { return readOnly_; }
      set {
        readOnly_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-matching type or null becomes null through the cast and compares unequal.
      return Equals(other as NvmeEnduranceGroupCriticalWarningSummary);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(NvmeEnduranceGroupCriticalWarningSummary other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Null and false differ here too, so an unset flag never matches an explicit false.
      if (LowAvailableSpareCapacity != other.LowAvailableSpareCapacity) return false;
      if (DegradedReliability != other.DegradedReliability) return false;
      if (ReadOnly != other.ReadOnly) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // With all three flags present and true, the hash is 1 ^ 1 ^ 1 ^ 1 = 0; with all three
      // false, it stays at the starting value 1.
      int hash = 1;
      if (lowAvailableSpareCapacity_ != null) hash ^= LowAvailableSpareCapacity.GetHashCode();
      if (degradedReliability_ != null) hash ^= DegradedReliability.GetHashCode();
      if (readOnly_ != null) hash ^= ReadOnly.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Wire order is field 1, then 2, then 3, then unknown fields, matching the sizes summed in
      // CalculateSize.
      if (lowAvailableSpareCapacity_ != null) {
        _single_lowAvailableSpareCapacity_codec.WriteTagAndValue(ref output, LowAvailableSpareCapacity);
      }
      if (degradedReliability_ != null) {
        _single_degradedReliability_codec.WriteTagAndValue(ref output, DegradedReliability);
      }
      if (readOnly_ != null) {
        _single_readOnly_codec.WriteTagAndValue(ref output, ReadOnly);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Uses the same presence checks as InternalWriteTo so the size matches the written bytes.
      int size = 0;
      if (lowAvailableSpareCapacity_ != null) {
        size += _single_lowAvailableSpareCapacity_codec.CalculateSizeWithTag(LowAvailableSpareCapacity);
      }
      if (degradedReliability_ != null) {
        size += _single_degradedReliability_codec.CalculateSizeWithTag(DegradedReliability);
      }
      if (readOnly_ != null) {
        size += _single_readOnly_codec.CalculateSizeWithTag(ReadOnly);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(NvmeEnduranceGroupCriticalWarningSummary other) {
      // A null source is a no-op.
      if (other == null) {
        return;
      }
      if (other.lowAvailableSpareCapacity_ != null) {
        // An incoming true always wins, and an incoming false only fills a flag that is still
        // absent. For example, merging a source with ReadOnly = false into a target with ReadOnly
        // = true keeps true.
        if (lowAvailableSpareCapacity_ == null || other.LowAvailableSpareCapacity != false) {
          LowAvailableSpareCapacity = other.LowAvailableSpareCapacity;
        }
      }
      if (other.degradedReliability_ != null) {
        if (degradedReliability_ == null || other.DegradedReliability != false) {
          DegradedReliability = other.DegradedReliability;
        }
      }
      if (other.readOnly_ != null) {
        if (readOnly_ == null || other.ReadOnly != false) {
          ReadOnly = other.ReadOnly;
        }
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops until ReadTag yields 0; unrecognized tags fall to the default branch and are kept
      // for round-tripping.
      while ((tag = input.ReadTag()) != 0) {
        switch (tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 10 is field 1 with wire type 2, from 1 * 8 + 2; tags 18 and 26 are fields 2 and 3
          // in the same way.
          case 10: {
            bool? value = _single_lowAvailableSpareCapacity_codec.Read(ref input);
            // Later occurrences on the wire can turn the flag to true but cannot turn a stored
            // value to false.
            if (lowAvailableSpareCapacity_ == null || value != false) {
              LowAvailableSpareCapacity = value;
            }
            break;
          }
          case 18: {
            bool? value = _single_degradedReliability_codec.Read(ref input);
            if (degradedReliability_ == null || value != false) {
              DegradedReliability = value;
            }
            break;
          }
          // Field 3, read and kept under the same absent-or-true rule.
          case 26: {
            bool? value = _single_readOnly_codec.Read(ref input);
            if (readOnly_ == null || value != false) {
              ReadOnly = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Tags 10, 18 and 26 must match the case labels in InternalMergeFrom; changing one without the
    /// other would send that field into the unknown set.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_lowAvailableSpareCapacity_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
    private static readonly pb::FieldCodec<bool?> _single_degradedReliability_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
    private static readonly pb::FieldCodec<bool?> _single_readOnly_codec = pb::FieldCodec.ForStructWrapper<bool>(26);
  }

  #endregion

}

#endregion Designer generated code
