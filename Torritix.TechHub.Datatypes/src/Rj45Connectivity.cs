/*
 * Holds one connectivity change event as three optional flags, for the built-in, USB and docking
 * station connections, and converts it to and from the protobuf wire format. Each flag is a
 * nullable bool where null means the field is absent, and absent fields are skipped when writing,
 * sizing and hashing. WriteTo and MergeFrom(CodedInputStream) hand off to the buffer-based
 * InternalWriteTo and InternalMergeFrom, and Parser builds new instances the same way. Tags not
 * listed here are kept in an unknown field set, so they survive a read and write round trip. One
 * static metadata object describes the datatype to the hosting program.
 */
using System;
using System.Diagnostics;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes
{
	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class Rj45Connectivity : IMessage<Rj45Connectivity>, IDeepCloneable<Rj45Connectivity>, pb::IBufferMessage, IMetadataProvider<Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
    {
        /// <summary>
        /// Shared parser that creates a fresh empty instance for each message and then merges the
        /// input into it.
        /// </summary>
        private static readonly MessageParser<Rj45Connectivity> _parser = new MessageParser<Rj45Connectivity>(() => new Rj45Connectivity());

        /// <summary>
        /// Every instance returns the same static _metadata object rather than its own copy.
        /// </summary>
        public Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

        /// <summary>
        /// Stays null until an unrecognised tag is read or merged in, and the null checks below
        /// then skip it when writing, sizing and hashing.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>Field number for the "built_in_connection_in_use" field.</summary>
        public const int BuiltInConnectionInUseFieldNumber = 1;
        /// <summary>
        /// Tag 10 is field 1 with wire type 2 (1 &lt;&lt; 3 | 2), because the wrapped bool is
        /// written as a length-delimited nested message rather than a bare varint.
        /// </summary>
        private static readonly pb::FieldCodec<bool?> _single_builtInConnectionInUse_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
        /// <summary>
        /// Null means the field was never set or read, while false is a real value that is written
        /// out.
        /// </summary>
        private bool? builtInConnectionInUse_;

        /// <summary>Field number for the "usb_connection_in_use" field.</summary>
        public const int UsbConnectionInUseFieldNumber = 2;
        /// <summary>
        /// Tag 18 is field 2 with the same length-delimited wire type (2 &lt;&lt; 3 | 2).
        /// </summary>
        private static readonly pb::FieldCodec<bool?> _single_usbConnectionInUse_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
        private bool? usbConnectionInUse_;

        /// <summary>Field number for the "docking_station_connection_in_use" field.</summary>
        public const int DockingStationConnectionInUseFieldNumber = 3;
        /// <summary>
        /// Tag 26 is field 3 (3 &lt;&lt; 3 | 2), and all three tag values must match the case
        /// labels in InternalMergeFrom.
        /// </summary>
        private static readonly pb::FieldCodec<bool?> _single_dockingStationConnectionInUse_codec = pb::FieldCodec.ForStructWrapper<bool>(26);
        private bool? dockingStationConnectionInUse_;

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<Rj45Connectivity> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Index 0 ties this class to the first message type in the file descriptor, which the
          // reflection holder registers as its only message type.
          get { return global::Torritix.TechHub.Datatypes.Rj45ConnectivityChangeEventReflection.Descriptor.MessageTypes[0]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

				// Define query metadata.
				private static readonly CollectionDatatypeMetadata _metadata = new(// Datatype Id.
					datatypeId: new DatatypeId("{a1d3cfe2-c9f1-4711-86b3-a902fb575804}"),
					// Name
					name: nameof(Rj45Connectivity),
					// API Version
					version: CommonValues.Version1,
					// Commodity
					CommodityType.Event,
					// Proto File Name
					"Rj45ConnectivityChangeEvent.proto",
					DatatypeState.Dormant,
					CollectionTrigger.EventBased,
					Volatility.Volatile,
					TimeSpan.FromHours(1),
					TimeSpan.FromSeconds(15))
          {
            Description = "Rj45 connectivity",
          };

        /// <summary>
        /// Leaves all three flags and the unknown field set null, so an empty instance writes zero
        /// bytes.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Rj45Connectivity() {
          }

        /// <summary>
        /// Copy constructor used by Clone: the nullable bools copy by value, and the unknown field
        /// set goes through UnknownFieldSet.Clone instead of being assigned directly.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Rj45Connectivity(Rj45Connectivity other) : this() {
              builtInConnectionInUse_ = other.builtInConnectionInUse_;
              usbConnectionInUse_ = other.usbConnectionInUse_;
              dockingStationConnectionInUse_ = other.dockingStationConnectionInUse_;
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Rj45Connectivity Clone() {
          return new Rj45Connectivity(this);
        }

        /// <summary>
        /// Assigning null clears the field, so it is no longer serialized or hashed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool? BuiltInConnectionInUse {
          get { return builtInConnectionInUse_; }
          set {
            builtInConnectionInUse_ = value;
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool? UsbConnectionInUse {
          get { return usbConnectionInUse_; }
          set {
            usbConnectionInUse_ = value;
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool? DockingStationConnectionInUse {
          get { return dockingStationConnectionInUse_; }
          set {
            dockingStationConnectionInUse_ = value;
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // Any object that is not an Rj45Connectivity becomes null here and compares unequal.
          return Equals(other as Rj45Connectivity);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Rj45Connectivity other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Lifted nullable comparison: null and false count as different, so a message with an
          // absent flag never equals one whose flag is false.
          if (BuiltInConnectionInUse != other.BuiltInConnectionInUse) return false;
          if (UsbConnectionInUse != other.UsbConnectionInUse) return false;
          if (DockingStationConnectionInUse != other.DockingStationConnectionInUse) return false;
          // The static object.Equals treats two null unknown field sets as equal.
          return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Absent fields are left out of the XOR, so an empty message hashes to 1.
          int hash = 1;
          if (builtInConnectionInUse_ != null) hash ^= BuiltInConnectionInUse.GetHashCode();
          if (usbConnectionInUse_ != null) hash ^= UsbConnectionInUse.GetHashCode();
          if (dockingStationConnectionInUse_ != null) hash ^= DockingStationConnectionInUse.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Renders the message as JSON, which is also what the class's debugger display shows.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // Goes through the buffer path, which ends up calling InternalWriteTo.
          output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Writes fields in field-number order, each with its tag and wrapper, skipping nulls,
          // and appends unknown fields last.
          if (builtInConnectionInUse_ != null) {
            _single_builtInConnectionInUse_codec.WriteTagAndValue(ref output, BuiltInConnectionInUse);
          }
          if (usbConnectionInUse_ != null) {
            _single_usbConnectionInUse_codec.WriteTagAndValue(ref output, UsbConnectionInUse);
          }
          if (dockingStationConnectionInUse_ != null) {
            _single_dockingStationConnectionInUse_codec.WriteTagAndValue(ref output, DockingStationConnectionInUse);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Must count exactly what InternalWriteTo emits; for example, a message with only
          // UsbConnectionInUse set adds just that field's tag and wrapper size.
          int size = 0;
          if (builtInConnectionInUse_ != null) {
            size += _single_builtInConnectionInUse_codec.CalculateSizeWithTag(BuiltInConnectionInUse);
          }
          if (usbConnectionInUse_ != null) {
            size += _single_usbConnectionInUse_codec.CalculateSizeWithTag(UsbConnectionInUse);
          }
          if (dockingStationConnectionInUse_ != null) {
            size += _single_dockingStationConnectionInUse_codec.CalculateSizeWithTag(DockingStationConnectionInUse);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Rj45Connectivity other) {
          // A null source is ignored rather than throwing.
          if (other == null) {
            return;
          }
          if (other.builtInConnectionInUse_ != null) {
            // A set source value replaces this one only if this one is null or the source is not
            // false; for example, this = true and other = false leaves true, while this = false
            // and other = true gives true.
            if (builtInConnectionInUse_ == null || other.BuiltInConnectionInUse != false) {
              BuiltInConnectionInUse = other.BuiltInConnectionInUse;
            }
          }
          if (other.usbConnectionInUse_ != null) {
            if (usbConnectionInUse_ == null || other.UsbConnectionInUse != false) {
              UsbConnectionInUse = other.UsbConnectionInUse;
            }
          }
          if (other.dockingStationConnectionInUse_ != null) {
            if (dockingStationConnectionInUse_ == null || other.DockingStationConnectionInUse != false) {
              DockingStationConnectionInUse = other.DockingStationConnectionInUse;
            }
          }
          // Unknown fields from the source are merged into this instance's set.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Goes through the buffer path, which calls InternalMergeFrom until the input ends.
          input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input, which ends the loop.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                // Unrecognised tags are kept rather than dropped, including a known field number
                // sent with another wire type, since its tag then differs from 10, 18 or 26.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                bool? value = _single_builtInConnectionInUse_codec.Read(ref input);
                // Follows the same rule as MergeFrom(other): if field 1 appears as false, then
                // true, then false, the first false is stored, true replaces it, and the last
                // false is ignored, leaving true.
                if (builtInConnectionInUse_ == null || value != false) {
                  BuiltInConnectionInUse = value;
                }
                break;
              }
              case 18: {
                bool? value = _single_usbConnectionInUse_codec.Read(ref input);
                if (usbConnectionInUse_ == null || value != false) {
                  UsbConnectionInUse = value;
                }
                break;
              }
              case 26: {
                bool? value = _single_dockingStationConnectionInUse_codec.Read(ref input);
                if (dockingStationConnectionInUse_ == null || value != false) {
                  DockingStationConnectionInUse = value;
                }
                break;
              }
            }
          }
        }
      }
    }
