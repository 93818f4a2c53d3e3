/*
 * Defines a telemetry event message that Google.Protobuf can serialize, parse, merge, clone and
 * compare, along with the static reflection descriptor the message depends on. The reflection
 * class builds a FileDescriptor once from embedded bytes and binds it to the message class, its
 * property names and its severity enum. The message's static Descriptor reads the first message
 * type from that FileDescriptor. Writing goes through WriteTo into InternalWriteTo, and
 * CalculateSize applies the same per-field checks. Parsing goes through the shared Parser or
 * MergeFrom into InternalMergeFrom. Besides its wire fields, the class carries static collection
 * metadata and an in-memory list of filesystem items that none of the protobuf methods read or
 * write.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from CustomSoftwareTelemetryEvent.proto</summary>
  public static class CustomSoftwareTelemetryEventReflection {
    #region Descriptor
    /// <summary>File descriptor for CustomSoftwareTelemetryEvent.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property runs the static constructor first, so the descriptor is always built
      // before it is returned.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only by the static constructor and not changed afterwards anywhere in this class.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, on the first use of this class, for example when the message's Descriptor is read
    /// during reflection or JSON formatting.
    /// </summary>
    static CustomSoftwareTelemetryEventReflection() {
      // The string pieces are joined into one base64 text before decoding, so splitting it across
      // lines has no effect on the bytes handed to the library.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJDdXN0b21Tb2Z0d2FyZVRlbGVtZXRyeUV2ZW50LnByb3RvEhZEZWxsLlRl",
            "Y2hIdWIuRGF0YXR5cGVzGh5nb29nbGUvcHJvdG9idWYvd3JhcHBlcnMucHJv",
            "dG8iuQUKHEN1c3RvbVNvZnR3YXJlVGVsZW1ldHJ5RXZlbnQSLgoIZXZlbnRf",
            "aWQYASABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSEgoKZXZl",
            "bnRfdHlwZRgCIAEoCRJxCg5ldmVudF9zZXZlcml0eRgDIAEoDjJZLkRlbGwu",
            "VGVjaEh1Yi5EYXRhdHlwZXMuQ3VzdG9tU29mdHdhcmVUZWxlbWV0cnlFdmVu",
            "dC5DdXN0b21Tb2Z0d2FyZVRlbGVtZXRyeUV2ZW50U2V2ZXJpdHkSNAoOY29t",
            "cG9uZW50X25hbWUYBCABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSOAoSYXNzb2NpYXRlZF9maWxlX2lkGAUgASgLMhwuZ29vZ2xlLnByb3Rv",
            "YnVmLlN0cmluZ1ZhbHVlEl8KDmV2ZW50X21ldGFkYXRhGAYgAygLMkcuRGVs",
            "bC5UZWNoSHViLkRhdGF0eXBlcy5DdXN0b21Tb2Z0d2FyZVRlbGVtZXRyeUV2",
            "ZW50LkV2ZW50TWV0YWRhdGFFbnRyeRIwCgpldmVudF9kYXRhGAcgASgLMhwu",
            "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlEkQKIGFzc29jaWF0ZWRfZmls",
            "ZV91cGxvYWRfcmVxdWVzdGVkGAggASgLMhouZ29vZ2xlLnByb3RvYnVmLkJv",
            "b2xWYWx1ZRo0ChJFdmVudE1ldGFkYXRhRW50cnkSCwoDa2V5GAEgASgJEg0K",
            "BXZhbHVlGAIgASgJOgI4ASJjCiRDdXN0b21Tb2Z0d2FyZVRlbGVtZXRyeUV2",
            "ZW50U2V2ZXJpdHkSCwoHVW5rbm93bhAAEggKBEluZm8QARILCgdXYXJuaW5n",
            "EAISCQoFRXJyb3IQAxIMCghDcml0aWNhbBAEYgZwcm90bzM="));
      // The wrappers descriptor is passed as a dependency because several fields use the wrapper
      // types that the ForClassWrapper and ForStructWrapper codecs read and write. The CLR type
      // info binds the message class and its Parser, names the eight properties in the
      // descriptor's field order, passes null for oneof names and extensions, and lists the nested
      // severity enum. The single null nested-type entry stands for the map entry type, which has
      // no class of its own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent), global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Parser, new[]{ "EventId", "EventType", "EventSeverity", "ComponentName", "AssociatedFileId", "EventMetadata", "EventData", "AssociatedFileUploadRequested" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity) }, null, new pbr::GeneratedClrTypeInfo[] { null, })
          }));
    }
    #endregion

  }

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class CustomSoftwareTelemetryEvent : pb::IMessage<CustomSoftwareTelemetryEvent>
      , pb::IBufferMessage
      , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
      , global::Torritix.TechHub.Sdk.Common.Utilities.Helpers.ISecureFilesystemItemProvider
  {
    /// <summary>
    /// One parser shared by all callers; its factory gives every parse a fresh empty instance, so
    /// parsed messages never share state through it.
    /// </summary>
    private static readonly pb::MessageParser<CustomSoftwareTelemetryEvent> _parser = new pb::MessageParser<CustomSoftwareTelemetryEvent>(() => new CustomSoftwareTelemetryEvent());
    /// <summary>
    /// Holds fields read from the wire whose tags this class does not handle, so they survive a
    /// parse-then-write round trip; stays null until the first such field arrives.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Static entry point for reading a serialized event, for example Parser.ParseFrom(bytes),
    /// which fills a new instance through InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<CustomSoftwareTelemetryEvent> Parser { get { return _parser; } }

    /// <summary>
    /// Index 0 is the first message type in the file descriptor, which is this message; reading it
    /// forces the reflection class's static constructor to run.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEventReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// Explicit interface member so that code holding only an IMessage reaches the same static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Every instance returns the same static _metadata object rather than its own copy; JsonIgnore
    /// keeps it out of Newtonsoft.Json output.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::Newtonsoft.Json.JsonIgnore]
    public global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

    /// <summary>
    /// DatatypeId
    /// </summary>
    public static readonly global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId DatatypeId =
      new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{18aea0c0-dc3b-44c7-b912-47eab80688fe}");

    /// <summary>
    /// Leaves every field at its default: the wrapper-backed strings and the bool are null (unset),
    /// EventType is empty, severity is Unknown and the map is empty. OnConstruction is a partial
    /// method, so the call compiles away unless another part of the class implements it.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomSoftwareTelemetryEvent() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copy constructor used by Clone. Strings are immutable, so sharing them is harmless, while
    /// the map and the unknown fields are cloned so that edits to the copy do not reach the source.
    /// The associated filesystem item list is not copied; the copy starts with its own empty list
    /// from the field initializer.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomSoftwareTelemetryEvent(CustomSoftwareTelemetryEvent other) : this() {
      EventId = other.EventId;
      // The backing fields are copied directly, bypassing the setters. This is safe for eventType_
      // because its setter never lets it become null, so the copy keeps that rule.
      eventType_ = other.eventType_;
      eventSeverity_ = other.eventSeverity_;
      ComponentName = other.ComponentName;
      AssociatedFileId = other.AssociatedFileId;
      eventMetadata_ = other.eventMetadata_.Clone();
      EventData = other.EventData;
      AssociatedFileUploadRequested = other.AssociatedFileUploadRequested;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Deep copy through the copy constructor; changing the returned message's map leaves this one
    /// untouched.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomSoftwareTelemetryEvent Clone() {
      return new CustomSoftwareTelemetryEvent(this);
    }

    /// <summary>Field number for the "event_id" field.</summary>
    public const int EventIdFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2 (1 &lt;&lt; 3 | 2). The class-wrapper codec sends the
    /// string inside a StringValue wrapper message, which lets null (not set) be told apart from an
    /// empty string.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_eventId_codec = pb::FieldCodec.ForClassWrapper<string>(10);
    private string eventId_;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string EventId {
      // The setter accepts null, and null is what marks this field as unset for writing, hashing,
      // equality and merging.
      get { return eventId_; }
      set {
        eventId_ = value;
      }
    }

    /// <summary>Field number for the "event_type" field.</summary>
    public const int EventTypeFieldNumber = 2;
    /// <summary>
    /// Plain string field that starts as empty rather than null; an empty value counts as unset and
    /// is never written.
    /// </summary>
    private string eventType_ = "";

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string EventType {
      get { return eventType_; }
      set {
        // CheckNotNull throws ArgumentNullException on null. This is why the rest of the class
        // reads EventType.Length without a null check.
        eventType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "event_severity" field.</summary>
    public const int EventSeverityFieldNumber = 3;
    /// <summary>
    /// Defaults to Unknown, the zero value. Unknown is never written, so a message with Unknown
    /// severity cannot be told apart from one that has no severity field.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity eventSeverity_ = global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Unknown;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity EventSeverity {
      get { return eventSeverity_; }
      set {
        // Any integer cast to the enum is stored as is, including values outside the declared
        // members, and is written and hashed like any other non-zero value.
        eventSeverity_ = value;
      }
    }

    /// <summary>Field number for the "component_name" field.</summary>
    public const int ComponentNameFieldNumber = 4;
    /// <summary>
    /// Tag 34 = field 4 &lt;&lt; 3 | wire type 2, a length-delimited StringValue wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_componentName_codec = pb::FieldCodec.ForClassWrapper<string>(34);
    private string componentName_;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ComponentName {
      get { return componentName_; }
      set {
        // Null clears the field; an empty string counts as set and is written as an empty wrapper.
        componentName_ = value;
      }
    }

    /// <summary>Field number for the "associated_file_id" field.</summary>
    public const int AssociatedFileIdFieldNumber = 5;
    /// <summary>
    /// Tag 42 = field 5 &lt;&lt; 3 | wire type 2, again a StringValue wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_associatedFileId_codec = pb::FieldCodec.ForClassWrapper<string>(42);
    private string associatedFileId_;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AssociatedFileId {
      get { return associatedFileId_; }
      set {
        associatedFileId_ = value;
      }
    }

    /// <summary>Field number for the "event_metadata" field.</summary>
    public const int EventMetadataFieldNumber = 6;
    /// <summary>
    /// Each map entry is written as its own field 6 entry message under tag 50 (6 &lt;&lt; 3 | 2).
    /// Inside the entry, the key uses tag 10 and the value uses tag 18, and each defaults to an
    /// empty string.
    /// </summary>
    private static readonly pbc::MapField<string, string>.Codec _map_eventMetadata_codec
        = new pbc::MapField<string, string>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForString(18, ""), 50);
    /// <summary>
    /// Readonly and exposed without a setter, so callers can change the map's contents but never
    /// replace it or set it to null; cloning, merging, hashing and writing all rely on it being
    /// non-null.
    /// </summary>
    private readonly pbc::MapField<string, string> eventMetadata_ = new pbc::MapField<string, string>();

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<string, string> EventMetadata {
      get { return eventMetadata_; }
    }

    /// <summary>Field number for the "event_data" field.</summary>
    public const int EventDataFieldNumber = 7;
    /// <summary>
    /// Tag 58 = field 7 &lt;&lt; 3 | wire type 2, a StringValue wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<string> _single_eventData_codec = pb::FieldCodec.ForClassWrapper<string>(58);
    private string eventData_;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string EventData {
      get { return eventData_; }
      set {
        eventData_ = value;
      }
    }

    /// <summary>Field number for the "associated_file_upload_requested" field.</summary>
    public const int AssociatedFileUploadRequestedFieldNumber = 8;
    /// <summary>
    /// Tag 66 = field 8 &lt;&lt; 3 | wire type 2. The bool travels inside a BoolValue wrapper, so
    /// an explicit false can be sent and still be told apart from null (not set).
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_associatedFileUploadRequested_codec = pb::FieldCodec.ForStructWrapper<bool>(66);
    private bool? associatedFileUploadRequested_;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? AssociatedFileUploadRequested {
      get { return associatedFileUploadRequested_; }
      set {
        // False and null differ here: false is written as a wrapper, while null is skipped on
        // write.
        associatedFileUploadRequested_ = value;
      }
    }

    /// <summary>
    /// Any argument that is not this message type, including null, becomes null through the as cast
    /// and so compares unequal.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as CustomSoftwareTelemetryEvent);
    }

    /// <summary>
    /// Compares every wire field and then the unknown fields; Metadata and the filesystem item list
    /// play no part. object.Equals treats a null wrapper field as equal only to another null, so an
    /// unset ComponentName is unequal to an empty one.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(CustomSoftwareTelemetryEvent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(EventId, other.EventId)) return false;
      // A plain != is enough for EventType because it is never null.
      if (EventType != other.EventType) return false;
      if (EventSeverity != other.EventSeverity) return false;
      if (!object.Equals(ComponentName, other.ComponentName)) return false;
      if (!object.Equals(AssociatedFileId, other.AssociatedFileId)) return false;
      // MapField equality compares keys and values, not the map references.
      if (!EventMetadata.Equals(other.EventMetadata)) return false;
      if (!object.Equals(EventData, other.EventData)) return false;
      // Nullable comparison: null equals only null, so an unset flag differs from false.
      if (AssociatedFileUploadRequested != other.AssociatedFileUploadRequested) return false;
      // This resolves to the static object.Equals, which treats two null sets as equal; two
      // messages without unknown fields therefore pass this step.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XOR-combines the hashes of the fields that are set and skips defaults, so messages that
      // Equals treats as equal get equal hashes. Example: if EventType "x" is the only set field,
      // the result is 1 ^ "x".GetHashCode().
      int hash = 1;
      if (eventId_ != null) hash ^= EventId.GetHashCode();
      if (EventType.Length != 0) hash ^= EventType.GetHashCode();
      if (EventSeverity != global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Unknown) hash ^= EventSeverity.GetHashCode();
      if (componentName_ != null) hash ^= ComponentName.GetHashCode();
      if (associatedFileId_ != null) hash ^= AssociatedFileId.GetHashCode();
      // The map's hash is always mixed in, even for an empty map; equal messages contribute the
      // same value.
      hash ^= EventMetadata.GetHashCode();
      if (eventData_ != null) hash ^= EventData.GetHashCode();
      if (associatedFileUploadRequested_ != null) hash ^= AssociatedFileUploadRequested.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces diagnostic JSON text; the DebuggerDisplay attribute on the class shows this
      // string in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based path; WriteRawMessage ends up calling InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each only when set: non-null for wrapped fields,
      // non-empty for EventType, and not Unknown for severity. CalculateSize must apply exactly
      // the same checks, or the computed size will disagree with the bytes actually written.
      if (eventId_ != null) {
        _single_eventId_codec.WriteTagAndValue(ref output, EventId);
      }
      if (EventType.Length != 0) {
        // Raw tag 18 = field 2 << 3 | wire type 2, followed by the length-prefixed UTF-8 text.
        output.WriteRawTag(18);
        output.WriteString(EventType);
      }
      if (EventSeverity != global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Unknown) {
        // Raw tag 24 = field 3 << 3 | wire type 0, followed by the enum's integer as a varint.
        output.WriteRawTag(24);
        output.WriteEnum((int) EventSeverity);
      }
      if (componentName_ != null) {
        _single_componentName_codec.WriteTagAndValue(ref output, ComponentName);
      }
      if (associatedFileId_ != null) {
        _single_associatedFileId_codec.WriteTagAndValue(ref output, AssociatedFileId);
      }
      // Writes one tagged entry per key; an empty map writes nothing.
      eventMetadata_.WriteTo(ref output, _map_eventMetadata_codec);
      if (eventData_ != null) {
        _single_eventData_codec.WriteTagAndValue(ref output, EventData);
      }
      if (associatedFileUploadRequested_ != null) {
        _single_associatedFileUploadRequested_codec.WriteTagAndValue(ref output, AssociatedFileUploadRequested);
      }
      // Unknown fields are written last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Follows InternalWriteTo field by field. The 1 + for EventType and severity is the one byte
      // taken by tags 18 and 24, both of which are below 128 and fit in a single varint byte.
      // Example: EventType "abc" adds 1 + (1 length byte + 3 bytes) = 5.
      int size = 0;
      if (eventId_ != null) {
        size += _single_eventId_codec.CalculateSizeWithTag(EventId);
      }
      if (EventType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(EventType);
      }
      if (EventSeverity != global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Unknown) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) EventSeverity);
      }
      if (componentName_ != null) {
        size += _single_componentName_codec.CalculateSizeWithTag(ComponentName);
      }
      if (associatedFileId_ != null) {
        size += _single_associatedFileId_codec.CalculateSizeWithTag(AssociatedFileId);
      }
      size += eventMetadata_.CalculateSize(_map_eventMetadata_codec);
      if (eventData_ != null) {
        size += _single_eventData_codec.CalculateSizeWithTag(EventData);
      }
      if (associatedFileUploadRequested_ != null) {
        size += _single_associatedFileUploadRequested_codec.CalculateSizeWithTag(AssociatedFileUploadRequested);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CustomSoftwareTelemetryEvent other) {
      // Merging from null leaves this message unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // A set wrapper field in other replaces this one, except that an empty string never
      // overwrites a value already present. Example: this "a" merged with other "" keeps "a",
      // while this null merged with other "" becomes "".
      if (other.eventId_ != null) {
        if (eventId_ == null || other.EventId != "") {
          EventId = other.EventId;
        }
      }
      // Plain fields are taken only when other's value is not the default, so an empty EventType
      // or Unknown severity in other leaves this message's value in place.
      if (other.EventType.Length != 0) {
        EventType = other.EventType;
      }
      if (other.EventSeverity != global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Unknown) {
        EventSeverity = other.EventSeverity;
      }
      if (other.componentName_ != null) {
        if (componentName_ == null || other.ComponentName != "") {
          ComponentName = other.ComponentName;
        }
      }
      if (other.associatedFileId_ != null) {
        if (associatedFileId_ == null || other.AssociatedFileId != "") {
          AssociatedFileId = other.AssociatedFileId;
        }
      }
      // Entries from other are added here, and a key present in both ends up with other's value.
      eventMetadata_.MergeFrom(other.eventMetadata_);
      if (other.eventData_ != null) {
        if (eventData_ == null || other.EventData != "") {
          EventData = other.EventData;
        }
      }
      if (other.associatedFileUploadRequested_ != null) {
        // The same rule applies to the bool: other's true always wins, other's false is taken only
        // when this field is null, and other's null changes nothing.
        if (associatedFileUploadRequested_ == null || other.AssociatedFileUploadRequested != false) {
          AssociatedFileUploadRequested = other.AssociatedFileUploadRequested;
        }
      }
      // Adds other's unknown fields to this message's set, creating the set if it was null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads to the end of the stream through InternalMergeFrom, merging into whatever this
      // instance already holds rather than clearing it first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // Each pass reads one tag, and ReadTag returns 0 at the end of the input, which ends the
      // loop. Cases match the whole tag, wire type included, so a known field number arriving with
      // a different wire type falls to default.
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognised tags are kept in the unknown field set rather than dropped, so writing
            // the message again reproduces them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            string value = _single_eventId_codec.Read(ref input);
            // Same empty-string rule as MergeFrom: an empty wrapper read later does not erase a
            // value read from an earlier occurrence of the same field.
            if (eventId_ == null || value != "") {
              EventId = value;
            }
            break;
          }
          case 18: {
            // If the field occurs more than once, each occurrence overwrites the last, so the
            // final value in the input wins.
            EventType = input.ReadString();
            break;
          }
          case 24: {
            // The cast accepts any integer, so wire values above Critical are stored unchanged.
            EventSeverity = (global::Torritix.TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity) input.ReadEnum();
            break;
          }
          case 34: {
            string value = _single_componentName_codec.Read(ref input);
            if (componentName_ == null || value != "") {
              ComponentName = value;
            }
            break;
          }
          case 42: {
            string value = _single_associatedFileId_codec.Read(ref input);
            if (associatedFileId_ == null || value != "") {
              AssociatedFileId = value;
            }
            break;
          }
          case 50: {
            // Each tag-50 occurrence carries one entry; a later entry with the same key replaces
            // the earlier one.
            eventMetadata_.AddEntriesFrom(ref input, _map_eventMetadata_codec);
            break;
          }
          case 58: {
            string value = _single_eventData_codec.Read(ref input);
            if (eventData_ == null || value != "") {
              EventData = value;
            }
            break;
          }
          case 66: {
            bool? value = _single_associatedFileUploadRequested_codec.Read(ref input);
            // A false read later does not replace a value already read for this field, while true
            // always does.
            if (associatedFileUploadRequested_ == null || value != false) {
              AssociatedFileUploadRequested = value;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// The SecureFilesystemItems associated with this message.
    /// </summary>
    public scg::IEnumerable<global::Torritix.TechHub.Sdk.Common.Utilities.Helpers.SecureFilesystemItem> SecureFilesystemItems {
      // Returns the live internal list, so items added later through AssociateFile also show up in
      // a sequence the caller obtained earlier.
      get { return _secureFilesystemItems; }
      // Copies the given items into a new list, so later changes to the source sequence are not
      // seen here; passing null makes the List constructor throw ArgumentNullException.
      set { _secureFilesystemItems = new scg::List<global::Torritix.TechHub.Sdk.Common.Utilities.Helpers.SecureFilesystemItem>(value); }
    }
    /// <summary>
    /// Starts empty for each instance and exists only in memory: serialization, parsing, merging,
    /// cloning and equality never touch it.
    /// </summary>
    private scg::List<global::Torritix.TechHub.Sdk.Common.Utilities.Helpers.SecureFilesystemItem> _secureFilesystemItems = [];
    /// <summary>
    /// Associate a file with this message.
    /// </summary>
    public void AssociateFile(global::Torritix.TechHub.Sdk.Common.Utilities.Helpers.SecureFilesystemItem file)
    {
      // Appends to the list that SecureFilesystemItems returns; List.Add keeps duplicates and null
      // entries.
      _secureFilesystemItems.Add(file);
    }

    /// <summary>
    /// Static fields initialise in textual order, so DatatypeId, declared earlier in the class, is
    /// already assigned when this initializer runs; moving this field above it would pass
    /// DatatypeId before assignment. The type name comes from nameof, so renaming the class changes
    /// the name stored here. The two TimeSpan values are passed to the metadata constructor as
    /// given.
    /// </summary>
    private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new(
      DatatypeId,
      nameof(CustomSoftwareTelemetryEvent),
      global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
      global::Torritix.TechHub.Sdk.Metadata.CommodityType.SoftwareTelemetry,
      "CustomSoftwareTelemetryEvent.proto",
      global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
      global::Torritix.TechHub.Metadata.CollectionTrigger.EventBased,
      global::Torritix.TechHub.Metadata.Volatility.Nonvolatile,
      global::System.TimeSpan.FromDays(1),
      global::System.TimeSpan.FromSeconds(15))
    {
      Description = "Custom Software Telemetry Event"
    };

    #region Nested types
    /// <summary>Container for nested types declared in the CustomSoftwareTelemetryEvent message type.</summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Enum values are the integers sent on the wire. Unknown = 0 is the default and is never
      /// serialized. OriginalName records the member names that protobuf reflection and JSON
      /// formatting use.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "protobuf generated")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Protobuf Generated Code")]
      public enum CustomSoftwareTelemetryEventSeverity {
        [pbr::OriginalName("Unknown")] Unknown = 0,
        [pbr::OriginalName("Info")] Info = 1,
        [pbr::OriginalName("Warning")] Warning = 2,
        [pbr::OriginalName("Error")] Error = 3,
        [pbr::OriginalName("Critical")] Critical = 4,
      }

    }
    #endregion

  }

  #endregion

}

#endregion Designer generated code
