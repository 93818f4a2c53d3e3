/*
 * Holds the protobuf message types for the vendor-specific part of an NVMe Identify Controller
 * result and converts them to and from the protobuf binary wire format. VendorSpecificInfo wraps
 * at most one CustomizedControllerData, which in turn holds nested messages (Eppid,
 * DeviceCategory), an enum, three flags and two byte strings. Writing goes from WriteTo through
 * the library's WriteRawMessage into each type's InternalWriteTo, and CalculateSize must count
 * exactly the bytes that InternalWriteTo emits. Reading goes from MergeFrom(CodedInputStream)
 * through ReadRawMessage into InternalMergeFrom, which reads tags until the input ends.
 * Unrecognised fields are kept in _unknownFields at every level, so they survive a read-then-write
 * round trip.
 */
using System;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Torritix.Serdes.Nvme
{
    public sealed partial class IdentifyControllerData : pb::IMessage<IdentifyControllerData> {
    
        public static partial class Types {
            
            public sealed partial class VendorSpecificInfo : pb::IMessage<VendorSpecificInfo>, pb::IBufferMessage
                  {
                /// <summary>
                /// Shared parser whose factory lambda makes a fresh empty VendorSpecificInfo for
                /// each parse, which is then filled by InternalMergeFrom.
                /// </summary>
                private static readonly pb::MessageParser<VendorSpecificInfo> _parser = new pb::MessageParser<VendorSpecificInfo>(() => new VendorSpecificInfo());
    
                /// <summary>
                /// Copy constructor used by Clone; the result shares no mutable state with the
                /// source, so changing either afterwards does not affect the other.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public VendorSpecificInfo(VendorSpecificInfo other) : this() {
                  // The child message is cloned rather than shared, because the child is mutable
                  // and a shared reference would let edits through one parent appear in the other;
                  // a null child stays null, meaning the field is absent.
                  customizedControllerData_ = other.customizedControllerData_ != null ? other.customizedControllerData_.Clone() : null;
                  // Unknown fields are copied as well, so a clone writes the same bytes as its
                  // source, including fields this code does not recognise.
                  _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
                }
    
                /// <summary>
                /// Returns a deep copy by delegating to the copy constructor above.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public VendorSpecificInfo Clone() {
                  return new VendorSpecificInfo(this);
                }
    
                /// <summary>
                /// Null means the field is absent: InternalWriteTo and CalculateSize then skip it
                /// entirely, and Equals treats two nulls as equal. The setter does no null check,
                /// so assigning null is how a caller clears the field.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData CustomizedControllerData {
                  get { return customizedControllerData_; }
                  set {
                    customizedControllerData_ = value;
                  }
                }
    
                /// <summary>
                /// The `as` cast yields null for any object that is not a VendorSpecificInfo, and
                /// the typed overload returns false for null, so comparing with an unrelated type
                /// is simply false.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override bool Equals(object other) {
                  return Equals(other as VendorSpecificInfo);
                }
    
                /// <summary>
                /// Equality is by value: the child messages are compared with their own Equals, and
                /// the unknown fields must match too, so two messages parsed from inputs that
                /// differ only in unrecognised fields are not equal.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public bool Equals(VendorSpecificInfo other) {
                  if (ReferenceEquals(other, null)) {
                    return false;
                  }
                  if (ReferenceEquals(other, this)) {
                    return true;
                  }
                  // object.Equals handles nulls on both sides, so two absent children are equal
                  // while one absent and one present are not.
                  if (!object.Equals(CustomizedControllerData, other.CustomizedControllerData)) return false;
                  return Equals(_unknownFields, other._unknownFields);
                }
    
                /// <summary>
                /// Starts from 1 and XORs in the hash of each part that is present; an absent child
                /// adds nothing, which keeps the hash consistent with Equals treating two nulls as
                /// equal.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override int GetHashCode() {
                  int hash = 1;
                  if (customizedControllerData_ != null) hash ^= CustomizedControllerData.GetHashCode();
                  if (_unknownFields != null) {
                    hash ^= _unknownFields.GetHashCode();
                  }
                  return hash;
                }
    
                /// <summary>
                /// Produces JSON text of the current field values for logs and the debugger; it is
                /// not meant as a stable serialization format.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public override string ToString() {
                  return pb::JsonFormatter.ToDiagnosticString(this);
                }
    
                /// <summary>
                /// Entry point for writing to a CodedOutputStream; the library routes this call
                /// into InternalWriteTo below through the IBufferMessage interface.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void WriteTo(pb::CodedOutputStream output) {
                  output.WriteRawMessage(this);
                }
                /// <summary>
                /// Writes each present field as a tag followed by its value, then appends any
                /// preserved unknown fields, so a round trip keeps them but places them after the
                /// known ones.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
                  if (customizedControllerData_ != null) {
                    // Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2 = 10.
                    // WriteMessage then writes the child's byte length followed by its bytes.
                    output.WriteRawTag(10);
                    output.WriteMessage(CustomizedControllerData);
                  }
                  if (_unknownFields != null) {
                    _unknownFields.WriteTo(ref output);
                  }
                }
    
                /// <summary>
                /// Must agree byte for byte with InternalWriteTo, because the size is used as the
                /// length prefix when this message is nested in another; an absent child and no
                /// unknown fields give 0.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public int CalculateSize() {
                  int size = 0;
                  if (customizedControllerData_ != null) {
                    // One byte for tag 10 plus the child's length prefix and body; for example, a
                    // child of 20 bytes gives 1 + 1 + 20 = 22.
                    size += 1 + pb::CodedOutputStream.ComputeMessageSize(CustomizedControllerData);
                  }
                  if (_unknownFields != null) {
                    size += _unknownFields.CalculateSize();
                  }
                  return size;
                }
    
                /// <summary>
                /// Merges field by field rather than replacing: a present child in `other` is
                /// merged into this message's child, and a null `other` leaves this message
                /// unchanged.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(VendorSpecificInfo other) {
                  if (other == null) {
                    return;
                  }
                  if (other.customizedControllerData_ != null) {
                    // An empty child is created first so the merge below has a target; afterwards
                    // the field counts as present even if every value merged in is a default.
                    if (customizedControllerData_ == null) {
                      CustomizedControllerData = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData();
                    }
                    CustomizedControllerData.MergeFrom(other.CustomizedControllerData);
                  }
                  // Unknown fields from both messages are combined, so nothing unrecognised from
                  // either side is lost.
                  _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }
    
                /// <summary>
                /// Entry point for reading from a CodedInputStream; ReadRawMessage hands the bytes
                /// to InternalMergeFrom below. Existing field values are merged into rather than
                /// cleared first.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public void MergeFrom(pb::CodedInputStream input) {
                  input.ReadRawMessage(this);
                }
                /// <summary>
                /// Reads tags until the end of the current message, handling the single known tag
                /// and keeping every other field as unknown.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
                  uint tag;
                  // ReadTag returns 0 when the message's bytes are used up, which ends the loop.
                  while ((tag = input.ReadTag()) != 0) {
                    if (tag == 10) {
                      // If field 1 occurs more than once in the input, later occurrences merge
                      // into the child already read instead of replacing it, as the wire format
                      // requires for message fields.
                      if (customizedControllerData_ == null) {
                        CustomizedControllerData = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData();
                      }
                      input.ReadMessage(CustomizedControllerData);
                      continue;
                    }
                    // Any other tag, including field 1 sent with a wrong wire type, is stored with
                    // its value so it can be written back out unchanged.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    continue;
                  }
                }
    
                #region Nested types
                /// <summary>Container for nested types declared in the VendorSpecificInfo message type.</summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                public static partial class Types {
    
                  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
                  public sealed partial class CustomizedControllerData : pb::IMessage<CustomizedControllerData>, pb::IBufferMessage
                          {
                      /// <summary>
                      /// Shared parser for CustomizedControllerData; each parse starts from a new
                      /// empty instance.
                      /// </summary>
                      private static readonly pb::MessageParser<CustomizedControllerData> _parser = new pb::MessageParser<CustomizedControllerData>(() => new CustomizedControllerData());
                      /// <summary>
                      /// Stays null until an unrecognised field is read or merged in; every use
                      /// below checks for null first.
                      /// </summary>
                      private pb::UnknownFieldSet _unknownFields;

                      /// <summary>
                      /// Public access to the shared parser, for example for parsing a standalone
                      /// byte array of this message.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public static pb::MessageParser<CustomizedControllerData> Parser { get { return _parser; } }

                      /// <summary>
                      /// Looks the descriptor up by position: this message is taken to be the first
                      /// nested type of VendorSpecificInfo, so the index has to follow the order of
                      /// nested messages in the schema.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public static pbr::MessageDescriptor Descriptor {
                        get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Descriptor.NestedTypes[0]; }
                      }

                      /// <summary>
                      /// Explicit interface implementation so the non-static IMessage.Descriptor
                      /// returns the same static descriptor.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      pbr::MessageDescriptor pb::IMessage.Descriptor {
                        get { return Descriptor; }
                      }

                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public CustomizedControllerData() {
                      }

                      /// <summary>
                      /// Deep-copying constructor: nested messages are cloned, while enums, flags
                      /// and byte strings are copied directly.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public CustomizedControllerData(CustomizedControllerData other) : this() {
                        // Eppid is a mutable message, so it is cloned; null stays null, which
                        // keeps the field absent in the copy.
                        eppid_ = other.eppid_ != null ? other.eppid_.Clone() : null;
                        formFactor_ = other.formFactor_;
                        deviceCategory_ = other.deviceCategory_ != null ? other.deviceCategory_.Clone() : null;
                        supportSystemCrashProtection_ = other.supportSystemCrashProtection_;
                        supportHostMetadataLog_ = other.supportHostMetadataLog_;
                        valid_ = other.valid_;
                        // ByteString is immutable, so both copies can share the same instance
                        // without one being able to change the other.
                        guid_ = other.guid_;
                        componentId_ = other.componentId_;
                        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
                      }

                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public CustomizedControllerData Clone() {
                        return new CustomizedControllerData(this);
                      }

                      /// <summary>Field number for the "eppid" field.</summary>
                      public const int EppidFieldNumber = 1;
                      /// <summary>
                      /// Null means absent, and field 1 is then left out of the output; the setter
                      /// allows null, which is how the field is cleared.
                      /// </summary>
                      private global::Torritix.Serdes.Nvme.ePpid eppid_;
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public global::Torritix.Serdes.Nvme.ePpid Eppid {
                        get { return eppid_; }
                        set {
                          eppid_ = value;
                        }
                      }

                      /// <summary>Field number for the "form_factor" field.</summary>
                      public const int FormFactorFieldNumber = 2;
                      /// <summary>
                      /// Defaults to the enum value 0, which is never written and is what a reader
                      /// sees when field 2 is missing, so 0 and absent cannot be told apart.
                      /// </summary>
                      private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData.Types.NominalFormFactor formFactor_ = 0;
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData.Types.NominalFormFactor FormFactor {
                        get { return formFactor_; }
                        set {
                          formFactor_ = value;
                        }
                      }

                      /// <summary>Field number for the "device_category" field.</summary>
                      public const int DeviceCategoryFieldNumber = 3;
                      /// <summary>
                      /// Optional nested message under field 3; null means absent, as with Eppid.
                      /// </summary>
                      private global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData.Types.DeviceCategory deviceCategory_;
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData.Types.DeviceCategory DeviceCategory {
                        get { return deviceCategory_; }
                        set {
                          deviceCategory_ = value;
                        }
                      }

                      /// <summary>Field number for the "support_system_crash_protection" field.</summary>
                      public const int SupportSystemCrashProtectionFieldNumber = 4;
                      /// <summary>
                      /// Plain proto3 flag: false is the default and is never written, so only true
                      /// appears on the wire.
                      /// </summary>
                      private bool supportSystemCrashProtection_;
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public bool SupportSystemCrashProtection {
                        get { return supportSystemCrashProtection_; }
                        set {
                          supportSystemCrashProtection_ = value;
                        }
                      }

                      /// <summary>Field number for the "support_host_metadata_log" field.</summary>
                      public const int SupportHostMetadataLogFieldNumber = 5;
                      /// <summary>
                      /// Same rule as the flag above: only true is written, under field 5.
                      /// </summary>
                      private bool supportHostMetadataLog_;
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public bool SupportHostMetadataLog {
                        get { return supportHostMetadataLog_; }
                        set {
                          supportHostMetadataLog_ = value;
                        }
                      }

                      /// <summary>Field number for the "valid" field.</summary>
                      public const int ValidFieldNumber = 19;
                      /// <summary>
                      /// Field number 19 is above 15, so its tag needs two bytes on the wire, which
                      /// CalculateSize accounts for with 2 + 1.
                      /// </summary>
                      private bool valid_;
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public bool Valid {
                        get { return valid_; }
                        set {
                          valid_ = value;
                        }
                      }

                      /// <summary>Field number for the "guid" field.</summary>
                      public const int GuidFieldNumber = 20;
                      /// <summary>
                      /// Starts as ByteString.Empty rather than null, so Length can be read without
                      /// a null check; an empty value is treated as absent and is not written.
                      /// </summary>
                      private pb::ByteString guid_ = pb::ByteString.Empty;
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public pb::ByteString Guid {
                        get { return guid_; }
                        set {
                          // CheckNotNull throws ArgumentNullException for null, which keeps guid_
                          // non-null; to clear the field, assign ByteString.Empty instead.
                          guid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
                        }
                      }

                      /// <summary>Field number for the "component_id" field.</summary>
                      public const int ComponentIdFieldNumber = 21;
                      /// <summary>
                      /// Same storage rules as guid_: never null, and empty means not written.
                      /// </summary>
                      private pb::ByteString componentId_ = pb::ByteString.Empty;
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public pb::ByteString ComponentId {
                        get { return componentId_; }
                        set {
                          // Rejects null the same way as the Guid setter.
                          componentId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
                        }
                      }

                      /// <summary>
                      /// Returns false for null and for objects of any other type, through the `as`
                      /// cast and the typed overload.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public override bool Equals(object other) {
                        return Equals(other as CustomizedControllerData);
                      }

                      /// <summary>
                      /// Compares every field by value, including unknown fields; fields left at
                      /// their defaults compare equal whether or not they were present in the
                      /// input.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public bool Equals(CustomizedControllerData other) {
                        if (ReferenceEquals(other, null)) {
                          return false;
                        }
                        if (ReferenceEquals(other, this)) {
                          return true;
                        }
                        if (!object.Equals(Eppid, other.Eppid)) return false;
                        // Enums compare by numeric value, so two instances holding the same
                        // unnamed numeric value read from the wire still compare equal.
                        if (FormFactor != other.FormFactor) return false;
                        if (!object.Equals(DeviceCategory, other.DeviceCategory)) return false;
                        if (SupportSystemCrashProtection != other.SupportSystemCrashProtection) return false;
                        if (SupportHostMetadataLog != other.SupportHostMetadataLog) return false;
                        if (Valid != other.Valid) return false;
                        // ByteString overloads == to compare contents, so two separately read byte
                        // strings with the same bytes are equal.
                        if (Guid != other.Guid) return false;
                        if (ComponentId != other.ComponentId) return false;
                        return Equals(_unknownFields, other._unknownFields);
                      }

                      /// <summary>
                      /// XORs in the hash of each field that is not at its default, starting from
                      /// 1; skipping defaults keeps the result consistent with Equals, where
                      /// default and missing values compare equal.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public override int GetHashCode() {
                        int hash = 1;
                        if (eppid_ != null) hash ^= Eppid.GetHashCode();
                        // A FormFactor of 0 adds nothing, matching how InternalWriteTo leaves that
                        // value out.
                        if (FormFactor != 0) hash ^= FormFactor.GetHashCode();
                        if (deviceCategory_ != null) hash ^= DeviceCategory.GetHashCode();
                        if (SupportSystemCrashProtection != false) hash ^= SupportSystemCrashProtection.GetHashCode();
                        if (SupportHostMetadataLog != false) hash ^= SupportHostMetadataLog.GetHashCode();
                        if (Valid != false) hash ^= Valid.GetHashCode();
                        // Byte strings only count when non-empty; their hash is based on content,
                        // matching the content comparison in Equals.
                        if (Guid.Length != 0) hash ^= Guid.GetHashCode();
                        if (ComponentId.Length != 0) hash ^= ComponentId.GetHashCode();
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
                      /// <summary>
                      /// Writes fields in ascending field-number order, skipping any at their
                      /// default, then appends preserved unknown fields; an all-default message
                      /// with no unknown fields writes zero bytes.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
                        if (eppid_ != null) {
                          output.WriteRawTag(10);
                          output.WriteMessage(Eppid);
                        }
                        // Tag 16 is field 2 with wire type 0 (varint): (2 << 3) | 0 = 16; the enum
                        // is written as its int value.
                        if (FormFactor != 0) {
                          output.WriteRawTag(16);
                          output.WriteEnum((int) FormFactor);
                        }
                        if (deviceCategory_ != null) {
                          output.WriteRawTag(26);
                          output.WriteMessage(DeviceCategory);
                        }
                        if (SupportSystemCrashProtection != false) {
                          output.WriteRawTag(32);
                          output.WriteBool(SupportSystemCrashProtection);
                        }
                        if (SupportHostMetadataLog != false) {
                          output.WriteRawTag(40);
                          output.WriteBool(SupportHostMetadataLog);
                        }
                        if (Valid != false) {
                          // Tag for field 19, varint: (19 << 3) | 0 = 152, and because 152 exceeds
                          // 127 it is written as a varint in two bytes, 152 and 1 (low seven bits
                          // 24 with the continuation bit set, then 1 for 128).
                          output.WriteRawTag(152, 1);
                          output.WriteBool(Valid);
                        }
                        if (Guid.Length != 0) {
                          // Field 20, length-delimited: (20 << 3) | 2 = 162, written as the two
                          // varint bytes 162 and 1, followed by the length and the bytes.
                          output.WriteRawTag(162, 1);
                          output.WriteBytes(Guid);
                        }
                        if (ComponentId.Length != 0) {
                          // Field 21, length-delimited: (21 << 3) | 2 = 170, written as the two
                          // bytes 170 and 1.
                          output.WriteRawTag(170, 1);
                          output.WriteBytes(ComponentId);
                        }
                        // Unknown fields go last, so their original position among the known
                        // fields is not kept.
                        if (_unknownFields != null) {
                          _unknownFields.WriteTo(ref output);
                        }
                      }

                      /// <summary>
                      /// Adds tag bytes plus value bytes for each field InternalWriteTo would
                      /// write; the two must change together or nested length prefixes will be
                      /// wrong.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public int CalculateSize() {
                        int size = 0;
                        if (eppid_ != null) {
                          size += 1 + pb::CodedOutputStream.ComputeMessageSize(Eppid);
                        }
                        if (FormFactor != 0) {
                          // A one-byte tag plus the varint size of the enum value; values 0 to 127
                          // take one byte, while a negative value takes ten bytes under the varint
                          // rules for int32.
                          size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FormFactor);
                        }
                        if (deviceCategory_ != null) {
                          size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeviceCategory);
                        }
                        if (SupportSystemCrashProtection != false) {
                          // One tag byte plus one byte for the bool value true.
                          size += 1 + 1;
                        }
                        if (SupportHostMetadataLog != false) {
                          size += 1 + 1;
                        }
                        if (Valid != false) {
                          // Two tag bytes, because field 19 needs a two-byte tag, plus one byte
                          // for the bool.
                          size += 2 + 1;
                        }
                        if (Guid.Length != 0) {
                          // Two tag bytes plus the length prefix and the contents; for example, a
                          // 16-byte Guid gives 2 + 1 + 16 = 19.
                          size += 2 + pb::CodedOutputStream.ComputeBytesSize(Guid);
                        }
                        if (ComponentId.Length != 0) {
                          size += 2 + pb::CodedOutputStream.ComputeBytesSize(ComponentId);
                        }
                        if (_unknownFields != null) {
                          size += _unknownFields.CalculateSize();
                        }
                        return size;
                      }

                      /// <summary>
                      /// Merges `other` into this message: nested messages merge recursively, while
                      /// enums, flags and byte strings are copied only when `other` holds a
                      /// non-default value.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public void MergeFrom(CustomizedControllerData other) {
                        if (other == null) {
                          return;
                        }
                        if (other.eppid_ != null) {
                          if (eppid_ == null) {
                            Eppid = new global::Torritix.Serdes.Nvme.ePpid();
                          }
                          Eppid.MergeFrom(other.Eppid);
                        }
                        // Because a default in `other` never overwrites, merging cannot reset a
                        // field: with FormFactor 3 here and 0 in `other`, the result keeps 3.
                        if (other.FormFactor != 0) {
                          FormFactor = other.FormFactor;
                        }
                        if (other.deviceCategory_ != null) {
                          if (deviceCategory_ == null) {
                            DeviceCategory = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData.Types.DeviceCategory();
                          }
                          DeviceCategory.MergeFrom(other.DeviceCategory);
                        }
                        // Likewise, a false in `other` cannot clear a true flag here; only true is
                        // copied across.
                        if (other.SupportSystemCrashProtection != false) {
                          SupportSystemCrashProtection = other.SupportSystemCrashProtection;
                        }
                        if (other.SupportHostMetadataLog != false) {
                          SupportHostMetadataLog = other.SupportHostMetadataLog;
                        }
                        if (other.Valid != false) {
                          Valid = other.Valid;
                        }
                        // An empty Guid in `other` leaves the current one in place; a non-empty
                        // one replaces it outright rather than being appended.
                        if (other.Guid.Length != 0) {
                          Guid = other.Guid;
                        }
                        if (other.ComponentId.Length != 0) {
                          ComponentId = other.ComponentId;
                        }
                        // Unknown fields from both sides are kept together in the result.
                        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                      }

                      /// <summary>
                      /// Reads from a CodedInputStream into this instance through ReadRawMessage;
                      /// values already set stay in place unless the input overrides them.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public void MergeFrom(pb::CodedInputStream input) {
                        input.ReadRawMessage(this);
                      }
                      /// <summary>
                      /// Dispatches on the full tag value, which encodes both field number and wire
                      /// type, so a known field number arriving with an unexpected wire type falls
                      /// to the default branch and is kept as unknown.
                      /// </summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
                        uint tag;
                        while ((tag = input.ReadTag()) != 0) {
                        // The order of case labels has no effect; the default branch runs only
                        // when no case matches.
                        switch(tag) {
                            default:
                              // Keeps the unrecognised field with its raw value so InternalWriteTo
                              // can emit it again.
                              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                              break;
                            // Repeated occurrences of field 1 merge into the existing Eppid
                            // instead of replacing it.
                            case 10: {
                              if (eppid_ == null) {
                                Eppid = new global::Torritix.Serdes.Nvme.ePpid();
                              }
                              input.ReadMessage(Eppid);
                              break;
                            }
                            case 16: {
                              // ReadEnum returns an int and the cast accepts any value, including
                              // numbers with no named member, so such values are kept rather than
                              // rejected.
                              FormFactor = (global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData.Types.NominalFormFactor) input.ReadEnum();
                              break;
                            }
                            // Field 3 follows the same create-then-merge pattern as Eppid, so
                            // repeated occurrences combine.
                            case 26: {
                              if (deviceCategory_ == null) {
                                DeviceCategory = new global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData.Types.DeviceCategory();
                              }
                              input.ReadMessage(DeviceCategory);
                              break;
                            }
                            case 32: {
                              SupportSystemCrashProtection = input.ReadBool();
                              break;
                            }
                            case 40: {
                              SupportHostMetadataLog = input.ReadBool();
                              break;
                            }
                            // ReadTag has already decoded the two bytes 152 and 1 into the single
                            // value 152 (24 + 1 × 128), which is field 19 as a varint.
                            case 152: {
                              Valid = input.ReadBool();
                              break;
                            }
                            // Tag 162 is field 20, length-delimited; a later occurrence replaces
                            // the earlier bytes rather than adding to them.
                            case 162: {
                              Guid = input.ReadBytes();
                              break;
                            }
                            // Tag 170 is field 21, length-delimited; the last occurrence wins, as
                            // for Guid.
                            case 170: {
                              ComponentId = input.ReadBytes();
                              break;
                            }
                          }
                        }
                      }
    
                      #region Nested types
                      /// <summary>Container for nested types declared in the CustomizedControllerData message type.</summary>
                      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                      public static partial class Types {
                        
                        [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
                        public sealed partial class DeviceCategory : pb::IMessage<DeviceCategory>
                              {
                          /// <summary>
                          /// Holds fields read from the wire that none of the four known fields
                          /// match; null while there are none.
                          /// </summary>
                          private pb::UnknownFieldSet _unknownFields;

                          /// <summary>
                          /// Exposes the shared parser for DeviceCategory, which
                          /// CustomizedControllerData's InternalMergeFrom does not use directly; it
                          /// reads into an instance it creates itself.
                          /// </summary>
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public static pb::MessageParser<DeviceCategory> Parser { get { return _parser; } }

                          /// <summary>
                          /// Found by position as the first nested type of
                          /// CustomizedControllerData, so it depends on the order of nested
                          /// messages in the schema.
                          /// </summary>
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public static pbr::MessageDescriptor Descriptor {
                            get { return global::Torritix.Serdes.Nvme.IdentifyControllerData.Types.VendorSpecificInfo.Types.CustomizedControllerData.Descriptor.NestedTypes[0]; }
                          }

                          /// <summary>
                          /// Makes the interface's instance Descriptor return the static one above.
                          /// </summary>
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          pbr::MessageDescriptor pb::IMessage.Descriptor {
                            get { return Descriptor; }
                          }

                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public DeviceCategory() {
                          }

                          /// <summary>
                          /// All four fields are plain ints, so copying them directly gives an
                          /// independent copy; only the unknown fields need cloning.
                          /// </summary>
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public DeviceCategory(DeviceCategory other) : this() {
                            class0_ = other.class0_;
                            class1_ = other.class1_;
                            class2_ = other.class2_;
                            class11_ = other.class11_;
                            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
                          }

                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public DeviceCategory Clone() {
                            return new DeviceCategory(this);
                          }

                          /// <summary>Field number for the "Class0" field.</summary>
                          public const int Class0FieldNumber = 1;
                          /// <summary>
                          /// Plain int, default 0; as with the other scalar fields in this file, a
                          /// value of 0 is treated as unset by GetHashCode.
                          /// </summary>
                          private int class0_;
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public int Class0 {
                            get { return class0_; }
                            set {
                              class0_ = value;
                            }
                          }

                          /// <summary>Field number for the "Class1" field.</summary>
                          public const int Class1FieldNumber = 2;
                          private int class1_;
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public int Class1 {
                            get { return class1_; }
                            set {
                              class1_ = value;
                            }
                          }

                          /// <summary>Field number for the "Class2" field.</summary>
                          public const int Class2FieldNumber = 3;
                          private int class2_;
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public int Class2 {
                            get { return class2_; }
                            set {
                              class2_ = value;
                            }
                          }

                          /// <summary>Field number for the "Class11" field.</summary>
                          public const int Class11FieldNumber = 12;
                          /// <summary>
                          /// Its wire identity is field number 12, given by Class11FieldNumber, and
                          /// not its position among the properties; readers and writers match it by
                          /// that number.
                          /// </summary>
                          private int class11_;
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public int Class11 {
                            get { return class11_; }
                            set {
                              class11_ = value;
                            }
                          }

                          /// <summary>
                          /// Non-DeviceCategory objects and null compare unequal through the `as`
                          /// cast.
                          /// </summary>
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public override bool Equals(object other) {
                            return Equals(other as DeviceCategory);
                          }

                          /// <summary>
                          /// Compares the four ints by value and then the unknown fields, so two
                          /// instances differing only in unrecognised wire data are not equal.
                          /// </summary>
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public bool Equals(DeviceCategory other) {
                            if (ReferenceEquals(other, null)) {
                              return false;
                            }
                            if (ReferenceEquals(other, this)) {
                              return true;
                            }
                            if (Class0 != other.Class0) return false;
                            if (Class1 != other.Class1) return false;
                            if (Class2 != other.Class2) return false;
                            if (Class11 != other.Class11) return false;
                            return Equals(_unknownFields, other._unknownFields);
                          }

                          /// <summary>
                          /// XORs in the hash of each non-zero field, starting from 1; zero fields
                          /// are skipped, which stays consistent with Equals since zeros compare
                          /// equal.
                          /// </summary>
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public override int GetHashCode() {
                            int hash = 1;
                            if (Class0 != 0) hash ^= Class0.GetHashCode();
                            if (Class1 != 0) hash ^= Class1.GetHashCode();
                            if (Class2 != 0) hash ^= Class2.GetHashCode();
                            if (Class11 != 0) hash ^= Class11.GetHashCode();
                            if (_unknownFields != null) {
                              hash ^= _unknownFields.GetHashCode();
                            }
                            return hash;
                          }

                          /// <summary>
                          /// Gives JSON text of the four values through the diagnostic formatter;
                          /// the DebuggerDisplay attribute shows this same text in the debugger.
                          /// </summary>
                          [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
                          public override string ToString() {
                            return pb::JsonFormatter.ToDiagnosticString(this);
                          }

                        }

                      }
                      #endregion
    
                  }
                }
                #endregion
            }
        }
    }
}
