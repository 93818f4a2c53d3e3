/*
 * Holds one processor's performance readings as a protobuf message in which every value is
 * optional: a name and twelve unsigned integer readings. Each is stored as a nullable field, so an
 * unset reading stays distinct from zero. Serialization runs from WriteTo into InternalWriteTo,
 * and CalculateSize repeats the same field checks so the predicted length matches the bytes
 * written. Parsing goes through Parser or MergeFrom(CodedInputStream) into InternalMergeFrom,
 * which routes each tag to its field codec and keeps unrecognised tags in _unknownFields. Equals,
 * GetHashCode, the copy constructor and MergeFrom(other) all walk the same thirteen fields plus
 * the unknown-field set.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace Torritix.TechHub.Datatypes {

  #region Messages
  /// <summary>
  /// The debugger shows the JSON from ToString, without surrounding quotes because of the nq
  /// specifier.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ProcessorPerformance : pb::IMessage<ProcessorPerformance>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by every caller; its factory builds a fresh empty instance for each parse, which
    /// InternalMergeFrom then fills tag by tag.
    /// </summary>
    private static readonly pb::MessageParser<ProcessorPerformance> _parser = new pb::MessageParser<ProcessorPerformance>(() => new ProcessorPerformance());
    /// <summary>
    /// Stays null until a tag not listed in InternalMergeFrom is read, or another message's set is
    /// merged in, which is why every use below checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 1;
    /// <summary>
    /// The tag packs field number and wire type as (number &lt;&lt; 3) | 2, so field 1 with
    /// length-delimited wire type 2 gives 10. The codec reads and writes the value inside a string
    /// wrapper message, which lets null mean absent.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    /// <summary>
    /// Null means the field is absent and is skipped on write; an empty string is a present value
    /// and is written.
    /// </summary>
    private string name_;
    public string Name {
      get { return name_; }
      set {
        name_ = value;
      }
    }
    /// <summary>Field number for the "percentC1Time" field.</summary>
    public const int PercentC1TimeFieldNumber = 2;
    /// <summary>
    /// Same tag rule: (2 &lt;&lt; 3) | 2 = 18. Each ulong field below uses a wrapper codec built
    /// the same way, and its tag must match its case label in InternalMergeFrom.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_percentC1Time_codec = pb::FieldCodec.ForStructWrapper<ulong>(18);
    /// <summary>
    /// Null means not reported, while zero is a reported reading; Equals, the write path and the
    /// hash all keep the two apart.
    /// </summary>
    private ulong? percentC1Time_;
    public ulong? PercentC1Time {
      get { return percentC1Time_; }
      set {
        percentC1Time_ = value;
      }
    }
    /// <summary>Field number for the "percentC2Time" field.</summary>
    public const int PercentC2TimeFieldNumber = 3;
    private static readonly pb::FieldCodec<ulong?> _single_percentC2Time_codec = pb::FieldCodec.ForStructWrapper<ulong>(26);
    private ulong? percentC2Time_;
    public ulong? PercentC2Time {
      get { return percentC2Time_; }
      set {
        percentC2Time_ = value;
      }
    }
    /// <summary>Field number for the "percentC3Time" field.</summary>
    public const int PercentC3TimeFieldNumber = 4;
    private static readonly pb::FieldCodec<ulong?> _single_percentC3Time_codec = pb::FieldCodec.ForStructWrapper<ulong>(34);
    private ulong? percentC3Time_;
    public ulong? PercentC3Time {
      get { return percentC3Time_; }
      set {
        percentC3Time_ = value;
      }
    }
    /// <summary>Field number for the "percentIdleTime" field.</summary>
    public const int PercentIdleTimeFieldNumber = 5;
    private static readonly pb::FieldCodec<ulong?> _single_percentIdleTime_codec = pb::FieldCodec.ForStructWrapper<ulong>(42);
    private ulong? percentIdleTime_;
    public ulong? PercentIdleTime {
      get { return percentIdleTime_; }
      set {
        percentIdleTime_ = value;
      }
    }
    /// <summary>Field number for the "percentProcessorTime" field.</summary>
    public const int PercentProcessorTimeFieldNumber = 6;
    private static readonly pb::FieldCodec<ulong?> _single_percentProcessorTime_codec = pb::FieldCodec.ForStructWrapper<ulong>(50);
    private ulong? percentProcessorTime_;
    public ulong? PercentProcessorTime {
      get { return percentProcessorTime_; }
      set {
        percentProcessorTime_ = value;
      }
    }
    /// <summary>Field number for the "currentClockSpeedMHz" field.</summary>
    public const int CurrentClockSpeedMHzFieldNumber = 7;
    /// <summary>
    /// The only uint field: (7 &lt;&lt; 3) | 2 = 58, matching case 58 in InternalMergeFrom, where
    /// its value is read as uint? rather than ulong?.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_currentClockSpeedMHz_codec = pb::FieldCodec.ForStructWrapper<uint>(58);
    private uint? currentClockSpeedMHz_;
    public uint? CurrentClockSpeedMHz {
      get { return currentClockSpeedMHz_; }
      set {
        currentClockSpeedMHz_ = value;
      }
    }
    /// <summary>Field number for the "coreParking" field.</summary>
    public const int CoreParkingFieldNumber = 8;
    private static readonly pb::FieldCodec<ulong?> _single_coreParking_codec = pb::FieldCodec.ForStructWrapper<ulong>(66);
    private ulong? coreParking_;
    public ulong? CoreParking {
      get { return coreParking_; }
      set {
        coreParking_ = value;
      }
    }
    /// <summary>Field number for the "percentInterruptsPerSecond" field.</summary>
    public const int PercentInterruptsPerSecondFieldNumber = 9;
    private static readonly pb::FieldCodec<ulong?> _single_percentInterruptsPerSecond_codec = pb::FieldCodec.ForStructWrapper<ulong>(74);
    private ulong? percentInterruptsPerSecond_;
    public ulong? PercentInterruptsPerSecond {
      get { return percentInterruptsPerSecond_; }
      set {
        percentInterruptsPerSecond_ = value;
      }
    }
    /// <summary>Field number for the "percentInterruptTime" field.</summary>
    public const int PercentInterruptTimeFieldNumber = 10;
    private static readonly pb::FieldCodec<ulong?> _single_percentInterruptTime_codec = pb::FieldCodec.ForStructWrapper<ulong>(82);
    private ulong? percentInterruptTime_;
    public ulong? PercentInterruptTime {
      get { return percentInterruptTime_; }
      set {
        percentInterruptTime_ = value;
      }
    }
    /// <summary>Field number for the "percentUtilization" field.</summary>
    public const int PercentUtilizationFieldNumber = 11;
    private static readonly pb::FieldCodec<ulong?> _single_percentUtilization_codec = pb::FieldCodec.ForStructWrapper<ulong>(90);
    private ulong? percentUtilization_;
    public ulong? PercentUtilization {
      get { return percentUtilization_; }
      set {
        percentUtilization_ = value;
      }
    }
    /// <summary>Field number for the "percentPerformanceLimit" field.</summary>
    public const int PercentPerformanceLimitFieldNumber = 12;
    private static readonly pb::FieldCodec<ulong?> _single_percentPerformanceLimit_codec = pb::FieldCodec.ForStructWrapper<ulong>(98);
    private ulong? percentPerformanceLimit_;
    public ulong? PercentPerformanceLimit {
      get { return percentPerformanceLimit_; }
      set {
        percentPerformanceLimit_ = value;
      }
    }
    /// <summary>Field number for the "percentProcessorPerformance" field.</summary>
    public const int PercentProcessorPerformanceFieldNumber = 13;
    /// <summary>
    /// The highest field number, 13, gives (13 &lt;&lt; 3) | 2 = 106. A new field needs its own
    /// codec, backing field and property, plus an entry in every method that walks the fields.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_percentProcessorPerformance_codec = pb::FieldCodec.ForStructWrapper<ulong>(106);
    private ulong? percentProcessorPerformance_;
    public ulong? PercentProcessorPerformance {
      get { return percentProcessorPerformance_; }
      set {
        percentProcessorPerformance_ = value;
      }
    }

    /// <summary>
    /// Entry point for parsing from bytes or streams; each parse starts from a new instance made by
    /// the factory in _parser.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ProcessorPerformance> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Returns entry 0 of the file's message list, so this depends on the order of messages in
      // the schema. Moving this message within that list changes which descriptor is returned.
      get { return global::Torritix.TechHub.Datatypes.CpuDynamicDataReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// Explicit interface member that forwards to the static Descriptor, so access through IMessage
    /// and direct static access return the same descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every field null, so a new message has a CalculateSize of 0 and writes no bytes until
    /// a property is set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProcessorPerformance() {
    }

    /// <summary>
    /// Copies each field by assignment. Strings are immutable and the rest are nullable value
    /// types, so later changes to one message's fields do not show in the other. Unknown fields are
    /// passed through UnknownFieldSet.Clone rather than assigned.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProcessorPerformance(ProcessorPerformance other) : this() {
      name_ = other.name_;
      percentC1Time_ = other.percentC1Time_;
      percentC2Time_ = other.percentC2Time_;
      percentC3Time_ = other.percentC3Time_;
      percentIdleTime_ = other.percentIdleTime_;
      percentProcessorTime_ = other.percentProcessorTime_;
      currentClockSpeedMHz_ = other.currentClockSpeedMHz_;
      coreParking_ = other.coreParking_;
      percentInterruptsPerSecond_ = other.percentInterruptsPerSecond_;
      percentInterruptTime_ = other.percentInterruptTime_;
      percentUtilization_ = other.percentUtilization_;
      percentPerformanceLimit_ = other.percentPerformanceLimit_;
      percentProcessorPerformance_ = other.percentProcessorPerformance_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProcessorPerformance Clone() {
      // Built on the copy constructor, so any field added there is covered here too.
      return new ProcessorPerformance(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast yields null for an argument of any other type, which the typed overload turns
      // into false.
      return Equals(other as ProcessorPerformance);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ProcessorPerformance other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Shortcut for comparing a message with itself, skipping the field-by-field checks.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String == compares content ordinally, and two null names count as equal.
      if (Name != other.Name) return false;
      // Lifted nullable comparison: null equals null but differs from 0, so an unset reading and a
      // zero reading make two messages unequal.
      if (PercentC1Time != other.PercentC1Time) return false;
      if (PercentC2Time != other.PercentC2Time) return false;
      if (PercentC3Time != other.PercentC3Time) return false;
      if (PercentIdleTime != other.PercentIdleTime) return false;
      if (PercentProcessorTime != other.PercentProcessorTime) return false;
      if (CurrentClockSpeedMHz != other.CurrentClockSpeedMHz) return false;
      if (CoreParking != other.CoreParking) return false;
      if (PercentInterruptsPerSecond != other.PercentInterruptsPerSecond) return false;
      if (PercentInterruptTime != other.PercentInterruptTime) return false;
      if (PercentUtilization != other.PercentUtilization) return false;
      if (PercentPerformanceLimit != other.PercentPerformanceLimit) return false;
      if (PercentProcessorPerformance != other.PercentProcessorPerformance) return false;
      // The static object.Equals treats two null unknown-field sets as equal and otherwise defers
      // to the set's own Equals.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // XORs the hash of each present field into a seed of 1, and absent fields add nothing.
      // Because it reads the same fields Equals compares, equal messages get equal hashes. For
      // example, a message with only Name set hashes to 1 ^ Name.GetHashCode().
      int hash = 1;
      if (name_ != null) hash ^= Name.GetHashCode();
      if (percentC1Time_ != null) hash ^= PercentC1Time.GetHashCode();
      if (percentC2Time_ != null) hash ^= PercentC2Time.GetHashCode();
      if (percentC3Time_ != null) hash ^= PercentC3Time.GetHashCode();
      if (percentIdleTime_ != null) hash ^= PercentIdleTime.GetHashCode();
      if (percentProcessorTime_ != null) hash ^= PercentProcessorTime.GetHashCode();
      if (currentClockSpeedMHz_ != null) hash ^= CurrentClockSpeedMHz.GetHashCode();
      if (coreParking_ != null) hash ^= CoreParking.GetHashCode();
      if (percentInterruptsPerSecond_ != null) hash ^= PercentInterruptsPerSecond.GetHashCode();
      if (percentInterruptTime_ != null) hash ^= PercentInterruptTime.GetHashCode();
      if (percentUtilization_ != null) hash ^= PercentUtilization.GetHashCode();
      if (percentPerformanceLimit_ != null) hash ^= PercentPerformanceLimit.GetHashCode();
      if (percentProcessorPerformance_ != null) hash ^= PercentProcessorPerformance.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON through the library's diagnostic formatter; the
      // DebuggerDisplay attribute on the class uses this output.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which calls InternalWriteTo below with a write context.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each only when non-null. A field set to 0 or an
      // empty string is still written, because presence here is decided by the null check and not
      // by the value.
      if (name_ != null) {
        _single_name_codec.WriteTagAndValue(ref output, Name);
      }
      if (percentC1Time_ != null) {
        _single_percentC1Time_codec.WriteTagAndValue(ref output, PercentC1Time);
      }
      if (percentC2Time_ != null) {
        _single_percentC2Time_codec.WriteTagAndValue(ref output, PercentC2Time);
      }
      if (percentC3Time_ != null) {
        _single_percentC3Time_codec.WriteTagAndValue(ref output, PercentC3Time);
      }
      if (percentIdleTime_ != null) {
        _single_percentIdleTime_codec.WriteTagAndValue(ref output, PercentIdleTime);
      }
      if (percentProcessorTime_ != null) {
        _single_percentProcessorTime_codec.WriteTagAndValue(ref output, PercentProcessorTime);
      }
      if (currentClockSpeedMHz_ != null) {
        _single_currentClockSpeedMHz_codec.WriteTagAndValue(ref output, CurrentClockSpeedMHz);
      }
      if (coreParking_ != null) {
        _single_coreParking_codec.WriteTagAndValue(ref output, CoreParking);
      }
      if (percentInterruptsPerSecond_ != null) {
        _single_percentInterruptsPerSecond_codec.WriteTagAndValue(ref output, PercentInterruptsPerSecond);
      }
      if (percentInterruptTime_ != null) {
        _single_percentInterruptTime_codec.WriteTagAndValue(ref output, PercentInterruptTime);
      }
      if (percentUtilization_ != null) {
        _single_percentUtilization_codec.WriteTagAndValue(ref output, PercentUtilization);
      }
      if (percentPerformanceLimit_ != null) {
        _single_percentPerformanceLimit_codec.WriteTagAndValue(ref output, PercentPerformanceLimit);
      }
      if (percentProcessorPerformance_ != null) {
        _single_percentProcessorPerformance_codec.WriteTagAndValue(ref output, PercentProcessorPerformance);
      }
      // Unknown fields captured while parsing are written last, so a round trip keeps data this
      // class has no property for.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must apply exactly the same null checks as InternalWriteTo, or the size computed for a
      // message would differ from the bytes actually written. A message with nothing set gives 0.
      int size = 0;
      if (name_ != null) {
        size += _single_name_codec.CalculateSizeWithTag(Name);
      }
      if (percentC1Time_ != null) {
        size += _single_percentC1Time_codec.CalculateSizeWithTag(PercentC1Time);
      }
      if (percentC2Time_ != null) {
        size += _single_percentC2Time_codec.CalculateSizeWithTag(PercentC2Time);
      }
      if (percentC3Time_ != null) {
        size += _single_percentC3Time_codec.CalculateSizeWithTag(PercentC3Time);
      }
      if (percentIdleTime_ != null) {
        size += _single_percentIdleTime_codec.CalculateSizeWithTag(PercentIdleTime);
      }
      if (percentProcessorTime_ != null) {
        size += _single_percentProcessorTime_codec.CalculateSizeWithTag(PercentProcessorTime);
      }
      if (currentClockSpeedMHz_ != null) {
        size += _single_currentClockSpeedMHz_codec.CalculateSizeWithTag(CurrentClockSpeedMHz);
      }
      if (coreParking_ != null) {
        size += _single_coreParking_codec.CalculateSizeWithTag(CoreParking);
      }
      if (percentInterruptsPerSecond_ != null) {
        size += _single_percentInterruptsPerSecond_codec.CalculateSizeWithTag(PercentInterruptsPerSecond);
      }
      if (percentInterruptTime_ != null) {
        size += _single_percentInterruptTime_codec.CalculateSizeWithTag(PercentInterruptTime);
      }
      if (percentUtilization_ != null) {
        size += _single_percentUtilization_codec.CalculateSizeWithTag(PercentUtilization);
      }
      if (percentPerformanceLimit_ != null) {
        size += _single_percentPerformanceLimit_codec.CalculateSizeWithTag(PercentPerformanceLimit);
      }
      if (percentProcessorPerformance_ != null) {
        size += _single_percentProcessorPerformance_codec.CalculateSizeWithTag(PercentProcessorPerformance);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ProcessorPerformance other) {
      // Merging a null message leaves this one unchanged.
      if (other == null) {
        return;
      }
      if (other.name_ != null) {
        // A present field from other is copied when this one is unset or when other's value is not
        // the default. Example: if this has "cpu0" and other has "", the name stays "cpu0"; if
        // this name were null, it would become "" and count as present.
        if (name_ == null || other.Name != "") {
          Name = other.Name;
        }
      }
      if (other.percentC1Time_ != null) {
        // The same rule applies to numbers. With PercentC1Time 40 here and 0 in other, it stays
        // 40; with 0 here and 25 in other, it becomes 25. A null in other never clears this value.
        if (percentC1Time_ == null || other.PercentC1Time != 0UL) {
          PercentC1Time = other.PercentC1Time;
        }
      }
      if (other.percentC2Time_ != null) {
        if (percentC2Time_ == null || other.PercentC2Time != 0UL) {
          PercentC2Time = other.PercentC2Time;
        }
      }
      if (other.percentC3Time_ != null) {
        if (percentC3Time_ == null || other.PercentC3Time != 0UL) {
          PercentC3Time = other.PercentC3Time;
        }
      }
      if (other.percentIdleTime_ != null) {
        if (percentIdleTime_ == null || other.PercentIdleTime != 0UL) {
          PercentIdleTime = other.PercentIdleTime;
        }
      }
      if (other.percentProcessorTime_ != null) {
        if (percentProcessorTime_ == null || other.PercentProcessorTime != 0UL) {
          PercentProcessorTime = other.PercentProcessorTime;
        }
      }
      if (other.currentClockSpeedMHz_ != null) {
        // The uint field is compared with the int literal 0; the rule is the same as for the ulong
        // fields.
        if (currentClockSpeedMHz_ == null || other.CurrentClockSpeedMHz != 0) {
          CurrentClockSpeedMHz = other.CurrentClockSpeedMHz;
        }
      }
      if (other.coreParking_ != null) {
        if (coreParking_ == null || other.CoreParking != 0UL) {
          CoreParking = other.CoreParking;
        }
      }
      if (other.percentInterruptsPerSecond_ != null) {
        if (percentInterruptsPerSecond_ == null || other.PercentInterruptsPerSecond != 0UL) {
          PercentInterruptsPerSecond = other.PercentInterruptsPerSecond;
        }
      }
      if (other.percentInterruptTime_ != null) {
        if (percentInterruptTime_ == null || other.PercentInterruptTime != 0UL) {
          PercentInterruptTime = other.PercentInterruptTime;
        }
      }
      if (other.percentUtilization_ != null) {
        if (percentUtilization_ == null || other.PercentUtilization != 0UL) {
          PercentUtilization = other.PercentUtilization;
        }
      }
      if (other.percentPerformanceLimit_ != null) {
        if (percentPerformanceLimit_ == null || other.PercentPerformanceLimit != 0UL) {
          PercentPerformanceLimit = other.PercentPerformanceLimit;
        }
      }
      if (other.percentProcessorPerformance_ != null) {
        if (percentProcessorPerformance_ == null || other.PercentProcessorPerformance != 0UL) {
          PercentProcessorPerformance = other.PercentProcessorPerformance;
        }
      }
      // Combines both unknown-field sets. The result is assigned back because the call returns the
      // set to keep.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to the library, which calls InternalMergeFrom; values already set on this
      // instance are replaced only under the rules there.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Every other tag is matched
      // by its full value, so a field number arriving with a different wire type, such as tag 8,
      // falls to default.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are read and kept in _unknownFields instead of being dropped, so
            // they come back out on the next write.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_name_codec.Read(ref input);
            // A repeated field on the wire replaces the current value unless it carries the
            // default. A later "" does not overwrite an earlier non-empty name, while a first ""
            // is stored and makes the field present.
            if (name_ == null || value != "") {
              Name = value;
            }
            break;
          }
          case 18: {
            ulong? value = _single_percentC1Time_codec.Read(ref input);
            // Example: input carrying PercentC1Time 30 and then 0 leaves 30, while 0 on its own
            // leaves 0, which is present rather than null.
            if (percentC1Time_ == null || value != 0UL) {
              PercentC1Time = value;
            }
            break;
          }
          case 26: {
            ulong? value = _single_percentC2Time_codec.Read(ref input);
            if (percentC2Time_ == null || value != 0UL) {
              PercentC2Time = value;
            }
            break;
          }
          case 34: {
            ulong? value = _single_percentC3Time_codec.Read(ref input);
            if (percentC3Time_ == null || value != 0UL) {
              PercentC3Time = value;
            }
            break;
          }
          case 42: {
            ulong? value = _single_percentIdleTime_codec.Read(ref input);
            if (percentIdleTime_ == null || value != 0UL) {
              PercentIdleTime = value;
            }
            break;
          }
          case 50: {
            ulong? value = _single_percentProcessorTime_codec.Read(ref input);
            if (percentProcessorTime_ == null || value != 0UL) {
              PercentProcessorTime = value;
            }
            break;
          }
          case 58: {
            uint? value = _single_currentClockSpeedMHz_codec.Read(ref input);
            // The value arrives as uint?, and the same default rule as the ulong cases decides
            // whether it replaces a value already read.
            if (currentClockSpeedMHz_ == null || value != 0) {
              CurrentClockSpeedMHz = value;
            }
            break;
          }
          case 66: {
            ulong? value = _single_coreParking_codec.Read(ref input);
            if (coreParking_ == null || value != 0UL) {
              CoreParking = value;
            }
            break;
          }
          case 74: {
            ulong? value = _single_percentInterruptsPerSecond_codec.Read(ref input);
            if (percentInterruptsPerSecond_ == null || value != 0UL) {
              PercentInterruptsPerSecond = value;
            }
            break;
          }
          case 82: {
            ulong? value = _single_percentInterruptTime_codec.Read(ref input);
            if (percentInterruptTime_ == null || value != 0UL) {
              PercentInterruptTime = value;
            }
            break;
          }
          case 90: {
            ulong? value = _single_percentUtilization_codec.Read(ref input);
            if (percentUtilization_ == null || value != 0UL) {
              PercentUtilization = value;
            }
            break;
          }
          case 98: {
            ulong? value = _single_percentPerformanceLimit_codec.Read(ref input);
            if (percentPerformanceLimit_ == null || value != 0UL) {
              PercentPerformanceLimit = value;
            }
            break;
          }
          case 106: {
            ulong? value = _single_percentProcessorPerformance_codec.Read(ref input);
            // Last case; a field without a case here is kept only as unknown data, so any new
            // field needs a case matching its codec's tag.
            if (percentProcessorPerformance_ == null || value != 0UL) {
              PercentProcessorPerformance = value;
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
