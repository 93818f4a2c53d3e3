/*
 * Holds one unexpected-shutdown record as a protobuf message of 23 fields and converts it to and
 * from the protobuf wire format. Most fields are nullable wrapper values, with two Timestamps and
 * two enums. Reading goes through Parser or MergeFrom(CodedInputStream) into InternalMergeFrom,
 * which dispatches on each tag. Writing goes through WriteTo into InternalWriteTo, and
 * CalculateSize must count exactly the bytes that method emits. A null wrapper or Timestamp, or an
 * enum left at LogAlways or Unknown, counts as "not set" and is skipped alike by writing, sizing,
 * hashing and merging; unrecognized tags are kept and written back after the known fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.TechHub.Datatypes;

#region Messages
/// <summary>
/// Besides the protobuf interfaces, the class implements IMetadataProvider, so a caller holding any
/// instance can read the datatype's CollectionDatatypeMetadata without a descriptor lookup; the
/// debugger shows instances through ToString, that is as diagnostic JSON.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class UnexpectedShutdownEvent : pb::IMessage<UnexpectedShutdownEvent>
    , pb::IBufferMessage, Torritix.TechHub.Sdk.Metadata.IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
{
  /// <summary>
  /// One shared parser for the type; its factory yields an empty message that parsing then fills
  /// through MergeFrom, so every parsed message starts from the defaults set in the field
  /// initializers below.
  /// </summary>
  private static readonly pb::MessageParser<UnexpectedShutdownEvent> _parser = new pb::MessageParser<UnexpectedShutdownEvent>(() => new UnexpectedShutdownEvent());
  /// <summary>
  /// Collects fields read with tags this class has no case for; it stays null until one such field
  /// is seen, and every method that touches it checks for null or passes it to an UnknownFieldSet
  /// helper.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// Every instance returns the same static metadata object; _metadata is static, so it is already
  /// initialized when any instance's property initializer reads it.
  /// </summary>
  public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;
  /// <summary>
  /// Built once per type from an identifier, the name, Version1, commodity kind Event, the proto
  /// file name, the Enabled state, a Periodic trigger, Volatile, and two spans of one day and
  /// fifteen seconds, in the order the CollectionDatatypeMetadata constructor takes them;
  /// Description is set afterwards through the object initializer.
  /// </summary>
  private static readonly Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata =
    new Torritix.TechHub.Metadata.CollectionDatatypeMetadata(new Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{9a6d76ff-d7e4-4b21-a217-bfa4d819b7d5}"), "UnexpectedShutdownEvent", Torritix.TechHub.Sdk.Common.CommonValues.Version1, Torritix.TechHub.Sdk.Metadata.CommodityType.Event, "EventLog.proto", Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled, Torritix.TechHub.Metadata.CollectionTrigger.Periodic, Torritix.TechHub.Metadata.Volatility.Volatile, global::System.TimeSpan.FromDays(1), global::System.TimeSpan.FromSeconds(15))
    {
      Description = "Unexpected Shutdown Event",
    };

  /// <summary>
  /// Decoding entry point, e.g. Parser.ParseFrom(bytes), which creates a fresh message and merges
  /// the input into it.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<UnexpectedShutdownEvent> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 3 picks the fourth message type declared in EventLog.proto's file descriptor; the
    // index follows declaration order in that file, so it must match the position of this message
    // there.
    get { return global::Torritix.TechHub.Datatypes.EventLogReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    // Explicit interface member so code that reflects through IMessage reaches the same static
    // descriptor.
    get { return Descriptor; }
  }

  /// <summary>
  /// Leaves every field at its initializer default: null wrappers and Timestamps, Severity at
  /// LogAlways and UnexpectedShutdownType at Unknown.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public UnexpectedShutdownEvent() {
  }

  /// <summary>
  /// Deep copy: the two Timestamps are cloned because they are mutable messages that would
  /// otherwise be shared, while strings and nullable values are immutable, so plain assignment
  /// suffices. A field added to the class must also be copied here, or clones silently lose it.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public UnexpectedShutdownEvent(UnexpectedShutdownEvent other) : this() {
    eventTime_ = other.eventTime_ != null ? other.eventTime_.Clone() : null;
    severity_ = other.severity_;
    originalRecordId_ = other.originalRecordId_;
    bugcheckCode_ = other.bugcheckCode_;
    bugcheckCodeString_ = other.bugcheckCodeString_;
    bugcheckParameter1_ = other.bugcheckParameter1_;
    bugcheckParameter2_ = other.bugcheckParameter2_;
    bugcheckParameter3_ = other.bugcheckParameter3_;
    bugcheckParameter4_ = other.bugcheckParameter4_;
    sleepInProgress_ = other.sleepInProgress_;
    powerButtonTimestamp_ = other.powerButtonTimestamp_ != null ? other.powerButtonTimestamp_.Clone() : null;
    bootAppStatus_ = other.bootAppStatus_;
    checkpoint_ = other.checkpoint_;
    connectedStandbyInProgress_ = other.connectedStandbyInProgress_;
    systemSleepTransitionsToOn_ = other.systemSleepTransitionsToOn_;
    csEntryScenarioInstanceId_ = other.csEntryScenarioInstanceId_;
    bugCheckInfoFromEfi_ = other.bugCheckInfoFromEfi_;
    checkpointStatus_ = other.checkpointStatus_;
    eventTimeBiasInMin_ = other.eventTimeBiasInMin_;
    bootAppStatusString_ = other.bootAppStatusString_;
    unexpectedShutdownType_ = other.unexpectedShutdownType_;
    name_ = other.name_;
    description_ = other.description_;
    // Copies the unknown-field set as well, so later merges into either message leave the other
    // untouched; a null set stays null.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public UnexpectedShutdownEvent Clone() {
    // Delegates to the copy constructor, so a clone never shares a mutable Timestamp or
    // unknown-field set with its source.
    return new UnexpectedShutdownEvent(this);
  }

  /// <summary>Field number for the "event_time" field.</summary>
  public const int EventTimeFieldNumber = 1;
  /// <summary>
  /// Null means no event time was received; a Timestamp is itself a message, so it is written
  /// directly with tag 10 (field 1 times 8 plus wire type 2) rather than through a wrapper codec.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Timestamp eventTime_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Google.Protobuf.WellKnownTypes.Timestamp EventTime {
    get { return eventTime_; }
    set {
      // No null check: assigning null clears the field, so it is no longer written, hashed or
      // merged.
      eventTime_ = value;
    }
  }

  /// <summary>Field number for the "severity" field.</summary>
  public const int SeverityFieldNumber = 2;
  /// <summary>
  /// The field starts at LogAlways, which is the value treated as "not set" by WriteTo,
  /// CalculateSize, GetHashCode and MergeFrom.
  /// </summary>
  private global::Torritix.TechHub.Datatypes.EventSeverityLevel severity_ = global::Torritix.TechHub.Datatypes.EventSeverityLevel.LogAlways;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.Datatypes.EventSeverityLevel Severity {
    get { return severity_; }
    set {
      // Any int can be stored here, including numbers with no named EventSeverityLevel member;
      // they are written as that raw number.
      severity_ = value;
    }
  }

  /// <summary>Field number for the "original_record_id" field.</summary>
  public const int OriginalRecordIdFieldNumber = 3;
  /// <summary>
  /// Tag 26 is field 3 times 8 plus wire type 2: the value travels as a nested Int64Value wrapper
  /// message, which is what keeps null (absent) and 0 (present) apart. Every _single_..._codec
  /// below follows the same rule, e.g. field 4 gives 4 * 8 + 2 = 34 and field 12 gives 98.
  /// </summary>
  private static readonly pb::FieldCodec<long?> _single_originalRecordId_codec = pb::FieldCodec.ForStructWrapper<long>(26);
  /// <summary>
  /// Null means not set; a present 0 is a real value, though MergeFrom and parsing let it fill only
  /// a field that is still null.
  /// </summary>
  private long? originalRecordId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long? OriginalRecordId {
    get { return originalRecordId_; }
    set {
      // Null clears the field; 0 marks it present and is written as an empty wrapper.
      originalRecordId_ = value;
    }
  }

  /// <summary>Field number for the "bugcheck_code" field.</summary>
  public const int BugcheckCodeFieldNumber = 4;
  private static readonly pb::FieldCodec<uint?> _single_bugcheckCode_codec = pb::FieldCodec.ForStructWrapper<uint>(34);
  private uint? bugcheckCode_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint? BugcheckCode {
    get { return bugcheckCode_; }
    set {
      bugcheckCode_ = value;
    }
  }

  /// <summary>Field number for the "bugcheck_code_string" field.</summary>
  public const int BugcheckCodeStringFieldNumber = 5;
  /// <summary>
  /// Strings use ForClassWrapper, a StringValue message, so null means absent and an empty string
  /// is a present value.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_bugcheckCodeString_codec = pb::FieldCodec.ForClassWrapper<string>(42);
  private string bugcheckCodeString_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string BugcheckCodeString {
    get { return bugcheckCodeString_; }
    set {
      // No null check here; null simply means the field is not set.
      bugcheckCodeString_ = value;
    }
  }

  /// <summary>Field number for the "bugcheck_parameter1" field.</summary>
  public const int BugcheckParameter1FieldNumber = 6;
  private static readonly pb::FieldCodec<string> _single_bugcheckParameter1_codec = pb::FieldCodec.ForClassWrapper<string>(50);
  private string bugcheckParameter1_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string BugcheckParameter1 {
    get { return bugcheckParameter1_; }
    set {
      bugcheckParameter1_ = value;
    }
  }

  /// <summary>Field number for the "bugcheck_parameter2" field.</summary>
  public const int BugcheckParameter2FieldNumber = 7;
  private static readonly pb::FieldCodec<string> _single_bugcheckParameter2_codec = pb::FieldCodec.ForClassWrapper<string>(58);
  private string bugcheckParameter2_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string BugcheckParameter2 {
    get { return bugcheckParameter2_; }
    set {
      bugcheckParameter2_ = value;
    }
  }

  /// <summary>Field number for the "bugcheck_parameter3" field.</summary>
  public const int BugcheckParameter3FieldNumber = 8;
  private static readonly pb::FieldCodec<string> _single_bugcheckParameter3_codec = pb::FieldCodec.ForClassWrapper<string>(66);
  private string bugcheckParameter3_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string BugcheckParameter3 {
    get { return bugcheckParameter3_; }
    set {
      bugcheckParameter3_ = value;
    }
  }

  /// <summary>Field number for the "bugcheck_parameter4" field.</summary>
  public const int BugcheckParameter4FieldNumber = 9;
  private static readonly pb::FieldCodec<string> _single_bugcheckParameter4_codec = pb::FieldCodec.ForClassWrapper<string>(74);
  private string bugcheckParameter4_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string BugcheckParameter4 {
    get { return bugcheckParameter4_; }
    set {
      bugcheckParameter4_ = value;
    }
  }

  /// <summary>Field number for the "sleep_in_progress" field.</summary>
  public const int SleepInProgressFieldNumber = 10;
  private static readonly pb::FieldCodec<uint?> _single_sleepInProgress_codec = pb::FieldCodec.ForStructWrapper<uint>(82);
  private uint? sleepInProgress_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint? SleepInProgress {
    get { return sleepInProgress_; }
    set {
      sleepInProgress_ = value;
    }
  }

  /// <summary>Field number for the "power_button_timestamp" field.</summary>
  public const int PowerButtonTimestampFieldNumber = 11;
  /// <summary>
  /// Like eventTime_, a nested Timestamp written directly, with tag 90 (11 * 8 + 2); merging folds
  /// into an existing instance instead of replacing it.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Timestamp powerButtonTimestamp_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Google.Protobuf.WellKnownTypes.Timestamp PowerButtonTimestamp {
    get { return powerButtonTimestamp_; }
    set {
      powerButtonTimestamp_ = value;
    }
  }

  /// <summary>Field number for the "boot_app_status" field.</summary>
  public const int BootAppStatusFieldNumber = 12;
  private static readonly pb::FieldCodec<uint?> _single_bootAppStatus_codec = pb::FieldCodec.ForStructWrapper<uint>(98);
  private uint? bootAppStatus_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint? BootAppStatus {
    get { return bootAppStatus_; }
    set {
      bootAppStatus_ = value;
    }
  }

  /// <summary>Field number for the "checkpoint" field.</summary>
  public const int CheckpointFieldNumber = 13;
  private static readonly pb::FieldCodec<uint?> _single_checkpoint_codec = pb::FieldCodec.ForStructWrapper<uint>(106);
  private uint? checkpoint_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint? Checkpoint {
    get { return checkpoint_; }
    set {
      checkpoint_ = value;
    }
  }

  /// <summary>Field number for the "connected_standby_in_progress" field.</summary>
  public const int ConnectedStandbyInProgressFieldNumber = 14;
  /// <summary>
  /// BoolValue wrapper, tag 114 (14 * 8 + 2), so null, false and true are three distinct states; an
  /// incoming false only fills a field that is still null.
  /// </summary>
  private static readonly pb::FieldCodec<bool?> _single_connectedStandbyInProgress_codec = pb::FieldCodec.ForStructWrapper<bool>(114);
  private bool? connectedStandbyInProgress_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? ConnectedStandbyInProgress {
    get { return connectedStandbyInProgress_; }
    set {
      connectedStandbyInProgress_ = value;
    }
  }

  /// <summary>Field number for the "system_sleep_transitions_to_on" field.</summary>
  public const int SystemSleepTransitionsToOnFieldNumber = 15;
  private static readonly pb::FieldCodec<uint?> _single_systemSleepTransitionsToOn_codec = pb::FieldCodec.ForStructWrapper<uint>(122);
  private uint? systemSleepTransitionsToOn_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint? SystemSleepTransitionsToOn {
    get { return systemSleepTransitionsToOn_; }
    set {
      systemSleepTransitionsToOn_ = value;
    }
  }

  /// <summary>Field number for the "cs_entry_scenario_instance_id" field.</summary>
  public const int CsEntryScenarioInstanceIdFieldNumber = 16;
  private static readonly pb::FieldCodec<uint?> _single_csEntryScenarioInstanceId_codec = pb::FieldCodec.ForStructWrapper<uint>(130);
  private uint? csEntryScenarioInstanceId_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint? CsEntryScenarioInstanceId {
    get { return csEntryScenarioInstanceId_; }
    set {
      csEntryScenarioInstanceId_ = value;
    }
  }

  /// <summary>Field number for the "bug_check_info_from_efi" field.</summary>
  public const int BugCheckInfoFromEfiFieldNumber = 17;
  private static readonly pb::FieldCodec<bool?> _single_bugCheckInfoFromEfi_codec = pb::FieldCodec.ForStructWrapper<bool>(138);
  private bool? bugCheckInfoFromEfi_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool? BugCheckInfoFromEfi {
    get { return bugCheckInfoFromEfi_; }
    set {
      bugCheckInfoFromEfi_ = value;
    }
  }

  /// <summary>Field number for the "checkpoint_status" field.</summary>
  public const int CheckpointStatusFieldNumber = 18;
  private static readonly pb::FieldCodec<uint?> _single_checkpointStatus_codec = pb::FieldCodec.ForStructWrapper<uint>(146);
  private uint? checkpointStatus_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint? CheckpointStatus {
    get { return checkpointStatus_; }
    set {
      checkpointStatus_ = value;
    }
  }

  /// <summary>Field number for the "event_time_bias_in_min" field.</summary>
  public const int EventTimeBiasInMinFieldNumber = 19;
  /// <summary>
  /// Signed Int32Value wrapper, so negative values are carried; tag 154 is 19 * 8 + 2.
  /// </summary>
  private static readonly pb::FieldCodec<int?> _single_eventTimeBiasInMin_codec = pb::FieldCodec.ForStructWrapper<int>(154);
  private int? eventTimeBiasInMin_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int? EventTimeBiasInMin {
    get { return eventTimeBiasInMin_; }
    set {
      eventTimeBiasInMin_ = value;
    }
  }

  /// <summary>Field number for the "boot_app_status_string" field.</summary>
  public const int BootAppStatusStringFieldNumber = 20;
  private static readonly pb::FieldCodec<string> _single_bootAppStatusString_codec = pb::FieldCodec.ForClassWrapper<string>(162);
  private string bootAppStatusString_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string BootAppStatusString {
    get { return bootAppStatusString_; }
    set {
      bootAppStatusString_ = value;
    }
  }

  /// <summary>Field number for the "unexpected_shutdown_type" field.</summary>
  public const int UnexpectedShutdownTypeFieldNumber = 21;
  /// <summary>
  /// Defaults to Unknown, the zero member; as a plain enum rather than a wrapper it cannot tell an
  /// explicit Unknown from never set, since both are skipped when writing.
  /// </summary>
  private global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType unexpectedShutdownType_ = global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType.Unknown;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType UnexpectedShutdownType {
    get { return unexpectedShutdownType_; }
    set {
      unexpectedShutdownType_ = value;
    }
  }

  /// <summary>Field number for the "name" field.</summary>
  public const int NameFieldNumber = 22;
  /// <summary>
  /// Field 22 gives tag 178 (22 * 8 + 2), which exceeds 127 and so takes two varint bytes; the
  /// codec counts both when sizing.
  /// </summary>
  private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(178);
  private string name_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Name {
    get { return name_; }
    set {
      name_ = value;
    }
  }

  /// <summary>Field number for the "description" field.</summary>
  public const int DescriptionFieldNumber = 23;
  private static readonly pb::FieldCodec<string> _single_description_codec = pb::FieldCodec.ForClassWrapper<string>(186);
  private string description_;
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Description {
    get { return description_; }
    set {
      description_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // Anything that is not an UnexpectedShutdownEvent, including null, becomes null through the as
    // cast and so compares unequal.
    return Equals(other as UnexpectedShutdownEvent);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(UnexpectedShutdownEvent other) {
    // Null is never equal; the identity check after it skips the field walk when both references
    // are the same object.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Timestamps compare by value through object.Equals, which also treats two nulls as equal and
    // null against a set value as unequal.
    if (!object.Equals(EventTime, other.EventTime)) return false;
    if (Severity != other.Severity) return false;
    // Lifted comparison on nullables: null differs from 0, so an unset value and an explicit zero
    // make two messages unequal.
    if (OriginalRecordId != other.OriginalRecordId) return false;
    if (BugcheckCode != other.BugcheckCode) return false;
    if (BugcheckCodeString != other.BugcheckCodeString) return false;
    if (BugcheckParameter1 != other.BugcheckParameter1) return false;
    if (BugcheckParameter2 != other.BugcheckParameter2) return false;
    if (BugcheckParameter3 != other.BugcheckParameter3) return false;
    if (BugcheckParameter4 != other.BugcheckParameter4) return false;
    if (SleepInProgress != other.SleepInProgress) return false;
    if (!object.Equals(PowerButtonTimestamp, other.PowerButtonTimestamp)) return false;
    if (BootAppStatus != other.BootAppStatus) return false;
    if (Checkpoint != other.Checkpoint) return false;
    if (ConnectedStandbyInProgress != other.ConnectedStandbyInProgress) return false;
    if (SystemSleepTransitionsToOn != other.SystemSleepTransitionsToOn) return false;
    if (CsEntryScenarioInstanceId != other.CsEntryScenarioInstanceId) return false;
    if (BugCheckInfoFromEfi != other.BugCheckInfoFromEfi) return false;
    if (CheckpointStatus != other.CheckpointStatus) return false;
    if (EventTimeBiasInMin != other.EventTimeBiasInMin) return false;
    if (BootAppStatusString != other.BootAppStatusString) return false;
    if (UnexpectedShutdownType != other.UnexpectedShutdownType) return false;
    if (Name != other.Name) return false;
    if (Description != other.Description) return false;
    // Unknown fields count too: two messages with the same known fields but different unrecognized
    // data are unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // XOR-combines the hash of each set field onto a seed of 1; a field left null or at its enum
    // default adds nothing. Equal messages get equal hashes, because Equals requires matching
    // values in every field hashed here.
    int hash = 1;
    if (eventTime_ != null) hash ^= EventTime.GetHashCode();
    // Example: with Severity at LogAlways the hash is unchanged; any other level XORs in that enum
    // value's hash.
    if (Severity != global::Torritix.TechHub.Datatypes.EventSeverityLevel.LogAlways) hash ^= Severity.GetHashCode();
    if (originalRecordId_ != null) hash ^= OriginalRecordId.GetHashCode();
    if (bugcheckCode_ != null) hash ^= BugcheckCode.GetHashCode();
    if (bugcheckCodeString_ != null) hash ^= BugcheckCodeString.GetHashCode();
    if (bugcheckParameter1_ != null) hash ^= BugcheckParameter1.GetHashCode();
    if (bugcheckParameter2_ != null) hash ^= BugcheckParameter2.GetHashCode();
    if (bugcheckParameter3_ != null) hash ^= BugcheckParameter3.GetHashCode();
    if (bugcheckParameter4_ != null) hash ^= BugcheckParameter4.GetHashCode();
    if (sleepInProgress_ != null) hash ^= SleepInProgress.GetHashCode();
    if (powerButtonTimestamp_ != null) hash ^= PowerButtonTimestamp.GetHashCode();
    if (bootAppStatus_ != null) hash ^= BootAppStatus.GetHashCode();
    if (checkpoint_ != null) hash ^= Checkpoint.GetHashCode();
    if (connectedStandbyInProgress_ != null) hash ^= ConnectedStandbyInProgress.GetHashCode();
    if (systemSleepTransitionsToOn_ != null) hash ^= SystemSleepTransitionsToOn.GetHashCode();
    if (csEntryScenarioInstanceId_ != null) hash ^= CsEntryScenarioInstanceId.GetHashCode();
    if (bugCheckInfoFromEfi_ != null) hash ^= BugCheckInfoFromEfi.GetHashCode();
    if (checkpointStatus_ != null) hash ^= CheckpointStatus.GetHashCode();
    if (eventTimeBiasInMin_ != null) hash ^= EventTimeBiasInMin.GetHashCode();
    if (bootAppStatusString_ != null) hash ^= BootAppStatusString.GetHashCode();
    // Same rule as Severity: Unknown contributes nothing, every other shutdown type XORs in its
    // hash.
    if (UnexpectedShutdownType != global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType.Unknown) hash ^= UnexpectedShutdownType.GetHashCode();
    if (name_ != null) hash ^= Name.GetHashCode();
    if (description_ != null) hash ^= Description.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    // Any field added to the class needs a term here and in Equals, or equal-looking messages may
    // hash or compare inconsistently.
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as diagnostic JSON; the DebuggerDisplay attribute on the class shows
    // this same text.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage calls back into InternalWriteTo below; no size is computed here, so a length
    // prefix for this message must come from CalculateSize, and the two must agree byte for byte.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are emitted in ascending field number; CalculateSize mirrors this list condition for
    // condition, so a field added here needs a matching size term there.
    if (eventTime_ != null) {
      output.WriteRawTag(10);
      output.WriteMessage(EventTime);
    }
    // LogAlways is never written. A reader therefore sees an absent field and keeps its default,
    // so an explicit LogAlways does not survive a round trip as anything different.
    if (Severity != global::Torritix.TechHub.Datatypes.EventSeverityLevel.LogAlways) {
      // Tag 16 is field 2 times 8 plus wire type 0 (varint); the enum goes out as its int value.
      output.WriteRawTag(16);
      output.WriteEnum((int) Severity);
    }
    if (originalRecordId_ != null) {
      // The codec writes tag 26, a length and the Int64Value body; a value of 0 still produces the
      // tag and an empty wrapper, so presence survives the round trip.
      _single_originalRecordId_codec.WriteTagAndValue(ref output, OriginalRecordId);
    }
    if (bugcheckCode_ != null) {
      _single_bugcheckCode_codec.WriteTagAndValue(ref output, BugcheckCode);
    }
    if (bugcheckCodeString_ != null) {
      _single_bugcheckCodeString_codec.WriteTagAndValue(ref output, BugcheckCodeString);
    }
    if (bugcheckParameter1_ != null) {
      _single_bugcheckParameter1_codec.WriteTagAndValue(ref output, BugcheckParameter1);
    }
    if (bugcheckParameter2_ != null) {
      _single_bugcheckParameter2_codec.WriteTagAndValue(ref output, BugcheckParameter2);
    }
    if (bugcheckParameter3_ != null) {
      _single_bugcheckParameter3_codec.WriteTagAndValue(ref output, BugcheckParameter3);
    }
    if (bugcheckParameter4_ != null) {
      _single_bugcheckParameter4_codec.WriteTagAndValue(ref output, BugcheckParameter4);
    }
    if (sleepInProgress_ != null) {
      _single_sleepInProgress_codec.WriteTagAndValue(ref output, SleepInProgress);
    }
    if (powerButtonTimestamp_ != null) {
      // Tag 90 is 11 * 8 + 2; WriteMessage adds the nested length before the Timestamp's bytes.
      output.WriteRawTag(90);
      output.WriteMessage(PowerButtonTimestamp);
    }
    if (bootAppStatus_ != null) {
      _single_bootAppStatus_codec.WriteTagAndValue(ref output, BootAppStatus);
    }
    if (checkpoint_ != null) {
      _single_checkpoint_codec.WriteTagAndValue(ref output, Checkpoint);
    }
    if (connectedStandbyInProgress_ != null) {
      _single_connectedStandbyInProgress_codec.WriteTagAndValue(ref output, ConnectedStandbyInProgress);
    }
    if (systemSleepTransitionsToOn_ != null) {
      _single_systemSleepTransitionsToOn_codec.WriteTagAndValue(ref output, SystemSleepTransitionsToOn);
    }
    if (csEntryScenarioInstanceId_ != null) {
      _single_csEntryScenarioInstanceId_codec.WriteTagAndValue(ref output, CsEntryScenarioInstanceId);
    }
    if (bugCheckInfoFromEfi_ != null) {
      _single_bugCheckInfoFromEfi_codec.WriteTagAndValue(ref output, BugCheckInfoFromEfi);
    }
    if (checkpointStatus_ != null) {
      _single_checkpointStatus_codec.WriteTagAndValue(ref output, CheckpointStatus);
    }
    if (eventTimeBiasInMin_ != null) {
      _single_eventTimeBiasInMin_codec.WriteTagAndValue(ref output, EventTimeBiasInMin);
    }
    if (bootAppStatusString_ != null) {
      _single_bootAppStatusString_codec.WriteTagAndValue(ref output, BootAppStatusString);
    }
    if (UnexpectedShutdownType != global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType.Unknown) {
      // Field 21's varint tag is 21 * 8 = 168, which needs two varint bytes: the low seven bits,
      // 40, with the continuation bit set give 168, and 168 >> 7 gives 1. Hence the pair (168, 1),
      // and the 2 + in CalculateSize.
      output.WriteRawTag(168, 1);
      output.WriteEnum((int) UnexpectedShutdownType);
    }
    if (name_ != null) {
      _single_name_codec.WriteTagAndValue(ref output, Name);
    }
    if (description_ != null) {
      _single_description_codec.WriteTagAndValue(ref output, Description);
    }
    if (_unknownFields != null) {
      // Unrecognized fields go last, as they were read, so data this class has no field for is
      // passed on rather than dropped.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Mirrors InternalWriteTo condition for condition; if the two disagree, a length prefix would
    // not match the bytes written after it.
    int size = 0;
    if (eventTime_ != null) {
      // One byte for tag 10 plus ComputeMessageSize, which already includes the nested length
      // prefix.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(EventTime);
    }
    if (Severity != global::Torritix.TechHub.Datatypes.EventSeverityLevel.LogAlways) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Severity);
    }
    if (originalRecordId_ != null) {
      // CalculateSizeWithTag counts the tag byte, the length and the wrapper body together, so no
      // separate tag term is added.
      size += _single_originalRecordId_codec.CalculateSizeWithTag(OriginalRecordId);
    }
    if (bugcheckCode_ != null) {
      size += _single_bugcheckCode_codec.CalculateSizeWithTag(BugcheckCode);
    }
    if (bugcheckCodeString_ != null) {
      size += _single_bugcheckCodeString_codec.CalculateSizeWithTag(BugcheckCodeString);
    }
    if (bugcheckParameter1_ != null) {
      size += _single_bugcheckParameter1_codec.CalculateSizeWithTag(BugcheckParameter1);
    }
    if (bugcheckParameter2_ != null) {
      size += _single_bugcheckParameter2_codec.CalculateSizeWithTag(BugcheckParameter2);
    }
    if (bugcheckParameter3_ != null) {
      size += _single_bugcheckParameter3_codec.CalculateSizeWithTag(BugcheckParameter3);
    }
    if (bugcheckParameter4_ != null) {
      size += _single_bugcheckParameter4_codec.CalculateSizeWithTag(BugcheckParameter4);
    }
    if (sleepInProgress_ != null) {
      size += _single_sleepInProgress_codec.CalculateSizeWithTag(SleepInProgress);
    }
    if (powerButtonTimestamp_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerButtonTimestamp);
    }
    if (bootAppStatus_ != null) {
      size += _single_bootAppStatus_codec.CalculateSizeWithTag(BootAppStatus);
    }
    if (checkpoint_ != null) {
      size += _single_checkpoint_codec.CalculateSizeWithTag(Checkpoint);
    }
    if (connectedStandbyInProgress_ != null) {
      size += _single_connectedStandbyInProgress_codec.CalculateSizeWithTag(ConnectedStandbyInProgress);
    }
    if (systemSleepTransitionsToOn_ != null) {
      size += _single_systemSleepTransitionsToOn_codec.CalculateSizeWithTag(SystemSleepTransitionsToOn);
    }
    if (csEntryScenarioInstanceId_ != null) {
      size += _single_csEntryScenarioInstanceId_codec.CalculateSizeWithTag(CsEntryScenarioInstanceId);
    }
    if (bugCheckInfoFromEfi_ != null) {
      size += _single_bugCheckInfoFromEfi_codec.CalculateSizeWithTag(BugCheckInfoFromEfi);
    }
    if (checkpointStatus_ != null) {
      size += _single_checkpointStatus_codec.CalculateSizeWithTag(CheckpointStatus);
    }
    if (eventTimeBiasInMin_ != null) {
      size += _single_eventTimeBiasInMin_codec.CalculateSizeWithTag(EventTimeBiasInMin);
    }
    if (bootAppStatusString_ != null) {
      size += _single_bootAppStatusString_codec.CalculateSizeWithTag(BootAppStatusString);
    }
    if (UnexpectedShutdownType != global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType.Unknown) {
      // 2 for the two-byte tag (168, 1) written in InternalWriteTo, plus the varint size of the
      // enum value.
      size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) UnexpectedShutdownType);
    }
    if (name_ != null) {
      // Tags 178 and 186 are two bytes each; the codecs include them in CalculateSizeWithTag.
      size += _single_name_codec.CalculateSizeWithTag(Name);
    }
    if (description_ != null) {
      size += _single_description_codec.CalculateSizeWithTag(Description);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(UnexpectedShutdownEvent other) {
    // Merging null is a no-op rather than an error.
    if (other == null) {
      return;
    }
    // An incoming Timestamp merges into this message's own instance, created if missing, so this
    // message never holds a reference to other's Timestamp.
    if (other.eventTime_ != null) {
      if (eventTime_ == null) {
        EventTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
      }
      EventTime.MergeFrom(other.EventTime);
    }
    // Only a non-default severity overrides, so merging a message left at LogAlways keeps the
    // current level.
    if (other.Severity != global::Torritix.TechHub.Datatypes.EventSeverityLevel.LogAlways) {
      Severity = other.Severity;
    }
    if (other.originalRecordId_ != null) {
      // Set fields from other win, except that a present 0 does not overwrite a value already
      // here. Example: this holds 5 and other holds 0, result 5; this holds null and other holds
      // 0, result 0; other holds 7, result 7.
      if (originalRecordId_ == null || other.OriginalRecordId != 0L) {
        OriginalRecordId = other.OriginalRecordId;
      }
    }
    if (other.bugcheckCode_ != null) {
      if (bugcheckCode_ == null || other.BugcheckCode != 0) {
        BugcheckCode = other.BugcheckCode;
      }
    }
    if (other.bugcheckCodeString_ != null) {
      // Same rule for strings: an incoming empty string only fills a field that is still null, and
      // any other string replaces the current one.
      if (bugcheckCodeString_ == null || other.BugcheckCodeString != "") {
        BugcheckCodeString = other.BugcheckCodeString;
      }
    }
    if (other.bugcheckParameter1_ != null) {
      if (bugcheckParameter1_ == null || other.BugcheckParameter1 != "") {
        BugcheckParameter1 = other.BugcheckParameter1;
      }
    }
    if (other.bugcheckParameter2_ != null) {
      if (bugcheckParameter2_ == null || other.BugcheckParameter2 != "") {
        BugcheckParameter2 = other.BugcheckParameter2;
      }
    }
    if (other.bugcheckParameter3_ != null) {
      if (bugcheckParameter3_ == null || other.BugcheckParameter3 != "") {
        BugcheckParameter3 = other.BugcheckParameter3;
      }
    }
    if (other.bugcheckParameter4_ != null) {
      if (bugcheckParameter4_ == null || other.BugcheckParameter4 != "") {
        BugcheckParameter4 = other.BugcheckParameter4;
      }
    }
    if (other.sleepInProgress_ != null) {
      if (sleepInProgress_ == null || other.SleepInProgress != 0) {
        SleepInProgress = other.SleepInProgress;
      }
    }
    if (other.powerButtonTimestamp_ != null) {
      if (powerButtonTimestamp_ == null) {
        PowerButtonTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
      }
      PowerButtonTimestamp.MergeFrom(other.PowerButtonTimestamp);
    }
    if (other.bootAppStatus_ != null) {
      if (bootAppStatus_ == null || other.BootAppStatus != 0) {
        BootAppStatus = other.BootAppStatus;
      }
    }
    if (other.checkpoint_ != null) {
      if (checkpoint_ == null || other.Checkpoint != 0) {
        Checkpoint = other.Checkpoint;
      }
    }
    if (other.connectedStandbyInProgress_ != null) {
      // For bools, an incoming false only fills a null field, while true always overwrites.
      if (connectedStandbyInProgress_ == null || other.ConnectedStandbyInProgress != false) {
        ConnectedStandbyInProgress = other.ConnectedStandbyInProgress;
      }
    }
    if (other.systemSleepTransitionsToOn_ != null) {
      if (systemSleepTransitionsToOn_ == null || other.SystemSleepTransitionsToOn != 0) {
        SystemSleepTransitionsToOn = other.SystemSleepTransitionsToOn;
      }
    }
    if (other.csEntryScenarioInstanceId_ != null) {
      if (csEntryScenarioInstanceId_ == null || other.CsEntryScenarioInstanceId != 0) {
        CsEntryScenarioInstanceId = other.CsEntryScenarioInstanceId;
      }
    }
    if (other.bugCheckInfoFromEfi_ != null) {
      if (bugCheckInfoFromEfi_ == null || other.BugCheckInfoFromEfi != false) {
        BugCheckInfoFromEfi = other.BugCheckInfoFromEfi;
      }
    }
    if (other.checkpointStatus_ != null) {
      if (checkpointStatus_ == null || other.CheckpointStatus != 0) {
        CheckpointStatus = other.CheckpointStatus;
      }
    }
    if (other.eventTimeBiasInMin_ != null) {
      if (eventTimeBiasInMin_ == null || other.EventTimeBiasInMin != 0) {
        EventTimeBiasInMin = other.EventTimeBiasInMin;
      }
    }
    if (other.bootAppStatusString_ != null) {
      if (bootAppStatusString_ == null || other.BootAppStatusString != "") {
        BootAppStatusString = other.BootAppStatusString;
      }
    }
    // Unknown in other leaves the current shutdown type in place.
    if (other.UnexpectedShutdownType != global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType.Unknown) {
      UnexpectedShutdownType = other.UnexpectedShutdownType;
    }
    if (other.name_ != null) {
      if (name_ == null || other.Name != "") {
        Name = other.Name;
      }
    }
    if (other.description_ != null) {
      if (description_ == null || other.Description != "") {
        Description = other.Description;
      }
    }
    // Adds other's unrecognized fields to this message's set, creating the set if it was null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage calls InternalMergeFrom; parsing merges into the current state, so reading
    // into a populated instance keeps every field absent from the input.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop; each tag is the field number
    // times 8 plus the wire type, so the cases match the numbers used when writing.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unrecognized tags, including a known field number arriving with a different wire type,
          // are stored and not rejected.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // A repeated tag 10 merges into the Timestamp already read instead of replacing it.
          if (eventTime_ == null) {
            EventTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
          }
          input.ReadMessage(EventTime);
          break;
        }
        case 16: {
          // Cast without a range check: a number with no EventSeverityLevel member is kept as that
          // raw value. A repeated tag overwrites, so the last occurrence wins, even an explicit
          // LogAlways.
          Severity = (global::Torritix.TechHub.Datatypes.EventSeverityLevel) input.ReadEnum();
          break;
        }
        case 26: {
          long? value = _single_originalRecordId_codec.Read(ref input);
          // Same zero rule as MergeFrom: if the field arrives twice, say 7 then 0, the result is
          // 7; 0 then 7 gives 7.
          if (originalRecordId_ == null || value != 0L) {
            OriginalRecordId = value;
          }
          break;
        }
        case 34: {
          uint? value = _single_bugcheckCode_codec.Read(ref input);
          if (bugcheckCode_ == null || value != 0) {
            BugcheckCode = value;
          }
          break;
        }
        case 42: {
          string value = _single_bugcheckCodeString_codec.Read(ref input);
          // An empty string read from the wire only fills a field that is still null.
          if (bugcheckCodeString_ == null || value != "") {
            BugcheckCodeString = value;
          }
          break;
        }
        case 50: {
          string value = _single_bugcheckParameter1_codec.Read(ref input);
          if (bugcheckParameter1_ == null || value != "") {
            BugcheckParameter1 = value;
          }
          break;
        }
        case 58: {
          string value = _single_bugcheckParameter2_codec.Read(ref input);
          if (bugcheckParameter2_ == null || value != "") {
            BugcheckParameter2 = value;
          }
          break;
        }
        case 66: {
          string value = _single_bugcheckParameter3_codec.Read(ref input);
          if (bugcheckParameter3_ == null || value != "") {
            BugcheckParameter3 = value;
          }
          break;
        }
        case 74: {
          string value = _single_bugcheckParameter4_codec.Read(ref input);
          if (bugcheckParameter4_ == null || value != "") {
            BugcheckParameter4 = value;
          }
          break;
        }
        case 82: {
          uint? value = _single_sleepInProgress_codec.Read(ref input);
          if (sleepInProgress_ == null || value != 0) {
            SleepInProgress = value;
          }
          break;
        }
        case 90: {
          // Same merge-into-existing handling as tag 10, for the power button Timestamp.
          if (powerButtonTimestamp_ == null) {
            PowerButtonTimestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
          }
          input.ReadMessage(PowerButtonTimestamp);
          break;
        }
        case 98: {
          uint? value = _single_bootAppStatus_codec.Read(ref input);
          if (bootAppStatus_ == null || value != 0) {
            BootAppStatus = value;
          }
          break;
        }
        case 106: {
          uint? value = _single_checkpoint_codec.Read(ref input);
          if (checkpoint_ == null || value != 0) {
            Checkpoint = value;
          }
          break;
        }
        case 114: {
          bool? value = _single_connectedStandbyInProgress_codec.Read(ref input);
          // A false read from the wire only fills a null field; a true always replaces.
          if (connectedStandbyInProgress_ == null || value != false) {
            ConnectedStandbyInProgress = value;
          }
          break;
        }
        case 122: {
          uint? value = _single_systemSleepTransitionsToOn_codec.Read(ref input);
          if (systemSleepTransitionsToOn_ == null || value != 0) {
            SystemSleepTransitionsToOn = value;
          }
          break;
        }
        case 130: {
          uint? value = _single_csEntryScenarioInstanceId_codec.Read(ref input);
          if (csEntryScenarioInstanceId_ == null || value != 0) {
            CsEntryScenarioInstanceId = value;
          }
          break;
        }
        case 138: {
          bool? value = _single_bugCheckInfoFromEfi_codec.Read(ref input);
          if (bugCheckInfoFromEfi_ == null || value != false) {
            BugCheckInfoFromEfi = value;
          }
          break;
        }
        case 146: {
          uint? value = _single_checkpointStatus_codec.Read(ref input);
          if (checkpointStatus_ == null || value != 0) {
            CheckpointStatus = value;
          }
          break;
        }
        case 154: {
          // Signed values, including negatives, are read as-is; only a 0 is held back from
          // replacing an existing value.
          int? value = _single_eventTimeBiasInMin_codec.Read(ref input);
          if (eventTimeBiasInMin_ == null || value != 0) {
            EventTimeBiasInMin = value;
          }
          break;
        }
        case 162: {
          string value = _single_bootAppStatusString_codec.Read(ref input);
          if (bootAppStatusString_ == null || value != "") {
            BootAppStatusString = value;
          }
          break;
        }
        case 168: {
          // Tag 168 is the decoded value of the two bytes (168, 1) written for field 21; numbers
          // with no ShutdownType member are kept as raw values, and the last occurrence wins.
          UnexpectedShutdownType = (global::Torritix.TechHub.Datatypes.UnexpectedShutdownEvent.Types.ShutdownType) input.ReadEnum();
          break;
        }
        case 178: {
          string value = _single_name_codec.Read(ref input);
          if (name_ == null || value != "") {
            Name = value;
          }
          break;
        }
        case 186: {
          string value = _single_description_codec.Read(ref input);
          if (description_ == null || value != "") {
            Description = value;
          }
          break;
        }
      }
    }
  }
  #region Nested types
  /// <summary>Container for nested types declared in the UnexpectedShutdownEvent message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Wire values of the shutdown type; Unknown = 0 is the default and is never written.
    /// OriginalName keeps the proto names for JSON formatting and reflection.
    /// </summary>
    public enum ShutdownType {
      [pbr::OriginalName("Unknown")] Unknown = 0,
      [pbr::OriginalName("Bugcheck")] Bugcheck = 1,
      [pbr::OriginalName("HardReset")] HardReset = 2,
      [pbr::OriginalName("RandomRestart")] RandomRestart = 3,
    }

  }
  #endregion

}

#endregion Messages
#endregion Designer generated code
