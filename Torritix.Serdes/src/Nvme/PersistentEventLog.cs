/*
 * Holds an NVMe persistent event log as a protobuf message: an optional nested Header plus an
 * ordered list of PersistentEvent messages. Both classes work the same way. Parsing starts from
 * the static Parser's empty instance, and InternalMergeFrom fills it tag by tag. WriteTo and
 * CalculateSize emit and measure the same fields in ascending field-number order, skipping any
 * field left at its default. Fields not recognized on parse are kept in _unknownFields and written
 * back after the known ones, so a round trip preserves them. Clone deep-copies, MergeFrom overlays
 * another instance, and Equals and GetHashCode compare every field including unknown ones.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Nvme {

#region Messages
/// <summary>Persistent Event Log</summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class PersistentEventLog : pb::IMessage<PersistentEventLog>, pb::IBufferMessage {
  /// <summary>
  /// Stays null until parsing or merging meets a field number this class does not know. That is why
  /// every method that touches it checks for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// Field 1 with the length-delimited wire type gives the one-byte tag (1 &lt;&lt; 3) | 2 = 10.
  /// That value is what InternalWriteTo writes and InternalMergeFrom matches.
  /// </summary>
  public const int HeaderFieldNumber = 1;
  private global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header header_;

  /// <summary>Field number for the "event" field.</summary>
  public const int EventFieldNumber = 2;

  /// <summary>
  /// The factory lambda gives every parse a fresh, empty PersistentEventLog, which
  /// InternalMergeFrom then fills.
  /// </summary>
  private static readonly pb::MessageParser<PersistentEventLog> _parser = new pb::MessageParser<PersistentEventLog>(() => new PersistentEventLog());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<PersistentEventLog> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 must match this message's position in the file descriptor's message list. The nested
    // Header descriptor is then looked up under this one.
    get { return global::Torritix.Serdes.Nvme.PersistentEventReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Tag 18 is field 2 with the length-delimited wire type: (2 &lt;&lt; 3) | 2. The codec writes
  /// and reads each list element under that tag, using the PersistentEvent parser for the bodies.
  /// </summary>
  private static readonly pb::FieldCodec<global::Torritix.Serdes.Nvme.PersistentEvent> _repeated_event_codec
      = pb::FieldCodec.ForMessage(18, global::Torritix.Serdes.Nvme.PersistentEvent.Parser);
  private readonly pbc::RepeatedField<global::Torritix.Serdes.Nvme.PersistentEvent> event_ = new pbc::RepeatedField<global::Torritix.Serdes.Nvme.PersistentEvent>();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PersistentEventLog() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PersistentEventLog(PersistentEventLog other) : this() {
    // Header is cloned rather than shared, so editing the copy's header cannot change the source.
    // A null header stays null, meaning the field is absent.
    header_ = other.header_ != null ? other.header_.Clone() : null;
    // Cloning the repeated field gives the copy its own list, with its own copies of the elements.
    // Adding to or removing from one log never affects the other.
    event_ = other.event_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public PersistentEventLog Clone() {
    // Delegates to the copy constructor, so the result has no mutable state in common with this
    // instance.
    return new PersistentEventLog(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header Header {
    // A null Header means the field is absent. InternalWriteTo and CalculateSize then skip tag 10
    // entirely.
    get { return header_; }
    set {
      header_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::Torritix.Serdes.Nvme.PersistentEvent> Event {
    // Getter only: callers add, remove or replace events by mutating this list in place. The list
    // reference itself is never swapped after construction.
    get { return event_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as PersistentEventLog);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(PersistentEventLog other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // object.Equals treats two null headers as equal and a null against a non-null header as
    // unequal, then falls through to Header.Equals.
    if (!object.Equals(Header, other.Header)) return false;
    // List equality is element by element and order-sensitive. The same events in a different
    // order make the logs unequal.
    if(!event_.Equals(other.event_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in each part. An absent header adds nothing, so two logs that are
    // Equals also hash the same.
    int hash = 1;
    if (header_ != null) hash ^= Header.GetHashCode();
    hash ^= event_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands the stream to the buffer-based writer, which ends up in InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (header_ != null) {
      // Tag 10 is followed by the header's length and body. It is written only when a header is
      // set, so an empty header object still produces a tag and a zero length.
      output.WriteRawTag(10);
      output.WriteMessage(Header);
    }
    // Writes one tag-18 record per event, in list order. An empty list writes nothing.
    event_.WriteTo(ref output, _repeated_event_codec);
    if (_unknownFields != null) {
      // Unknown fields go last, after all known fields, so their original relative order is kept
      // but not their position among known fields.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (header_ != null) {
      // The 1 is the single tag byte. ComputeMessageSize adds the varint length prefix plus the
      // header's own CalculateSize. For example, a 20-byte header body costs 1 + 1 + 20 = 22
      // bytes.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
    }
    // Sums tag, length prefix and body for every event. It gives 0 for an empty list, matching
    // what InternalWriteTo emits.
    size += event_.CalculateSize(_repeated_event_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(PersistentEventLog other) {
    // Merging a null source is a no-op, not an error.
    if (other == null) {
      return;
    }
    if (other.header_ != null) {
      if (header_ == null) {
        // A missing local header is created first so the source header can be merged field by
        // field rather than assigned by reference. This keeps the two logs independent.
        Header = new global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header();
      }
      Header.MergeFrom(other.Header);
    }
    // Events are appended after the existing ones, never deduplicated. Merging a log with itself
    // doubles its event count.
    event_.Add(other.event_);
    // Unknown fields from the source are added to this instance's set, creating it if it was null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Routes the stream through the buffer-based parser, which ends up in InternalMergeFrom below.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 once the input or the current message limit is exhausted, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any tag not matched below, including a known field number with an unexpected wire
          // type, is consumed and kept rather than rejected.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // If tag 10 appears more than once, later occurrences merge into the existing header
          // instead of replacing it. Fields set by an earlier occurrence survive unless
          // overwritten.
          if (header_ == null) {
            Header = new global::Torritix.Serdes.Nvme.PersistentEventLog.Types.Header();
          }
          input.ReadMessage(Header);
          break;
        }
        case 18: {
          // Each tag-18 record appends one parsed PersistentEvent, so the list keeps the order in
          // which events appear on the wire.
          event_.AddEntriesFrom(ref input, _repeated_event_codec);
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the PersistentEventLog message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// The NVMe Spec defines a generic Header that covers all types of Event type specific logs, 
    /// In addition, the header contains mandatory information on where/how the logs were obtained. 
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class Header : pb::IMessage<Header>, pb::IBufferMessage {
      /// <summary>
      /// Supplies a new empty Header for each parse. The same factory backs the public Parser
      /// property.
      /// </summary>
      private static readonly pb::MessageParser<Header> _parser = new pb::MessageParser<Header>(() => new Header());
      /// <summary>
      /// Null until an unrecognized field is read or merged in; all uses below check for null.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<Header> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Header is the first nested type of PersistentEventLog, so it must stay at position 0 in
        // that descriptor's nested-type list.
        get { return global::Torritix.Serdes.Nvme.PersistentEventLog.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public Header() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public Header(Header other) : this() {
        // Scalars, strings and ByteStrings are copied by reference or value. Strings and
        // ByteStrings are immutable, so sharing them cannot leak changes between copies.
        logIdentifier_ = other.logIdentifier_;
        totalNumberOfEvents_ = other.totalNumberOfEvents_;
        totalLogLength_ = other.totalLogLength_;
        logRevision_ = other.logRevision_;
        logHeaderLength_ = other.logHeaderLength_;
        // Timestamp is a mutable message, so it alone among these fields is cloned. Null stays
        // null.
        timestamp_ = other.timestamp_ != null ? other.timestamp_.Clone() : null;
        powerOnHours_ = other.powerOnHours_;
        powerCycleCount_ = other.powerCycleCount_;
        pciVendorId_ = other.pciVendorId_;
        pciSubsystemVendorId_ = other.pciSubsystemVendorId_;
        serialNumber_ = other.serialNumber_;
        modelNumber_ = other.modelNumber_;
        nvmSubsystemNvmeQualifiedName_ = other.nvmSubsystemNvmeQualifiedName_;
        supportedEventsBitmap_ = other.supportedEventsBitmap_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public Header Clone() {
        return new Header(this);
      }

      /// <summary>Field number for the "log_identifier" field.</summary>
      public const int LogIdentifierFieldNumber = 1;
      /// <summary>
      /// int32 is encoded as a varint. A negative value is sign-extended and always takes 10 bytes
      /// on the wire.
      /// </summary>
      private int logIdentifier_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int LogIdentifier {
        get { return logIdentifier_; }
        set {
          logIdentifier_ = value;
        }
      }

      /// <summary>Field number for the "total_number_of_events" field.</summary>
      public const int TotalNumberOfEventsFieldNumber = 5;
      /// <summary>
      /// Unsigned 32-bit count. A value of 0 is indistinguishable from "not set" and is never
      /// written.
      /// </summary>
      private uint totalNumberOfEvents_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public uint TotalNumberOfEvents {
        get { return totalNumberOfEvents_; }
        set {
          totalNumberOfEvents_ = value;
        }
      }

      /// <summary>Field number for the "total_log_length" field.</summary>
      public const int TotalLogLengthFieldNumber = 6;
      /// <summary>
      /// Unsigned 64-bit length. Like the other scalars, 0 means absent for writing, hashing and
      /// merging.
      /// </summary>
      private ulong totalLogLength_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ulong TotalLogLength {
        get { return totalLogLength_; }
        set {
          totalLogLength_ = value;
        }
      }

      /// <summary>Field number for the "log_revision" field.</summary>
      public const int LogRevisionFieldNumber = 7;
      private int logRevision_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int LogRevision {
        get { return logRevision_; }
        set {
          logRevision_ = value;
        }
      }

      /// <summary>Field number for the "log_header_length" field.</summary>
      public const int LogHeaderLengthFieldNumber = 9;
      private int logHeaderLength_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int LogHeaderLength {
        get { return logHeaderLength_; }
        set {
          logHeaderLength_ = value;
        }
      }

      /// <summary>Field number for the "timestamp" field.</summary>
      public const int TimestampFieldNumber = 10;
      /// <summary>
      /// Nullable message field. Null means absent, while a Timestamp set to the epoch is still
      /// written because only null is skipped.
      /// </summary>
      private global::Google.Protobuf.WellKnownTypes.Timestamp timestamp_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Google.Protobuf.WellKnownTypes.Timestamp Timestamp {
        get { return timestamp_; }
        set {
          timestamp_ = value;
        }
      }

      /// <summary>Field number for the "power_on_hours" field.</summary>
      public const int PowerOnHoursFieldNumber = 11;
      /// <summary>
      /// Starts as the empty ByteString rather than null. The Length checks below can therefore
      /// read it without a null test.
      /// </summary>
      private pb::ByteString powerOnHours_ = pb::ByteString.Empty;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public pb::ByteString PowerOnHours {
        get { return powerOnHours_; }
        set {
          // CheckNotNull throws ArgumentNullException on null. To clear the field, assign
          // ByteString.Empty instead.
          powerOnHours_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
      }

      /// <summary>Field number for the "power_cycle_count" field.</summary>
      public const int PowerCycleCountFieldNumber = 12;
      private ulong powerCycleCount_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ulong PowerCycleCount {
        get { return powerCycleCount_; }
        set {
          powerCycleCount_ = value;
        }
      }

      /// <summary>Field number for the "pci_vendor_id" field.</summary>
      public const int PciVendorIdFieldNumber = 13;
      private int pciVendorId_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int PciVendorId {
        get { return pciVendorId_; }
        set {
          pciVendorId_ = value;
        }
      }

      /// <summary>Field number for the "pci_subsystem_vendor_id" field.</summary>
      public const int PciSubsystemVendorIdFieldNumber = 14;
      private int pciSubsystemVendorId_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int PciSubsystemVendorId {
        get { return pciSubsystemVendorId_; }
        set {
          pciSubsystemVendorId_ = value;
        }
      }

      /// <summary>Field number for the "serial_number" field.</summary>
      public const int SerialNumberFieldNumber = 15;
      /// <summary>
      /// Defaults to the empty string. An empty value is treated as unset and is not serialized.
      /// </summary>
      private string serialNumber_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string SerialNumber {
        get { return serialNumber_; }
        set {
          // Rejects null with ArgumentNullException; assign "" to clear the field.
          serialNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
      }

      /// <summary>Field number for the "model_number" field.</summary>
      public const int ModelNumberFieldNumber = 16;
      private string modelNumber_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string ModelNumber {
        get { return modelNumber_; }
        set {
          modelNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
      }

      /// <summary>Field number for the "nvm_subsystem_nvme_qualified_name" field.</summary>
      public const int NvmSubsystemNvmeQualifiedNameFieldNumber = 17;
      private string nvmSubsystemNvmeQualifiedName_ = "";
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string NvmSubsystemNvmeQualifiedName {
        get { return nvmSubsystemNvmeQualifiedName_; }
        set {
          nvmSubsystemNvmeQualifiedName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
      }

      /// <summary>Field number for the "supported_events_bitmap" field.</summary>
      public const int SupportedEventsBitmapFieldNumber = 126;
      /// <summary>
      /// Field 126 needs a two-byte tag. The tag byte pair and the size of 2 used later both come
      /// from that number.
      /// </summary>
      private pb::ByteString supportedEventsBitmap_ = pb::ByteString.Empty;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public pb::ByteString SupportedEventsBitmap {
        get { return supportedEventsBitmap_; }
        set {
          // Null is rejected here too, so every length check on this field can assume a non-null
          // ByteString.
          supportedEventsBitmap_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        return Equals(other as Header);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(Header other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (LogIdentifier != other.LogIdentifier) return false;
        if (TotalNumberOfEvents != other.TotalNumberOfEvents) return false;
        if (TotalLogLength != other.TotalLogLength) return false;
        if (LogRevision != other.LogRevision) return false;
        if (LogHeaderLength != other.LogHeaderLength) return false;
        // Handles a null Timestamp on either side before falling back to the Timestamp message's
        // own equality.
        if (!object.Equals(Timestamp, other.Timestamp)) return false;
        // ByteString's == compares contents byte by byte, not references. Two separately read
        // copies of the same bytes are equal.
        if (PowerOnHours != other.PowerOnHours) return false;
        if (PowerCycleCount != other.PowerCycleCount) return false;
        if (PciVendorId != other.PciVendorId) return false;
        if (PciSubsystemVendorId != other.PciSubsystemVendorId) return false;
        // String == is an ordinal, case-sensitive comparison.
        if (SerialNumber != other.SerialNumber) return false;
        if (ModelNumber != other.ModelNumber) return false;
        if (NvmSubsystemNvmeQualifiedName != other.NvmSubsystemNvmeQualifiedName) return false;
        if (SupportedEventsBitmap != other.SupportedEventsBitmap) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        // Each field contributes only when it differs from its default. Default-valued fields,
        // which Equals treats as equal, then leave the hash unchanged.
        if (LogIdentifier != 0) hash ^= LogIdentifier.GetHashCode();
        if (TotalNumberOfEvents != 0) hash ^= TotalNumberOfEvents.GetHashCode();
        if (TotalLogLength != 0UL) hash ^= TotalLogLength.GetHashCode();
        if (LogRevision != 0) hash ^= LogRevision.GetHashCode();
        if (LogHeaderLength != 0) hash ^= LogHeaderLength.GetHashCode();
        if (timestamp_ != null) hash ^= Timestamp.GetHashCode();
        if (PowerOnHours.Length != 0) hash ^= PowerOnHours.GetHashCode();
        if (PowerCycleCount != 0UL) hash ^= PowerCycleCount.GetHashCode();
        if (PciVendorId != 0) hash ^= PciVendorId.GetHashCode();
        if (PciSubsystemVendorId != 0) hash ^= PciSubsystemVendorId.GetHashCode();
        if (SerialNumber.Length != 0) hash ^= SerialNumber.GetHashCode();
        if (ModelNumber.Length != 0) hash ^= ModelNumber.GetHashCode();
        if (NvmSubsystemNvmeQualifiedName.Length != 0) hash ^= NvmSubsystemNvmeQualifiedName.GetHashCode();
        if (SupportedEventsBitmap.Length != 0) hash ^= SupportedEventsBitmap.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Fields are emitted in ascending field-number order and only when non-default. An
        // all-default header serializes to zero bytes plus any unknown fields.
        if (LogIdentifier != 0) {
          // Tag 8 is field 1 with the varint wire type: (1 << 3) | 0.
          output.WriteRawTag(8);
          output.WriteInt32(LogIdentifier);
        }
        if (TotalNumberOfEvents != 0) {
          output.WriteRawTag(40);
          output.WriteUInt32(TotalNumberOfEvents);
        }
        if (TotalLogLength != 0UL) {
          output.WriteRawTag(48);
          output.WriteUInt64(TotalLogLength);
        }
        if (LogRevision != 0) {
          output.WriteRawTag(56);
          output.WriteInt32(LogRevision);
        }
        if (LogHeaderLength != 0) {
          output.WriteRawTag(72);
          output.WriteInt32(LogHeaderLength);
        }
        if (timestamp_ != null) {
          // Tag 82 is field 10 with the length-delimited wire type: (10 << 3) | 2. The Timestamp's
          // length and body follow.
          output.WriteRawTag(82);
          output.WriteMessage(Timestamp);
        }
        if (PowerOnHours.Length != 0) {
          // Tag 90 is (11 << 3) | 2. WriteBytes adds the byte count before the raw contents.
          output.WriteRawTag(90);
          output.WriteBytes(PowerOnHours);
        }
        if (PowerCycleCount != 0UL) {
          // Tag 96 is (12 << 3) | 0, a plain varint.
          output.WriteRawTag(96);
          output.WriteUInt64(PowerCycleCount);
        }
        if (PciVendorId != 0) {
          output.WriteRawTag(104);
          output.WriteInt32(PciVendorId);
        }
        if (PciSubsystemVendorId != 0) {
          output.WriteRawTag(112);
          output.WriteInt32(PciSubsystemVendorId);
        }
        if (SerialNumber.Length != 0) {
          // Tag 122 is (15 << 3) | 2, the last length-delimited tag that fits in one byte.
          output.WriteRawTag(122);
          output.WriteString(SerialNumber);
        }
        if (ModelNumber.Length != 0) {
          // Field 16 gives tag (16 << 3) | 2 = 130, which as a varint takes two bytes: 130 & 0x7F
          // = 2 with the continuation bit gives 130, then 130 >> 7 = 1.
          output.WriteRawTag(130, 1);
          output.WriteString(ModelNumber);
        }
        if (NvmSubsystemNvmeQualifiedName.Length != 0) {
          // Field 17 gives tag 138, written as the varint bytes 138 and 1 the same way.
          output.WriteRawTag(138, 1);
          output.WriteString(NvmSubsystemNvmeQualifiedName);
        }
        if (SupportedEventsBitmap.Length != 0) {
          // Field 126 gives tag (126 << 3) | 2 = 1010. 1010 & 0x7F = 114, plus the continuation
          // bit gives 242, and 1010 >> 7 = 7.
          output.WriteRawTag(242, 7);
          output.WriteBytes(SupportedEventsBitmap);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        int size = 0;
        if (LogIdentifier != 0) {
          // The 1 is the one-byte tag. ComputeInt32Size adds the varint length, for example 2
          // bytes in all for a value of 5.
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(LogIdentifier);
        }
        if (TotalNumberOfEvents != 0) {
          size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TotalNumberOfEvents);
        }
        if (TotalLogLength != 0UL) {
          size += 1 + pb::CodedOutputStream.ComputeUInt64Size(TotalLogLength);
        }
        if (LogRevision != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(LogRevision);
        }
        if (LogHeaderLength != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(LogHeaderLength);
        }
        if (timestamp_ != null) {
          // Adds one tag byte plus the Timestamp's length prefix and body size.
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(Timestamp);
        }
        if (PowerOnHours.Length != 0) {
          size += 1 + pb::CodedOutputStream.ComputeBytesSize(PowerOnHours);
        }
        if (PowerCycleCount != 0UL) {
          size += 1 + pb::CodedOutputStream.ComputeUInt64Size(PowerCycleCount);
        }
        if (PciVendorId != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(PciVendorId);
        }
        if (PciSubsystemVendorId != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(PciSubsystemVendorId);
        }
        if (SerialNumber.Length != 0) {
          size += 1 + pb::CodedOutputStream.ComputeStringSize(SerialNumber);
        }
        if (ModelNumber.Length != 0) {
          // Fields 16 and above have two-byte tags, so 2 is added instead of 1. These counts must
          // agree with the raw tags written above.
          size += 2 + pb::CodedOutputStream.ComputeStringSize(ModelNumber);
        }
        if (NvmSubsystemNvmeQualifiedName.Length != 0) {
          size += 2 + pb::CodedOutputStream.ComputeStringSize(NvmSubsystemNvmeQualifiedName);
        }
        if (SupportedEventsBitmap.Length != 0) {
          // Two tag bytes for field 126, plus the length prefix and the bitmap's byte count.
          size += 2 + pb::CodedOutputStream.ComputeBytesSize(SupportedEventsBitmap);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(Header other) {
        // A null source leaves this header unchanged.
        if (other == null) {
          return;
        }
        // Only non-default source values overwrite this header. Merging cannot reset a field back
        // to 0 or empty.
        if (other.LogIdentifier != 0) {
          LogIdentifier = other.LogIdentifier;
        }
        if (other.TotalNumberOfEvents != 0) {
          TotalNumberOfEvents = other.TotalNumberOfEvents;
        }
        if (other.TotalLogLength != 0UL) {
          TotalLogLength = other.TotalLogLength;
        }
        if (other.LogRevision != 0) {
          LogRevision = other.LogRevision;
        }
        if (other.LogHeaderLength != 0) {
          LogHeaderLength = other.LogHeaderLength;
        }
        if (other.timestamp_ != null) {
          // A local Timestamp is created if needed so the source Timestamp is merged into a
          // separate instance, not shared.
          if (timestamp_ == null) {
            Timestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
          }
          Timestamp.MergeFrom(other.Timestamp);
        }
        // Byte strings are replaced whole, not concatenated, when the source one is non-empty.
        if (other.PowerOnHours.Length != 0) {
          PowerOnHours = other.PowerOnHours;
        }
        if (other.PowerCycleCount != 0UL) {
          PowerCycleCount = other.PowerCycleCount;
        }
        if (other.PciVendorId != 0) {
          PciVendorId = other.PciVendorId;
        }
        if (other.PciSubsystemVendorId != 0) {
          PciSubsystemVendorId = other.PciSubsystemVendorId;
        }
        if (other.SerialNumber.Length != 0) {
          SerialNumber = other.SerialNumber;
        }
        if (other.ModelNumber.Length != 0) {
          ModelNumber = other.ModelNumber;
        }
        if (other.NvmSubsystemNvmeQualifiedName.Length != 0) {
          NvmSubsystemNvmeQualifiedName = other.NvmSubsystemNvmeQualifiedName;
        }
        if (other.SupportedEventsBitmap.Length != 0) {
          SupportedEventsBitmap = other.SupportedEventsBitmap;
        }
        // Source unknown fields are added to this header's set, creating it if needed.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // Loops until ReadTag returns 0 at the end of the header's bytes.
        while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
            default:
              // Unmatched tags are stored for re-emission instead of failing the parse.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 8: {
              // Scalar fields take the last value seen, so a repeated occurrence of tag 8
              // overwrites the earlier one.
              LogIdentifier = input.ReadInt32();
              break;
            }
            case 40: {
              TotalNumberOfEvents = input.ReadUInt32();
              break;
            }
            case 48: {
              TotalLogLength = input.ReadUInt64();
              break;
            }
            case 56: {
              LogRevision = input.ReadInt32();
              break;
            }
            case 72: {
              LogHeaderLength = input.ReadInt32();
              break;
            }
            case 82: {
              // A second occurrence of tag 82 merges into the existing Timestamp rather than
              // replacing it.
              if (timestamp_ == null) {
                Timestamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
              }
              input.ReadMessage(Timestamp);
              break;
            }
            case 90: {
              PowerOnHours = input.ReadBytes();
              break;
            }
            case 96: {
              PowerCycleCount = input.ReadUInt64();
              break;
            }
            case 104: {
              PciVendorId = input.ReadInt32();
              break;
            }
            case 112: {
              PciSubsystemVendorId = input.ReadInt32();
              break;
            }
            case 122: {
              SerialNumber = input.ReadString();
              break;
            }
            // ReadTag returns the decoded varint, so the two-byte tag for field 16 arrives here as
            // the single value 130.
            case 130: {
              ModelNumber = input.ReadString();
              break;
            }
            case 138: {
              NvmSubsystemNvmeQualifiedName = input.ReadString();
              break;
            }
            // 1010 is the decoded value of the two-byte tag for field 126, matching the 242, 7
            // pair written in InternalWriteTo.
            case 1010: {
              SupportedEventsBitmap = input.ReadBytes();
              break;
            }
          }
        }
      }

    }

  }
  #endregion

}

#endregion

}

#endregion Designer generated code
