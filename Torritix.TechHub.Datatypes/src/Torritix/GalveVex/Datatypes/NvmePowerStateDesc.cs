/*
 * Holds one NVMe power state descriptor as a protobuf message whose fourteen fields are each
 * optional, stored as a nullable uint or bool where null means the field is absent. Writing runs
 * from WriteTo through the library's raw writer into InternalWriteTo, and parsing runs from
 * MergeFrom(CodedInputStream) into InternalMergeFrom; both use the static wrapper codecs at the
 * end of the class. CalculateSize, InternalWriteTo, Equals, GetHashCode and both MergeFrom
 * overloads test the same backing fields for null, so a field added or removed must be changed in
 * each of them together. Tags the parser does not recognise are kept in _unknownFields and written
 * back out after the known fields.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes {
  #region NvmePowerStateDesc
  /// <summary>
  /// Active power state descriptors supported by a disk
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class NvmePowerStateDesc : pb::IMessage<NvmePowerStateDesc>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Collects tags that InternalMergeFrom matched to no case; it stays null until the first such
    /// tag, and it takes part in copying, merging, equality, hashing, sizing and writing.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Shared parser whose factory builds an empty instance for each parse, which InternalMergeFrom
    /// then fills.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<NvmePowerStateDesc> Parser { get; } = new pb::MessageParser<NvmePowerStateDesc>(() => new NvmePowerStateDesc());
    /// <summary>
    /// Looks the descriptor up by position, index 32 in the message list of the
    /// DiskSmartInfoReflection file descriptor, rather than by name.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[32]; }
    }

    /// <summary>
    /// Explicit interface member so code holding only an IMessage reaches the same static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every field null, which reads as all fields absent: CalculateSize returns 0 and
    /// InternalWriteTo writes nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmePowerStateDesc() {
    }

    /// <summary>
    /// Copy constructor used by Clone; every field is a nullable value type, so each copied field
    /// is independent of the source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmePowerStateDesc(NvmePowerStateDesc other) : this() {
      // Copies the nullable values as they are, so a field that is absent in the source stays
      // absent here and a present 0 stays a present 0.
      maxPower_ = other.maxPower_;
      maxPowerScale_ = other.maxPowerScale_;
      nonOperationalState_ = other.nonOperationalState_;
      entryLatency_ = other.entryLatency_;
      exitLatency_ = other.exitLatency_;
      relativeReadThroughput_ = other.relativeReadThroughput_;
      relativeReadLatency_ = other.relativeReadLatency_;
      relativeWriteThroughput_ = other.relativeWriteThroughput_;
      relativeWriteLatency_ = other.relativeWriteLatency_;
      idlePower_ = other.idlePower_;
      idlePowerScale_ = other.idlePowerScale_;
      activePower_ = other.activePower_;
      activePowerWorkload_ = other.activePowerWorkload_;
      activePowerScale_ = other.activePowerScale_;
      // Cloned rather than assigned, so the two messages do not hold the same unknown-field set
      // object.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// The result equals this message under Equals, and setting a property on either one afterwards
    /// does not change the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NvmePowerStateDesc Clone() {
      return new NvmePowerStateDesc(this);
    }

    /// <summary>Field number for the "max_power" field.</summary>
    public const int MaxPowerFieldNumber = 1;
    /// <summary>
    /// Null means the field was never set or parsed; a stored 0 is a distinct, present value that
    /// is still written to the wire.
    /// </summary>
    private uint? maxPower_;
    /// <summary>
    /// Maximum power
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? MaxPower {
      get { return maxPower_; }
      // Assigning null clears the field, which drops it from the size, the output and the hash.
      set {
        maxPower_ = value;
      }
    }

    /// <summary>Field number for the "max_power_scale" field.</summary>
    public const int MaxPowerScaleFieldNumber = 2;
    /// <summary>
    /// Carried as a bool? even though it selects between two numeric scales, so it uses the bool
    /// wrapper codec on tag 18 and MergeFrom compares it against false.
    /// </summary>
    private bool? maxPowerScale_;
    /// <summary>
    /// Max power scale (0 = 0.01, 1 = 0.0001)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? MaxPowerScale {
      get { return maxPowerScale_; }
      set {
        maxPowerScale_ = value;
      }
    }

    /// <summary>Field number for the "non_operational_state" field.</summary>
    public const int NonOperationalStateFieldNumber = 3;
    /// <summary>
    /// Three states are possible here: absent, false and true; Equals treats absent and false as
    /// different.
    /// </summary>
    private bool? nonOperationalState_;
    /// <summary>
    /// True if non operational state
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? NonOperationalState {
      get { return nonOperationalState_; }
      set {
        nonOperationalState_ = value;
      }
    }

    /// <summary>Field number for the "entry_latency" field.</summary>
    public const int EntryLatencyFieldNumber = 4;
    /// <summary>
    /// Held as a plain count; the summary gives the unit, but no conversion happens anywhere in
    /// this class.
    /// </summary>
    private uint? entryLatency_;
    /// <summary>
    /// Entry latency (in us)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? EntryLatency {
      get { return entryLatency_; }
      set {
        entryLatency_ = value;
      }
    }

    /// <summary>Field number for the "exit_latency" field.</summary>
    public const int ExitLatencyFieldNumber = 5;
    private uint? exitLatency_;
    /// <summary>
    /// Exit latency (in us)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? ExitLatency {
      get { return exitLatency_; }
      set {
        exitLatency_ = value;
      }
    }

    /// <summary>Field number for the "relative_read_throughput" field.</summary>
    public const int RelativeReadThroughputFieldNumber = 6;
    private uint? relativeReadThroughput_;
    /// <summary>
    /// Relative read throughput
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? RelativeReadThroughput {
      get { return relativeReadThroughput_; }
      set {
        relativeReadThroughput_ = value;
      }
    }

    /// <summary>Field number for the "relative_read_latency" field.</summary>
    public const int RelativeReadLatencyFieldNumber = 7;
    private uint? relativeReadLatency_;
    /// <summary>
    /// Relative read latency
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? RelativeReadLatency {
      get { return relativeReadLatency_; }
      set {
        relativeReadLatency_ = value;
      }
    }

    /// <summary>Field number for the "relative_write_throughput" field.</summary>
    public const int RelativeWriteThroughputFieldNumber = 8;
    private uint? relativeWriteThroughput_;
    /// <summary>
    /// Relative write throughput
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? RelativeWriteThroughput {
      get { return relativeWriteThroughput_; }
      set {
        relativeWriteThroughput_ = value;
      }
    }

    /// <summary>Field number for the "relative_write_latency" field.</summary>
    public const int RelativeWriteLatencyFieldNumber = 9;
    private uint? relativeWriteLatency_;
    /// <summary>
    /// Relative write latency
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? RelativeWriteLatency {
      get { return relativeWriteLatency_; }
      set {
        relativeWriteLatency_ = value;
      }
    }

    /// <summary>Field number for the "idle_power" field.</summary>
    public const int IdlePowerFieldNumber = 10;
    /// <summary>
    /// Nothing in this class checks NonOperationalState before setting, writing or reading this
    /// field; the condition in its summary is left to callers.
    /// </summary>
    private uint? idlePower_;
    /// <summary>
    /// Idle power (only if NonOperationalState is true)
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? IdlePower {
      get { return idlePower_; }
      set {
        idlePower_ = value;
      }
    }

    /// <summary>Field number for the "idle_power_scale" field.</summary>
    public const int IdlePowerScaleFieldNumber = 11;
    /// <summary>
    /// Unlike maxPowerScale_, this scale is a uint?, so it goes through the uint wrapper codec and
    /// MergeFrom compares it against 0 rather than false.
    /// </summary>
    private uint? idlePowerScale_;
    /// <summary>
    /// Idle power scale
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? IdlePowerScale {
      get { return idlePowerScale_; }
      set {
        idlePowerScale_ = value;
      }
    }

    /// <summary>Field number for the "active_power" field.</summary>
    public const int ActivePowerFieldNumber = 12;
    private uint? activePower_;
    /// <summary>
    /// Active Power
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? ActivePower {
      get { return activePower_; }
      set {
        activePower_ = value;
      }
    }

    /// <summary>Field number for the "active_power_workload" field.</summary>
    public const int ActivePowerWorkloadFieldNumber = 13;
    private uint? activePowerWorkload_;
    /// <summary>
    /// Active power workload
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? ActivePowerWorkload {
      get { return activePowerWorkload_; }
      set {
        activePowerWorkload_ = value;
      }
    }

    /// <summary>Field number for the "active_power_scale" field.</summary>
    public const int ActivePowerScaleFieldNumber = 14;
    /// <summary>
    /// Highest field number in the message; its wire tag is 14 * 8 + 2 = 114.
    /// </summary>
    private uint? activePowerScale_;
    /// <summary>
    /// Active power scale
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? ActivePowerScale {
      get { return activePowerScale_; }
      set {
        activePowerScale_ = value;
      }
    }

    /// <summary>
    /// Any object that is not an NvmePowerStateDesc, including null, becomes null through the as
    /// cast and so compares unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as NvmePowerStateDesc);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(NvmePowerStateDesc other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same instance skips the field-by-field comparison.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each test uses the C# lifted operators on nullable values: null against null is equal,
      // null against 0 is not, so a message with MaxPower unset differs from one with MaxPower =
      // 0.
      if (MaxPower != other.MaxPower) return false;
      if (MaxPowerScale != other.MaxPowerScale) return false;
      if (NonOperationalState != other.NonOperationalState) return false;
      if (EntryLatency != other.EntryLatency) return false;
      if (ExitLatency != other.ExitLatency) return false;
      if (RelativeReadThroughput != other.RelativeReadThroughput) return false;
      if (RelativeReadLatency != other.RelativeReadLatency) return false;
      if (RelativeWriteThroughput != other.RelativeWriteThroughput) return false;
      if (RelativeWriteLatency != other.RelativeWriteLatency) return false;
      if (IdlePower != other.IdlePower) return false;
      if (IdlePowerScale != other.IdlePowerScale) return false;
      if (ActivePower != other.ActivePower) return false;
      if (ActivePowerWorkload != other.ActivePowerWorkload) return false;
      if (ActivePowerScale != other.ActivePowerScale) return false;
      // After all known fields match, the unknown fields decide; object.Equals also returns true
      // when both sides are null.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present field, so unset fields add nothing and
      // field order does not matter. A uint hashes to its own value, so MaxPower = 5 alone gives 1
      // ^ 5 = 4; MaxPower = 5 with EntryLatency = 5 gives 1 ^ 5 ^ 5 = 1, the same as an empty
      // message, and Equals still tells those two apart.
      int hash = 1;
      if (maxPower_ != null) hash ^= MaxPower.GetHashCode();
      if (maxPowerScale_ != null) hash ^= MaxPowerScale.GetHashCode();
      if (nonOperationalState_ != null) hash ^= NonOperationalState.GetHashCode();
      if (entryLatency_ != null) hash ^= EntryLatency.GetHashCode();
      if (exitLatency_ != null) hash ^= ExitLatency.GetHashCode();
      if (relativeReadThroughput_ != null) hash ^= RelativeReadThroughput.GetHashCode();
      if (relativeReadLatency_ != null) hash ^= RelativeReadLatency.GetHashCode();
      if (relativeWriteThroughput_ != null) hash ^= RelativeWriteThroughput.GetHashCode();
      if (relativeWriteLatency_ != null) hash ^= RelativeWriteLatency.GetHashCode();
      if (idlePower_ != null) hash ^= IdlePower.GetHashCode();
      if (idlePowerScale_ != null) hash ^= IdlePowerScale.GetHashCode();
      if (activePower_ != null) hash ^= ActivePower.GetHashCode();
      if (activePowerWorkload_ != null) hash ^= ActivePowerWorkload.GetHashCode();
      if (activePowerScale_ != null) hash ^= ActivePowerScale.GetHashCode();
      // Unknown fields mix in only when at least one unrecognised tag was kept.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the present fields as diagnostic JSON; the DebuggerDisplay attribute on the class
      // shows this string in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Public entry point for writing; the raw writer calls back into InternalWriteTo below with a
    /// WriteContext over the stream's buffer.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Writes present fields in ascending field-number order, each as its tag followed by a
    /// length-prefixed wrapper message holding the value. Example: MaxPower = 300 writes tag 10,
    /// length 3, then inner tag 8 and the two-byte varint of 300, five bytes in all.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A null check, not a zero check: a present 0 is still written, which keeps absent and 0
      // apart after a round trip.
      if (maxPower_ != null) {
        _single_maxPower_codec.WriteTagAndValue(ref output, MaxPower);
      }
      if (maxPowerScale_ != null) {
        _single_maxPowerScale_codec.WriteTagAndValue(ref output, MaxPowerScale);
      }
      if (nonOperationalState_ != null) {
        _single_nonOperationalState_codec.WriteTagAndValue(ref output, NonOperationalState);
      }
      if (entryLatency_ != null) {
        _single_entryLatency_codec.WriteTagAndValue(ref output, EntryLatency);
      }
      if (exitLatency_ != null) {
        _single_exitLatency_codec.WriteTagAndValue(ref output, ExitLatency);
      }
      if (relativeReadThroughput_ != null) {
        _single_relativeReadThroughput_codec.WriteTagAndValue(ref output, RelativeReadThroughput);
      }
      if (relativeReadLatency_ != null) {
        _single_relativeReadLatency_codec.WriteTagAndValue(ref output, RelativeReadLatency);
      }
      if (relativeWriteThroughput_ != null) {
        _single_relativeWriteThroughput_codec.WriteTagAndValue(ref output, RelativeWriteThroughput);
      }
      if (relativeWriteLatency_ != null) {
        _single_relativeWriteLatency_codec.WriteTagAndValue(ref output, RelativeWriteLatency);
      }
      if (idlePower_ != null) {
        _single_idlePower_codec.WriteTagAndValue(ref output, IdlePower);
      }
      if (idlePowerScale_ != null) {
        _single_idlePowerScale_codec.WriteTagAndValue(ref output, IdlePowerScale);
      }
      if (activePower_ != null) {
        _single_activePower_codec.WriteTagAndValue(ref output, ActivePower);
      }
      if (activePowerWorkload_ != null) {
        _single_activePowerWorkload_codec.WriteTagAndValue(ref output, ActivePowerWorkload);
      }
      if (activePowerScale_ != null) {
        _single_activePowerScale_codec.WriteTagAndValue(ref output, ActivePowerScale);
      }
      // Unknown fields go after all known fields, so they do not keep their original positions
      // among the known ones.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must add up exactly the bytes InternalWriteTo emits, using the same null checks and codecs;
    /// a message holding only MaxPower = 300 sizes to 5, and an empty message to 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (maxPower_ != null) {
        size += _single_maxPower_codec.CalculateSizeWithTag(MaxPower);
      }
      if (maxPowerScale_ != null) {
        size += _single_maxPowerScale_codec.CalculateSizeWithTag(MaxPowerScale);
      }
      if (nonOperationalState_ != null) {
        size += _single_nonOperationalState_codec.CalculateSizeWithTag(NonOperationalState);
      }
      if (entryLatency_ != null) {
        size += _single_entryLatency_codec.CalculateSizeWithTag(EntryLatency);
      }
      if (exitLatency_ != null) {
        size += _single_exitLatency_codec.CalculateSizeWithTag(ExitLatency);
      }
      if (relativeReadThroughput_ != null) {
        size += _single_relativeReadThroughput_codec.CalculateSizeWithTag(RelativeReadThroughput);
      }
      if (relativeReadLatency_ != null) {
        size += _single_relativeReadLatency_codec.CalculateSizeWithTag(RelativeReadLatency);
      }
      if (relativeWriteThroughput_ != null) {
        size += _single_relativeWriteThroughput_codec.CalculateSizeWithTag(RelativeWriteThroughput);
      }
      if (relativeWriteLatency_ != null) {
        size += _single_relativeWriteLatency_codec.CalculateSizeWithTag(RelativeWriteLatency);
      }
      if (idlePower_ != null) {
        size += _single_idlePower_codec.CalculateSizeWithTag(IdlePower);
      }
      if (idlePowerScale_ != null) {
        size += _single_idlePowerScale_codec.CalculateSizeWithTag(IdlePowerScale);
      }
      if (activePower_ != null) {
        size += _single_activePower_codec.CalculateSizeWithTag(ActivePower);
      }
      if (activePowerWorkload_ != null) {
        size += _single_activePowerWorkload_codec.CalculateSizeWithTag(ActivePowerWorkload);
      }
      if (activePowerScale_ != null) {
        size += _single_activePowerScale_codec.CalculateSizeWithTag(ActivePowerScale);
      }
      // Adds the full encoded length of every kept unknown field, tags included.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Combines another message into this one field by field: fields unset in other are left alone,
    /// and a present field in other replaces this one's value unless this one already has a value
    /// and the incoming value is 0 or false. Example: this.MaxPower = 5 merged with other.MaxPower
    /// = 0 stays 5, while this.MaxPower = null merged with 0 becomes 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(NvmePowerStateDesc other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      if (other.maxPower_ != null) {
        // The null test lets a present zero fill an empty field; the nonzero test keeps a zero
        // from erasing a value already here.
        if (maxPower_ == null || other.MaxPower != 0) {
          MaxPower = other.MaxPower;
        }
      }
      if (other.maxPowerScale_ != null) {
        // For the bool fields false plays the role of zero: an incoming true replaces whatever is
        // here, and false only fills an absent field.
        if (maxPowerScale_ == null || other.MaxPowerScale != false) {
          MaxPowerScale = other.MaxPowerScale;
        }
      }
      if (other.nonOperationalState_ != null) {
        if (nonOperationalState_ == null || other.NonOperationalState != false) {
          NonOperationalState = other.NonOperationalState;
        }
      }
      if (other.entryLatency_ != null) {
        if (entryLatency_ == null || other.EntryLatency != 0) {
          EntryLatency = other.EntryLatency;
        }
      }
      if (other.exitLatency_ != null) {
        if (exitLatency_ == null || other.ExitLatency != 0) {
          ExitLatency = other.ExitLatency;
        }
      }
      if (other.relativeReadThroughput_ != null) {
        if (relativeReadThroughput_ == null || other.RelativeReadThroughput != 0) {
          RelativeReadThroughput = other.RelativeReadThroughput;
        }
      }
      if (other.relativeReadLatency_ != null) {
        if (relativeReadLatency_ == null || other.RelativeReadLatency != 0) {
          RelativeReadLatency = other.RelativeReadLatency;
        }
      }
      if (other.relativeWriteThroughput_ != null) {
        if (relativeWriteThroughput_ == null || other.RelativeWriteThroughput != 0) {
          RelativeWriteThroughput = other.RelativeWriteThroughput;
        }
      }
      if (other.relativeWriteLatency_ != null) {
        if (relativeWriteLatency_ == null || other.RelativeWriteLatency != 0) {
          RelativeWriteLatency = other.RelativeWriteLatency;
        }
      }
      if (other.idlePower_ != null) {
        if (idlePower_ == null || other.IdlePower != 0) {
          IdlePower = other.IdlePower;
        }
      }
      if (other.idlePowerScale_ != null) {
        // Same rule with 0 as the value that cannot overwrite, because this scale is a uint rather
        // than a bool.
        if (idlePowerScale_ == null || other.IdlePowerScale != 0) {
          IdlePowerScale = other.IdlePowerScale;
        }
      }
      if (other.activePower_ != null) {
        if (activePower_ == null || other.ActivePower != 0) {
          ActivePower = other.ActivePower;
        }
      }
      if (other.activePowerWorkload_ != null) {
        if (activePowerWorkload_ == null || other.ActivePowerWorkload != 0) {
          ActivePowerWorkload = other.ActivePowerWorkload;
        }
      }
      if (other.activePowerScale_ != null) {
        if (activePowerScale_ == null || other.ActivePowerScale != 0) {
          ActivePowerScale = other.ActivePowerScale;
        }
      }
      // Unknown fields of other are combined into this message's set, after all known fields have
      // been merged.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads the stream until its end; the raw reader calls InternalMergeFrom, so parsing into a
    /// message that already has values merges into them rather than replacing them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // ReadTag returns 0 at the end of input, which ends the loop; each known tag is the field
      // number times 8 plus wire type 2, since every field here is a length-delimited wrapper.
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Tags with no case below, including a known field number sent with a different wire
          // type, go into _unknownFields instead of failing the parse.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // The codec reads the wrapper's length prefix and inner value; tag 10 is field 1,
            // since 1 * 8 + 2 = 10.
            uint? value = _single_maxPower_codec.Read(ref input);
            // Same rule as MergeFrom: when a field appears twice in the input, a later 0 does not
            // overwrite an earlier nonzero value, while a later nonzero value does.
            if (maxPower_ == null || value != 0) {
              MaxPower = value;
            }
            break;
          }
          case 18: {
            bool? value = _single_maxPowerScale_codec.Read(ref input);
            // Once this field is present, a later false is dropped and a later true replaces it.
            if (maxPowerScale_ == null || value != false) {
              MaxPowerScale = value;
            }
            break;
          }
          case 26: {
            bool? value = _single_nonOperationalState_codec.Read(ref input);
            if (nonOperationalState_ == null || value != false) {
              NonOperationalState = value;
            }
            break;
          }
          case 34: {
            uint? value = _single_entryLatency_codec.Read(ref input);
            if (entryLatency_ == null || value != 0) {
              EntryLatency = value;
            }
            break;
          }
          case 42: {
            uint? value = _single_exitLatency_codec.Read(ref input);
            if (exitLatency_ == null || value != 0) {
              ExitLatency = value;
            }
            break;
          }
          case 50: {
            uint? value = _single_relativeReadThroughput_codec.Read(ref input);
            if (relativeReadThroughput_ == null || value != 0) {
              RelativeReadThroughput = value;
            }
            break;
          }
          case 58: {
            uint? value = _single_relativeReadLatency_codec.Read(ref input);
            if (relativeReadLatency_ == null || value != 0) {
              RelativeReadLatency = value;
            }
            break;
          }
          case 66: {
            uint? value = _single_relativeWriteThroughput_codec.Read(ref input);
            if (relativeWriteThroughput_ == null || value != 0) {
              RelativeWriteThroughput = value;
            }
            break;
          }
          case 74: {
            uint? value = _single_relativeWriteLatency_codec.Read(ref input);
            if (relativeWriteLatency_ == null || value != 0) {
              RelativeWriteLatency = value;
            }
            break;
          }
          // Tag 82 is field 10, since 10 * 8 + 2 = 82.
          case 82: {
            uint? value = _single_idlePower_codec.Read(ref input);
            if (idlePower_ == null || value != 0) {
              IdlePower = value;
            }
            break;
          }
          case 90: {
            uint? value = _single_idlePowerScale_codec.Read(ref input);
            if (idlePowerScale_ == null || value != 0) {
              IdlePowerScale = value;
            }
            break;
          }
          case 98: {
            uint? value = _single_activePower_codec.Read(ref input);
            if (activePower_ == null || value != 0) {
              ActivePower = value;
            }
            break;
          }
          case 106: {
            uint? value = _single_activePowerWorkload_codec.Read(ref input);
            if (activePowerWorkload_ == null || value != 0) {
              ActivePowerWorkload = value;
            }
            break;
          }
          // Tag 114 is the highest known tag; any larger tag falls to the default case.
          case 114: {
            uint? value = _single_activePowerScale_codec.Read(ref input);
            if (activePowerScale_ == null || value != 0) {
              ActivePowerScale = value;
            }
            break;
          }
        }
      }
    }

    #region Codecs
    /// <summary>
    /// Each codec is built with the full wire tag, not the field number, and that tag has to equal
    /// the matching case label in InternalMergeFrom; ForStructWrapper makes the codec carry the
    /// value inside a nested wrapper message, which is why each property is nullable.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_maxPower_codec = pb::FieldCodec.ForStructWrapper<uint>(10);
    /// <summary>
    /// The two bool fields use bool wrapper codecs; the other twelve use the uint wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_maxPowerScale_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
    private static readonly pb::FieldCodec<bool?> _single_nonOperationalState_codec = pb::FieldCodec.ForStructWrapper<bool>(26);
    private static readonly pb::FieldCodec<uint?> _single_entryLatency_codec = pb::FieldCodec.ForStructWrapper<uint>(34);
    private static readonly pb::FieldCodec<uint?> _single_exitLatency_codec = pb::FieldCodec.ForStructWrapper<uint>(42);
    private static readonly pb::FieldCodec<uint?> _single_relativeReadThroughput_codec = pb::FieldCodec.ForStructWrapper<uint>(50);
    private static readonly pb::FieldCodec<uint?> _single_relativeReadLatency_codec = pb::FieldCodec.ForStructWrapper<uint>(58);
    private static readonly pb::FieldCodec<uint?> _single_relativeWriteThroughput_codec = pb::FieldCodec.ForStructWrapper<uint>(66);
    private static readonly pb::FieldCodec<uint?> _single_relativeWriteLatency_codec = pb::FieldCodec.ForStructWrapper<uint>(74);
    private static readonly pb::FieldCodec<uint?> _single_idlePower_codec = pb::FieldCodec.ForStructWrapper<uint>(82);
    private static readonly pb::FieldCodec<uint?> _single_idlePowerScale_codec = pb::FieldCodec.ForStructWrapper<uint>(90);
    private static readonly pb::FieldCodec<uint?> _single_activePower_codec = pb::FieldCodec.ForStructWrapper<uint>(98);
    private static readonly pb::FieldCodec<uint?> _single_activePowerWorkload_codec = pb::FieldCodec.ForStructWrapper<uint>(106);
    /// <summary>
    /// Static readonly, so one codec instance per field is shared by every message of this type.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_activePowerScale_codec = pb::FieldCodec.ForStructWrapper<uint>(114);
    #endregion

  }

  #endregion

}
