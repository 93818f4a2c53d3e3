/*
 * Represents a snapshot of disk SMART attribute readings as a protobuf message: a name held as a
 * nullable wrapped string plus 33 SmartAttributeDetail sub-messages, each null while absent.
 * WriteTo hands off to InternalWriteTo, MergeFrom(CodedInputStream) hands off to
 * InternalMergeFrom, and CalculateSize has to predict exactly the bytes InternalWriteTo emits.
 * Tags the reader does not recognise are kept in _unknownFields and written back out. The copy
 * constructor, Equals, GetHashCode, both writers and both merge paths walk the same field list, so
 * a field added to one of them must be added to all. A single static metadata object describes the
 * type for collection.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using pb = global::Google.Protobuf;

namespace Torritix.TechHub.Datatypes
{
    [global::System.Diagnostics.DebuggerDisplayAttribute("{" + nameof(ToString) + "(),nq}")]
    public sealed partial class SmartDynamicInfo : global::Google.Protobuf.IMessage<SmartDynamicInfo>, IMessage, global::System.IEquatable<SmartDynamicInfo>, global::Google.Protobuf.IDeepCloneable<SmartDynamicInfo>, global::Google.Protobuf.IBufferMessage, IMetadataProvider<CollectionDatatypeMetadata>, IMetadataProvider<ICollectionDatatypeMetadata>
    {
        /// <summary>
        /// One parser shared by all callers. Its factory builds a fresh empty SmartDynamicInfo for
        /// each parse and then fills it, so parsed messages never share field state with one
        /// another.
        /// </summary>
        private static readonly MessageParser<SmartDynamicInfo> _parser = new MessageParser<SmartDynamicInfo>(() => new SmartDynamicInfo());
        /// <summary>
        /// Holds tags that InternalMergeFrom did not recognise, so they survive a read and write
        /// round trip. It stays null until an unknown tag is read or merged in, and the write, size
        /// and hash paths check for null before using it.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Returns the one static parser, so every caller parses with the same factory.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute] [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static MessageParser<SmartDynamicInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Looks up entry 2 of the message-type list in the file descriptor. The index is
            // positional: if it does not match where this message sits in that list, reflection
            // and the JSON formatting in ToString would describe a different message.
            get { return global::Torritix.TechHub.Datatypes.DiskSmartInfoReflection.Descriptor.MessageTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
            // The IMessage view returns the same static descriptor, so reflection through the
            // interface and through the concrete type agree.
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SmartDynamicInfo() {
        }

        /// <summary>
        /// Deep copy. The name string is shared as-is because .NET strings are immutable. Each
        /// present sub-message gets its own Clone, and absent ones stay null, so the copy encodes
        /// exactly the same set of fields as the source.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SmartDynamicInfo(SmartDynamicInfo other) : this() {
            name_ = other.name_;
            // The null check keeps an absent attribute absent in the copy. Calling Clone on a null
            // reference would throw, so every attribute line below needs the same guard.
            rawReadErrorRate_ = other.rawReadErrorRate_ != null ? other.rawReadErrorRate_.Clone() : null;
            spinUpTime_ = other.spinUpTime_ != null ? other.spinUpTime_.Clone() : null;
            startStopCount_ = other.startStopCount_ != null ? other.startStopCount_.Clone() : null;
            reallocSectorCount_ = other.reallocSectorCount_ != null ? other.reallocSectorCount_.Clone() : null;
            seekErrorRate_ = other.seekErrorRate_ != null ? other.seekErrorRate_.Clone() : null;
            powerOnHour_ = other.powerOnHour_ != null ? other.powerOnHour_.Clone() : null;
            spinRetryCount_ = other.spinRetryCount_ != null ? other.spinRetryCount_.Clone() : null;
            recalibrationRetries_ = other.recalibrationRetries_ != null ? other.recalibrationRetries_.Clone() : null;
            powerCycleCount_ = other.powerCycleCount_ != null ? other.powerCycleCount_.Clone() : null;
            programFailCount_ = other.programFailCount_ != null ? other.programFailCount_.Clone() : null;
            eraseFailCount_ = other.eraseFailCount_ != null ? other.eraseFailCount_.Clone() : null;
            wearLevelingCount_ = other.wearLevelingCount_ != null ? other.wearLevelingCount_.Clone() : null;
            usedReservedBlockCount_ = other.usedReservedBlockCount_ != null ? other.usedReservedBlockCount_.Clone() : null;
            usedReservedBlockCountTotal_ = other.usedReservedBlockCountTotal_ != null ? other.usedReservedBlockCountTotal_.Clone() : null;
            unusedReservedBlockCount_ = other.unusedReservedBlockCount_ != null ? other.unusedReservedBlockCount_.Clone() : null;
            programFailCountTotal_ = other.programFailCountTotal_ != null ? other.programFailCountTotal_.Clone() : null;
            eraseFailCountTotal_ = other.eraseFailCountTotal_ != null ? other.eraseFailCountTotal_.Clone() : null;
            uncorrectableErrorCount_ = other.uncorrectableErrorCount_ != null ? other.uncorrectableErrorCount_.Clone() : null;
            shockEvent_ = other.shockEvent_ != null ? other.shockEvent_.Clone() : null;
            emergencyRetractCount_ = other.emergencyRetractCount_ != null ? other.emergencyRetractCount_.Clone() : null;
            loadUnloadCycleCount_ = other.loadUnloadCycleCount_ != null ? other.loadUnloadCycleCount_.Clone() : null;
            temperature_ = other.temperature_ != null ? other.temperature_.Clone() : null;
            eccRate_ = other.eccRate_ != null ? other.eccRate_.Clone() : null;
            reallocationEventCount_ = other.reallocationEventCount_ != null ? other.reallocationEventCount_.Clone() : null;
            currentPendingSectorCount_ = other.currentPendingSectorCount_ != null ? other.currentPendingSectorCount_.Clone() : null;
            uncorrectableSectorCount_ = other.uncorrectableSectorCount_ != null ? other.uncorrectableSectorCount_.Clone() : null;
            cRCErrorCount_ = other.cRCErrorCount_ != null ? other.cRCErrorCount_.Clone() : null;
            writeErrorRate_ = other.writeErrorRate_ != null ? other.writeErrorRate_.Clone() : null;
            programEraseCycleCount_ = other.programEraseCycleCount_ != null ? other.programEraseCycleCount_.Clone() : null;
            headFlyingHours_ = other.headFlyingHours_ != null ? other.headFlyingHours_.Clone() : null;
            totalBlocksRead_ = other.totalBlocksRead_ != null ? other.totalBlocksRead_.Clone() : null;
            totalBlocksWritten_ = other.totalBlocksWritten_ != null ? other.totalBlocksWritten_.Clone() : null;
            freeFallCount_ = other.freeFallCount_ != null ? other.freeFallCount_.Clone() : null;
            // Copies the preserved unknown tags as well, so the clone re-emits the same
            // unrecognised data as the source when written.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        /// Returns a deep copy through the copy constructor, so setting a property on either
        /// message afterwards leaves the other unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SmartDynamicInfo Clone() {
            return new SmartDynamicInfo(this);
        }

        /// <summary>Field number for the "name" field.</summary>
        public const int NameFieldNumber = 1;
        /// <summary>
        /// Codec for field 1 with tag 10, from 1 &lt;&lt; 3 | 2 (length-delimited). ForClassWrapper
        /// encodes the string inside a wrapper message, which lets name_ be null to mean "not set"
        /// as distinct from an empty string.
        /// </summary>
        private static readonly pb::FieldCodec<string> _single_name_codec = pb::FieldCodec.ForClassWrapper<string>(10);
        /// <summary>
        /// Null means the name was never set, while an empty string is a present value. Both
        /// MergeFrom paths and Equals treat these two cases differently.
        /// </summary>
        private string name_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Name {
            // Returns null while no name is set, not an empty string, so callers can receive null
            // here.
            get { return name_; }
            set {
                // There is no null check: assigning null clears the field, and InternalWriteTo,
                // CalculateSize and GetHashCode then skip it.
                name_ = value;
            }
        }

        /// <summary>Field number for the "RawReadErrorRate" field.</summary>
        public const int RawReadErrorRateFieldNumber = 2;
        /// <summary>
        /// Field 2 has tag 2 &lt;&lt; 3 | 2 = 18, which is a single byte on the wire. CalculateSize
        /// therefore adds 1 for it, and InternalMergeFrom matches it in case 18.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail rawReadErrorRate_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail RawReadErrorRate {
            // Returns null while the attribute is absent. Reading the property never creates a
            // default instance, so reading alone never makes the field appear in the encoding.
            get { return rawReadErrorRate_; }
            set {
                // Stores the reference given without copying it, so later changes made through the
                // caller's object show up in this message. Null removes the attribute from the
                // encoding. Every sub-message setter below behaves the same way.
                rawReadErrorRate_ = value;
            }
        }

        /// <summary>Field number for the "SpinUpTime" field.</summary>
        public const int SpinUpTimeFieldNumber = 3;
        /// <summary>
        /// Field 3 encodes with tag 26, which is 3 × 8 + 2. Wire type 2 marks a length-prefixed
        /// nested message.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail spinUpTime_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail SpinUpTime {
            get { return spinUpTime_; }
            set {
                spinUpTime_ = value;
            }
        }

        /// <summary>Field number for the "StartStopCount" field.</summary>
        public const int StartStopCountFieldNumber = 4;
        /// <summary>
        /// Field 4 uses tag 34. InternalWriteTo emits that byte followed by the length-prefixed
        /// SmartAttributeDetail.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail startStopCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail StartStopCount {
            get { return startStopCount_; }
            set {
                startStopCount_ = value;
            }
        }

        /// <summary>Field number for the "ReallocSectorCount" field.</summary>
        public const int ReallocSectorCountFieldNumber = 5;
        /// <summary>
        /// Field 5 uses tag 5 × 8 + 2 = 42.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail reallocSectorCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail ReallocSectorCount {
            get { return reallocSectorCount_; }
            set {
                reallocSectorCount_ = value;
            }
        }

        /// <summary>Field number for the "SeekErrorRate" field.</summary>
        public const int SeekErrorRateFieldNumber = 6;
        /// <summary>
        /// Field 6 uses tag 50, which case 50 handles on read.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail seekErrorRate_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail SeekErrorRate {
            get { return seekErrorRate_; }
            set {
                seekErrorRate_ = value;
            }
        }

        /// <summary>Field number for the "PowerOnHour" field.</summary>
        public const int PowerOnHourFieldNumber = 7;
        /// <summary>
        /// Field 7 uses tag 58. Like every attribute here, it stays null until it is set, read or
        /// merged.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail powerOnHour_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail PowerOnHour {
            get { return powerOnHour_; }
            set {
                powerOnHour_ = value;
            }
        }

        /// <summary>Field number for the "SpinRetryCount" field.</summary>
        public const int SpinRetryCountFieldNumber = 8;
        /// <summary>
        /// Field 8 uses tag 66.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail spinRetryCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail SpinRetryCount {
            get { return spinRetryCount_; }
            set {
                spinRetryCount_ = value;
            }
        }

        /// <summary>Field number for the "RecalibrationRetries" field.</summary>
        public const int RecalibrationRetriesFieldNumber = 9;
        /// <summary>
        /// Field 9 uses tag 74.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail recalibrationRetries_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail RecalibrationRetries {
            get { return recalibrationRetries_; }
            set {
                recalibrationRetries_ = value;
            }
        }

        /// <summary>Field number for the "PowerCycleCount" field.</summary>
        public const int PowerCycleCountFieldNumber = 10;
        /// <summary>
        /// Field 10 uses tag 82. Tag values are the field number times eight plus two, not the
        /// field number itself.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail powerCycleCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail PowerCycleCount {
            get { return powerCycleCount_; }
            set {
                powerCycleCount_ = value;
            }
        }

        /// <summary>Field number for the "ProgramFailCount" field.</summary>
        public const int ProgramFailCountFieldNumber = 11;
        /// <summary>
        /// Field 11 uses tag 90.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail programFailCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail ProgramFailCount {
            get { return programFailCount_; }
            set {
                programFailCount_ = value;
            }
        }

        /// <summary>Field number for the "EraseFailCount" field.</summary>
        public const int EraseFailCountFieldNumber = 12;
        /// <summary>
        /// Field 12 uses tag 98.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail eraseFailCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail EraseFailCount {
            get { return eraseFailCount_; }
            set {
                eraseFailCount_ = value;
            }
        }

        /// <summary>Field number for the "WearLevelingCount" field.</summary>
        public const int WearLevelingCountFieldNumber = 13;
        /// <summary>
        /// Field 13 uses tag 106.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail wearLevelingCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail WearLevelingCount {
            get { return wearLevelingCount_; }
            set {
                wearLevelingCount_ = value;
            }
        }

        /// <summary>Field number for the "UsedReservedBlockCount" field.</summary>
        public const int UsedReservedBlockCountFieldNumber = 14;
        /// <summary>
        /// Field 14 uses tag 114.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail usedReservedBlockCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail UsedReservedBlockCount {
            get { return usedReservedBlockCount_; }
            set {
                usedReservedBlockCount_ = value;
            }
        }

        /// <summary>Field number for the "UsedReservedBlockCountTotal" field.</summary>
        public const int UsedReservedBlockCountTotalFieldNumber = 15;
        /// <summary>
        /// Field 15 uses tag 122, the last tag below 128, so it is still written as one byte and
        /// sized with 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail usedReservedBlockCountTotal_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail UsedReservedBlockCountTotal {
            get { return usedReservedBlockCountTotal_; }
            set {
                usedReservedBlockCountTotal_ = value;
            }
        }

        /// <summary>Field number for the "UnusedReservedBlockCount" field.</summary>
        public const int UnusedReservedBlockCountFieldNumber = 16;
        /// <summary>
        /// Field 16 gives tag 130, which no longer fits in one varint byte. It is written as the
        /// raw pair 130, 1: the low seven bits (2) with the continuation bit set give 130, followed
        /// by 1. CalculateSize counts 2 bytes for it.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail unusedReservedBlockCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail UnusedReservedBlockCount {
            get { return unusedReservedBlockCount_; }
            set {
                unusedReservedBlockCount_ = value;
            }
        }

        /// <summary>Field number for the "ProgramFailCountTotal" field.</summary>
        public const int ProgramFailCountTotalFieldNumber = 17;
        /// <summary>
        /// Field 17 uses tag 138, written as the bytes 138, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail programFailCountTotal_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail ProgramFailCountTotal {
            get { return programFailCountTotal_; }
            set {
                programFailCountTotal_ = value;
            }
        }

        /// <summary>Field number for the "EraseFailCountTotal" field.</summary>
        public const int EraseFailCountTotalFieldNumber = 18;
        /// <summary>
        /// Field 18 uses tag 146, written as the bytes 146, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail eraseFailCountTotal_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail EraseFailCountTotal {
            get { return eraseFailCountTotal_; }
            set {
                eraseFailCountTotal_ = value;
            }
        }

        /// <summary>Field number for the "UncorrectableErrorCount" field.</summary>
        public const int UncorrectableErrorCountFieldNumber = 19;
        /// <summary>
        /// Field 19 uses tag 154, written as 154, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail uncorrectableErrorCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail UncorrectableErrorCount {
            get { return uncorrectableErrorCount_; }
            set {
                uncorrectableErrorCount_ = value;
            }
        }

        /// <summary>Field number for the "ShockEvent" field.</summary>
        public const int ShockEventFieldNumber = 20;
        /// <summary>
        /// Field 20 uses tag 162, written as 162, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail shockEvent_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail ShockEvent {
            get { return shockEvent_; }
            set {
                shockEvent_ = value;
            }
        }

        /// <summary>Field number for the "EmergencyRetractCount" field.</summary>
        public const int EmergencyRetractCountFieldNumber = 21;
        /// <summary>
        /// Field 21 uses tag 170, written as 170, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail emergencyRetractCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail EmergencyRetractCount {
            get { return emergencyRetractCount_; }
            set {
                emergencyRetractCount_ = value;
            }
        }

        /// <summary>Field number for the "LoadUnloadCycleCount" field.</summary>
        public const int LoadUnloadCycleCountFieldNumber = 22;
        /// <summary>
        /// Field 22 uses tag 178, written as 178, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail loadUnloadCycleCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail LoadUnloadCycleCount {
            get { return loadUnloadCycleCount_; }
            set {
                loadUnloadCycleCount_ = value;
            }
        }

        /// <summary>Field number for the "Temperature" field.</summary>
        public const int TemperatureFieldNumber = 23;
        /// <summary>
        /// Field 23 uses tag 186, written as the bytes 186, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail temperature_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail Temperature {
            get { return temperature_; }
            set {
                temperature_ = value;
            }
        }

        /// <summary>Field number for the "EccRate" field.</summary>
        public const int EccRateFieldNumber = 24;
        /// <summary>
        /// Field 24 uses tag 194, written as 194, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail eccRate_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail EccRate {
            get { return eccRate_; }
            set {
                eccRate_ = value;
            }
        }

        /// <summary>Field number for the "ReallocationEventCount" field.</summary>
        public const int ReallocationEventCountFieldNumber = 25;
        /// <summary>
        /// Field 25 uses tag 202, written as 202, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail reallocationEventCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail ReallocationEventCount {
            get { return reallocationEventCount_; }
            set {
                reallocationEventCount_ = value;
            }
        }

        /// <summary>Field number for the "CurrentPendingSectorCount" field.</summary>
        public const int CurrentPendingSectorCountFieldNumber = 26;
        /// <summary>
        /// Field 26 uses tag 210, written as 210, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail currentPendingSectorCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail CurrentPendingSectorCount {
            get { return currentPendingSectorCount_; }
            set {
                currentPendingSectorCount_ = value;
            }
        }

        /// <summary>Field number for the "UncorrectableSectorCount" field.</summary>
        public const int UncorrectableSectorCountFieldNumber = 27;
        /// <summary>
        /// Field 27 uses tag 218, written as 218, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail uncorrectableSectorCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail UncorrectableSectorCount {
            get { return uncorrectableSectorCount_; }
            set {
                uncorrectableSectorCount_ = value;
            }
        }

        /// <summary>Field number for the "CRCErrorCount" field.</summary>
        public const int CRCErrorCountFieldNumber = 28;
        /// <summary>
        /// Field 28 uses tag 226, written as 226, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail cRCErrorCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail CRCErrorCount {
            get { return cRCErrorCount_; }
            set {
                cRCErrorCount_ = value;
            }
        }

        /// <summary>Field number for the "WriteErrorRate" field.</summary>
        public const int WriteErrorRateFieldNumber = 29;
        /// <summary>
        /// Field 29 uses tag 234, written as 234, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail writeErrorRate_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail WriteErrorRate {
            get { return writeErrorRate_; }
            set {
                writeErrorRate_ = value;
            }
        }

        /// <summary>Field number for the "ProgramEraseCycleCount" field.</summary>
        public const int ProgramEraseCycleCountFieldNumber = 30;
        /// <summary>
        /// Field 30 uses tag 242, written as 242, 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail programEraseCycleCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail ProgramEraseCycleCount {
            get { return programEraseCycleCount_; }
            set {
                programEraseCycleCount_ = value;
            }
        }

        /// <summary>Field number for the "HeadFlyingHours" field.</summary>
        public const int HeadFlyingHoursFieldNumber = 31;
        /// <summary>
        /// Field 31 uses tag 250, the largest tag here whose second varint byte is still 1.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail headFlyingHours_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail HeadFlyingHours {
            get { return headFlyingHours_; }
            set {
                headFlyingHours_ = value;
            }
        }

        /// <summary>Field number for the "TotalBlocksRead" field.</summary>
        public const int TotalBlocksReadFieldNumber = 32;
        /// <summary>
        /// Field 32 gives tag 258. Its low bits are 258 &amp; 127 = 2, which becomes 130 with the
        /// continuation bit, and 258 &gt;&gt; 7 = 2. The raw bytes are therefore 130, 2, while the
        /// read switch compares the decoded value 258.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail totalBlocksRead_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail TotalBlocksRead {
            get { return totalBlocksRead_; }
            set {
                totalBlocksRead_ = value;
            }
        }

        /// <summary>Field number for the "TotalBlocksWritten" field.</summary>
        public const int TotalBlocksWrittenFieldNumber = 33;
        /// <summary>
        /// Field 33 uses tag 266, written as the raw bytes 138, 2.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail totalBlocksWritten_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail TotalBlocksWritten {
            get { return totalBlocksWritten_; }
            set {
                totalBlocksWritten_ = value;
            }
        }
        
        /// <summary>Field number for the "FreeFallCount" field.</summary>
        public const int FreeFallCountFieldNumber = 34;
        /// <summary>
        /// Field 34 uses tag 274, written as the raw bytes 146, 2. It is the highest field number
        /// in the message.
        /// </summary>
        private global::Torritix.TechHub.Datatypes.SmartAttributeDetail freeFallCount_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Torritix.TechHub.Datatypes.SmartAttributeDetail FreeFallCount {
            get { return freeFallCount_; }
            set {
                freeFallCount_ = value;
            }
        }

        /// <summary>
        /// Routes any object through the typed overload. The "as" cast yields null both for other
        /// types and for null, and that overload reports null as not equal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as SmartDynamicInfo);
        }

        /// <summary>
        /// Value equality over every field in field-number order, returning at the first
        /// difference. Sub-messages compare through object.Equals, which treats two nulls as equal
        /// and one null as unequal, so an absent attribute never equals a present empty one.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(SmartDynamicInfo other) {
            // A null argument is never equal. This also covers objects of other types passed
            // through Equals(object).
            if (ReferenceEquals(other, null)) {
                return false;
            }
            // The same reference short-circuits the name check and all 33 sub-message comparisons.
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // String != compares contents, and null only equals null, so a missing name differs
            // from an empty one.
            if (Name != other.Name) {
                return false;
            }
            // object.Equals handles null on either side and otherwise calls SmartAttributeDetail's
            // own Equals.
            if (!object.Equals(RawReadErrorRate, other.RawReadErrorRate)) {
                return false;
            }
            if (!object.Equals(SpinUpTime, other.SpinUpTime)) {
                return false;
            }
            if (!object.Equals(StartStopCount, other.StartStopCount)) {
                return false;
            }
            if (!object.Equals(ReallocSectorCount, other.ReallocSectorCount)) {
                return false;
            }
            if (!object.Equals(SeekErrorRate, other.SeekErrorRate)) {
                return false;
            }
            if (!object.Equals(PowerOnHour, other.PowerOnHour)) {
                return false;
            }
            if (!object.Equals(SpinRetryCount, other.SpinRetryCount)) {
                return false;
            }
            if (!object.Equals(RecalibrationRetries, other.RecalibrationRetries)) {
                return false;
            }
            if (!object.Equals(PowerCycleCount, other.PowerCycleCount)) {
                return false;
            }
            if (!object.Equals(ProgramFailCount, other.ProgramFailCount)) {
                return false;
            }
            if (!object.Equals(EraseFailCount, other.EraseFailCount)) {
                return false;
            }
            if (!object.Equals(WearLevelingCount, other.WearLevelingCount)) {
                return false;
            }
            if (!object.Equals(UsedReservedBlockCount, other.UsedReservedBlockCount)) {
                return false;
            }
            if (!object.Equals(UsedReservedBlockCountTotal, other.UsedReservedBlockCountTotal)) {
                return false;
            }
            if (!object.Equals(UnusedReservedBlockCount, other.UnusedReservedBlockCount)) {
                return false;
            }
            if (!object.Equals(ProgramFailCountTotal, other.ProgramFailCountTotal)) {
                return false;
            }
            if (!object.Equals(EraseFailCountTotal, other.EraseFailCountTotal)) {
                return false;
            }
            if (!object.Equals(UncorrectableErrorCount, other.UncorrectableErrorCount)) {
                return false;
            }
            if (!object.Equals(ShockEvent, other.ShockEvent)) {
                return false;
            }
            if (!object.Equals(EmergencyRetractCount, other.EmergencyRetractCount)) {
                return false;
            }
            if (!object.Equals(LoadUnloadCycleCount, other.LoadUnloadCycleCount)) {
                return false;
            }
            if (!object.Equals(Temperature, other.Temperature)) {
                return false;
            }
            if (!object.Equals(EccRate, other.EccRate)) {
                return false;
            }
            if (!object.Equals(ReallocationEventCount, other.ReallocationEventCount)) {
                return false;
            }
            if (!object.Equals(CurrentPendingSectorCount, other.CurrentPendingSectorCount)) {
                return false;
            }
            if (!object.Equals(UncorrectableSectorCount, other.UncorrectableSectorCount)) {
                return false;
            }
            if (!object.Equals(CRCErrorCount, other.CRCErrorCount)) {
                return false;
            }
            if (!object.Equals(WriteErrorRate, other.WriteErrorRate)) {
                return false;
            }
            if (!object.Equals(ProgramEraseCycleCount, other.ProgramEraseCycleCount)) {
                return false;
            }
            if (!object.Equals(HeadFlyingHours, other.HeadFlyingHours)) {
                return false;
            }
            if (!object.Equals(TotalBlocksRead, other.TotalBlocksRead)) {
                return false;
            }
            if (!object.Equals(TotalBlocksWritten, other.TotalBlocksWritten)) {
                return false;
            }
            if (!object.Equals(FreeFallCount, other.FreeFallCount)) {
                return false;
            }
            // Unknown tags count too: two messages with the same known fields but different
            // preserved unrecognised data are unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Folds the hash of every present field into one value with XOR. Absent fields are
        /// skipped, just as Equals treats two absent fields as alike, so equal messages always hash
        /// the same.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // The seed is 1. A message with nothing set and no unknown tags therefore hashes to 1.
            int hash = 1;
            // The null checks mirror Equals: two messages that both lack a field contribute
            // nothing for it. For example, a message with only Name set and no unknown tags hashes
            // to 1 ^ Name.GetHashCode().
            if (name_ != null) hash ^= Name.GetHashCode();
            // Nested hashes are computed live on every call. Changing a sub-message after this
            // message has been used as a dictionary or set key changes this hash as well.
            if (rawReadErrorRate_ != null) hash ^= RawReadErrorRate.GetHashCode();
            if (spinUpTime_ != null) hash ^= SpinUpTime.GetHashCode();
            if (startStopCount_ != null) hash ^= StartStopCount.GetHashCode();
            if (reallocSectorCount_ != null) hash ^= ReallocSectorCount.GetHashCode();
            if (seekErrorRate_ != null) hash ^= SeekErrorRate.GetHashCode();
            if (powerOnHour_ != null) hash ^= PowerOnHour.GetHashCode();
            if (spinRetryCount_ != null) hash ^= SpinRetryCount.GetHashCode();
            if (recalibrationRetries_ != null) hash ^= RecalibrationRetries.GetHashCode();
            if (powerCycleCount_ != null) hash ^= PowerCycleCount.GetHashCode();
            if (programFailCount_ != null) hash ^= ProgramFailCount.GetHashCode();
            if (eraseFailCount_ != null) hash ^= EraseFailCount.GetHashCode();
            if (wearLevelingCount_ != null) hash ^= WearLevelingCount.GetHashCode();
            if (usedReservedBlockCount_ != null) hash ^= UsedReservedBlockCount.GetHashCode();
            if (usedReservedBlockCountTotal_ != null) hash ^= UsedReservedBlockCountTotal.GetHashCode();
            if (unusedReservedBlockCount_ != null) hash ^= UnusedReservedBlockCount.GetHashCode();
            if (programFailCountTotal_ != null) hash ^= ProgramFailCountTotal.GetHashCode();
            if (eraseFailCountTotal_ != null) hash ^= EraseFailCountTotal.GetHashCode();
            if (uncorrectableErrorCount_ != null) hash ^= UncorrectableErrorCount.GetHashCode();
            if (shockEvent_ != null) hash ^= ShockEvent.GetHashCode();
            if (emergencyRetractCount_ != null) hash ^= EmergencyRetractCount.GetHashCode();
            if (loadUnloadCycleCount_ != null) hash ^= LoadUnloadCycleCount.GetHashCode();
            if (temperature_ != null) hash ^= Temperature.GetHashCode();
            if (eccRate_ != null) hash ^= EccRate.GetHashCode();
            if (reallocationEventCount_ != null) hash ^= ReallocationEventCount.GetHashCode();
            if (currentPendingSectorCount_ != null) hash ^= CurrentPendingSectorCount.GetHashCode();
            if (uncorrectableSectorCount_ != null) hash ^= UncorrectableSectorCount.GetHashCode();
            if (cRCErrorCount_ != null) hash ^= CRCErrorCount.GetHashCode();
            if (writeErrorRate_ != null) hash ^= WriteErrorRate.GetHashCode();
            if (programEraseCycleCount_ != null) hash ^= ProgramEraseCycleCount.GetHashCode();
            if (headFlyingHours_ != null) hash ^= HeadFlyingHours.GetHashCode();
            if (totalBlocksRead_ != null) hash ^= TotalBlocksRead.GetHashCode();
            if (totalBlocksWritten_!= null) hash ^= TotalBlocksWritten.GetHashCode();
            if (freeFallCount_ != null) hash ^= FreeFallCount.GetHashCode();
            // Preserved unknown tags join the hash, matching their part in Equals.
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // Renders the message as JSON through the protobuf diagnostic formatter, which walks
            // the descriptor, so the text uses field names from the schema. The class-level
            // DebuggerDisplay shows this same text.
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Hands the stream to the buffer-based writer, which ends up in InternalWriteTo. When this
        /// message is nested in another, its length prefix comes from CalculateSize, so the two
        /// have to agree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }
        /// <summary>
        /// Emits the present fields in ascending field-number order, each as its tag followed by
        /// the length-prefixed sub-message. Absent fields produce no bytes, so an empty message
        /// with no unknown tags encodes to zero bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (name_ != null) {
            // The codec writes tag 10 and then the string inside its wrapper message, so an empty
            // string still produces bytes as long as name_ is not null.
            _single_name_codec.WriteTagAndValue(ref output, Name);
        }
        if (rawReadErrorRate_ != null) {
            // Tag 18 is field 2 with wire type 2. WriteMessage then writes the length followed by
            // the sub-message body.
            output.WriteRawTag(18);
            output.WriteMessage(RawReadErrorRate);
        }
        if (spinUpTime_ != null) {
            // Tag 26 is field 3. Every attribute below repeats this tag-then-message pair with its
            // own tag.
            output.WriteRawTag(26);
            output.WriteMessage(SpinUpTime);
        }
        if (startStopCount_ != null) {
            output.WriteRawTag(34);
            output.WriteMessage(StartStopCount);
        }
        if (reallocSectorCount_ != null) {
            output.WriteRawTag(42);
            output.WriteMessage(ReallocSectorCount);
        }
        if (seekErrorRate_ != null) {
            output.WriteRawTag(50);
            output.WriteMessage(SeekErrorRate);
        }
        if (powerOnHour_ != null) {
            output.WriteRawTag(58);
            output.WriteMessage(PowerOnHour);
        }
        if (spinRetryCount_ != null) {
            output.WriteRawTag(66);
            output.WriteMessage(SpinRetryCount);
        }
        if (recalibrationRetries_ != null) {
            output.WriteRawTag(74);
            output.WriteMessage(RecalibrationRetries);
        }
        if (powerCycleCount_ != null) {
            output.WriteRawTag(82);
            output.WriteMessage(PowerCycleCount);
        }
        if (programFailCount_ != null) {
            output.WriteRawTag(90);
            output.WriteMessage(ProgramFailCount);
        }
        if (eraseFailCount_ != null) {
            output.WriteRawTag(98);
            output.WriteMessage(EraseFailCount);
        }
        if (wearLevelingCount_ != null) {
            output.WriteRawTag(106);
            output.WriteMessage(WearLevelingCount);
        }
        if (usedReservedBlockCount_ != null) {
            output.WriteRawTag(114);
            output.WriteMessage(UsedReservedBlockCount);
        }
        if (usedReservedBlockCountTotal_ != null) {
            // 122 still fits in one byte. The next field is the first to cross into two-byte tags.
            output.WriteRawTag(122);
            output.WriteMessage(UsedReservedBlockCountTotal);
        }
        if (unusedReservedBlockCount_ != null) {
            // From field 16 on, tags are 128 or more and take two raw bytes. Here 130, 1 is the
            // varint for 130 = 16 × 8 + 2.
            output.WriteRawTag(130, 1);
            output.WriteMessage(UnusedReservedBlockCount);
        }
        if (programFailCountTotal_ != null) {
            output.WriteRawTag(138, 1);
            output.WriteMessage(ProgramFailCountTotal);
        }
        if (eraseFailCountTotal_ != null) {
            output.WriteRawTag(146, 1);
            output.WriteMessage(EraseFailCountTotal);
        }
        if (uncorrectableErrorCount_ != null) {
            output.WriteRawTag(154, 1);
            output.WriteMessage(UncorrectableErrorCount);
        }
        if (shockEvent_ != null) {
            output.WriteRawTag(162, 1);
            output.WriteMessage(ShockEvent);
        }
        if (emergencyRetractCount_ != null) {
            output.WriteRawTag(170, 1);
            output.WriteMessage(EmergencyRetractCount);
        }
        if (loadUnloadCycleCount_ != null) {
            output.WriteRawTag(178, 1);
            output.WriteMessage(LoadUnloadCycleCount);
        }
        if (temperature_ != null) {
            // The raw bytes 186, 1 are the varint of 186, the tag of field 23.
            output.WriteRawTag(186, 1);
            output.WriteMessage(Temperature);
        }
        if (eccRate_ != null) {
            output.WriteRawTag(194, 1);
            output.WriteMessage(EccRate);
        }
        if (reallocationEventCount_ != null) {
            output.WriteRawTag(202, 1);
            output.WriteMessage(ReallocationEventCount);
        }
        if (currentPendingSectorCount_ != null) {
            output.WriteRawTag(210, 1);
            output.WriteMessage(CurrentPendingSectorCount);
        }
        if (uncorrectableSectorCount_ != null) {
            output.WriteRawTag(218, 1);
            output.WriteMessage(UncorrectableSectorCount);
        }
        if (cRCErrorCount_ != null) {
            output.WriteRawTag(226, 1);
            output.WriteMessage(CRCErrorCount);
        }
        if (writeErrorRate_ != null) {
            output.WriteRawTag(234, 1);
            output.WriteMessage(WriteErrorRate);
        }
        if (programEraseCycleCount_ != null) {
            output.WriteRawTag(242, 1);
            output.WriteMessage(ProgramEraseCycleCount);
        }
        if (headFlyingHours_ != null) {
            output.WriteRawTag(250, 1);
            output.WriteMessage(HeadFlyingHours);
        }
        if (totalBlocksRead_ != null) {
            // The varint of 258 (field 32): the low bits 2 with the continuation bit give 130,
            // then 2.
            output.WriteRawTag(130, 2);
            output.WriteMessage(TotalBlocksRead);
        }
        if (totalBlocksWritten_ != null) {
            output.WriteRawTag(138, 2);
            output.WriteMessage(TotalBlocksWritten);
        }
        if (freeFallCount_ != null) {
            // The varint 146, 2 is tag 274 for field 34, the last known field written.
            output.WriteRawTag(146, 2);
            output.WriteMessage(FreeFallCount);
        }
        // Unrecognised tags captured while parsing are written after the known fields, so they
        // survive a read-modify-write cycle.
        if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
        }
        }

        /// <summary>
        /// Predicts the exact byte count InternalWriteTo will produce. For each present field it
        /// adds the tag bytes plus ComputeMessageSize, which counts both the length prefix and the
        /// body.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            // The size starts at 0, so a message with nothing set and no unknown tags reports 0,
            // matching its empty encoding.
            int size = 0;
            if (name_ != null) {
                // CalculateSizeWithTag counts tag 10 and the wrapped string together, matching
                // WriteTagAndValue in the writer.
                size += _single_name_codec.CalculateSizeWithTag(Name);
            }
            if (rawReadErrorRate_ != null) {
                // The 1 is the single tag byte 18. Fields 2 to 15 all have tags below 128, so each
                // adds 1.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(RawReadErrorRate);
            }
            if (spinUpTime_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(SpinUpTime);
            }
            if (startStopCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(StartStopCount);
            }
            if (reallocSectorCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ReallocSectorCount);
            }
            if (seekErrorRate_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(SeekErrorRate);
            }
            if (powerOnHour_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerOnHour);
            }
            if (spinRetryCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(SpinRetryCount);
            }
            if (recalibrationRetries_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(RecalibrationRetries);
            }
            if (powerCycleCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerCycleCount);
            }
            if (programFailCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProgramFailCount);
            }
            if (eraseFailCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(EraseFailCount);
            }
            if (wearLevelingCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(WearLevelingCount);
            }
            if (usedReservedBlockCount_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(UsedReservedBlockCount);
            }
            if (usedReservedBlockCountTotal_ != null) {
                // Tag 122 for field 15 is the last one-byte tag, hence the 1 here.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(UsedReservedBlockCountTotal);
            }
            if (unusedReservedBlockCount_ != null) {
                // From here on the tag costs 2 because tag 130 needs two varint bytes. For
                // example, an UnusedReservedBlockCount whose body is 5 bytes adds 2 + 1 (length) +
                // 5 = 8.
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(UnusedReservedBlockCount);
            }
            if (programFailCountTotal_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ProgramFailCountTotal);
            }
            if (eraseFailCountTotal_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EraseFailCountTotal);
            }
            if (uncorrectableErrorCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(UncorrectableErrorCount);
            }
            if (shockEvent_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ShockEvent);
            }
            if (emergencyRetractCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EmergencyRetractCount);
            }
            if (loadUnloadCycleCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(LoadUnloadCycleCount);
            }
            if (temperature_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(Temperature);
            }
            if (eccRate_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(EccRate);
            }
            if (reallocationEventCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ReallocationEventCount);
            }
            if (currentPendingSectorCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(CurrentPendingSectorCount);
            }
            if (uncorrectableSectorCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(UncorrectableSectorCount);
            }
            if (cRCErrorCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(CRCErrorCount);
            }
            if (writeErrorRate_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(WriteErrorRate);
            }
            if (programEraseCycleCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(ProgramEraseCycleCount);
            }
            if (headFlyingHours_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(HeadFlyingHours);
            }
            if (totalBlocksRead_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(TotalBlocksRead);
            }
            if (totalBlocksWritten_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(TotalBlocksWritten);
            }
            if (freeFallCount_ != null) {
                size += 2 + pb::CodedOutputStream.ComputeMessageSize(FreeFallCount);
            }
            if (_unknownFields != null) {
                // Preserved unknown tags are written verbatim, so their size is added as well.
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// Merges another message into this one field by field. A sub-message present in other is
        /// merged into ours, with an empty one created first if ours is absent. Fields absent in
        /// other leave ours untouched.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(SmartDynamicInfo other) {
            // A null source is a no-op rather than an error.
            if (other == null) {
                return;
            }
            // Name follows wrapper rules: a non-empty value from other always wins, and an empty
            // one is copied only when this message has no name. For example, ours "a" and theirs
            // "" keeps "a", while ours null and theirs "" becomes "".
            if (other.name_ != null) {
                if (name_ == null || other.Name != "") {
                    Name = other.Name;
                }
            }
            // This is a nested merge, not a replacement. Values already in RawReadErrorRate are
            // combined with other's through SmartAttributeDetail.MergeFrom, and other's object is
            // never stored into this message.
            if (other.rawReadErrorRate_ != null) {
                if (rawReadErrorRate_ == null) {
                    // Allocates an empty detail first so the merge below has a target. This is why
                    // other's instance is not aliased.
                    RawReadErrorRate = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                RawReadErrorRate.MergeFrom(other.RawReadErrorRate);
            }
            // The same create-then-merge pattern repeats for every remaining attribute in
            // field-number order.
            if (other.spinUpTime_ != null) {
                if (spinUpTime_ == null) {
                    SpinUpTime = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                SpinUpTime.MergeFrom(other.SpinUpTime);
            }
            if (other.startStopCount_ != null) {
                if (startStopCount_ == null) {
                    StartStopCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                StartStopCount.MergeFrom(other.StartStopCount);
            }
            if (other.reallocSectorCount_ != null) {
                if (reallocSectorCount_ == null) {
                    ReallocSectorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                ReallocSectorCount.MergeFrom(other.ReallocSectorCount);
            }
            if (other.seekErrorRate_ != null) {
                if (seekErrorRate_ == null) {
                    SeekErrorRate = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                SeekErrorRate.MergeFrom(other.SeekErrorRate);
            }
            if (other.powerOnHour_ != null) {
                if (powerOnHour_ == null) {
                    PowerOnHour = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                PowerOnHour.MergeFrom(other.PowerOnHour);
            }
            if (other.spinRetryCount_ != null) {
                if (spinRetryCount_ == null) {
                    SpinRetryCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                SpinRetryCount.MergeFrom(other.SpinRetryCount);
            }
            if (other.recalibrationRetries_ != null) {
                if (recalibrationRetries_ == null) {
                    RecalibrationRetries = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                RecalibrationRetries.MergeFrom(other.RecalibrationRetries);
            }
            if (other.powerCycleCount_ != null) {
                if (powerCycleCount_ == null) {
                    PowerCycleCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                PowerCycleCount.MergeFrom(other.PowerCycleCount);
            }
            if (other.programFailCount_ != null) {
                if (programFailCount_ == null) {
                    ProgramFailCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                ProgramFailCount.MergeFrom(other.ProgramFailCount);
            }
            if (other.eraseFailCount_ != null) {
                if (eraseFailCount_ == null) {
                    EraseFailCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                EraseFailCount.MergeFrom(other.EraseFailCount);
            }
            if (other.wearLevelingCount_ != null) {
                if (wearLevelingCount_ == null) {
                    WearLevelingCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                WearLevelingCount.MergeFrom(other.WearLevelingCount);
            }
            if (other.usedReservedBlockCount_ != null) {
                if (usedReservedBlockCount_ == null) {
                    UsedReservedBlockCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                UsedReservedBlockCount.MergeFrom(other.UsedReservedBlockCount);
            }
            if (other.usedReservedBlockCountTotal_ != null) {
                if (usedReservedBlockCountTotal_ == null) {
                    UsedReservedBlockCountTotal = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                UsedReservedBlockCountTotal.MergeFrom(other.UsedReservedBlockCountTotal);
            }
            // From field 16 on, the merge logic is unchanged; only the width of the wire tags
            // differs, and merging does not depend on it.
            if (other.unusedReservedBlockCount_ != null) {
                if (unusedReservedBlockCount_ == null) {
                    UnusedReservedBlockCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                UnusedReservedBlockCount.MergeFrom(other.UnusedReservedBlockCount);
            }
            if (other.programFailCountTotal_ != null) {
                if (programFailCountTotal_ == null) {
                    ProgramFailCountTotal = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                ProgramFailCountTotal.MergeFrom(other.ProgramFailCountTotal);
            }
            if (other.eraseFailCountTotal_ != null) {
                if (eraseFailCountTotal_ == null) {
                    EraseFailCountTotal = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                EraseFailCountTotal.MergeFrom(other.EraseFailCountTotal);
            }
            if (other.uncorrectableErrorCount_ != null) {
                if (uncorrectableErrorCount_ == null) {
                    UncorrectableErrorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                UncorrectableErrorCount.MergeFrom(other.UncorrectableErrorCount);
            }
            if (other.shockEvent_ != null) {
                if (shockEvent_ == null) {
                    ShockEvent = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                ShockEvent.MergeFrom(other.ShockEvent);
            }
            if (other.emergencyRetractCount_ != null) {
                if (emergencyRetractCount_ == null) {
                    EmergencyRetractCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                EmergencyRetractCount.MergeFrom(other.EmergencyRetractCount);
            }
            if (other.loadUnloadCycleCount_ != null) {
                if (loadUnloadCycleCount_ == null) {
                    LoadUnloadCycleCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                LoadUnloadCycleCount.MergeFrom(other.LoadUnloadCycleCount);
            }
            if (other.temperature_ != null) {
                if (temperature_ == null) {
                    Temperature = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                Temperature.MergeFrom(other.Temperature);
            }
            if (other.eccRate_ != null) {
                if (eccRate_ == null) {
                    EccRate = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                EccRate.MergeFrom(other.EccRate);
            }
            if (other.reallocationEventCount_ != null) {
                if (reallocationEventCount_ == null) {
                    ReallocationEventCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                ReallocationEventCount.MergeFrom(other.ReallocationEventCount);
            }
            if (other.currentPendingSectorCount_ != null) {
                if (currentPendingSectorCount_ == null) {
                    CurrentPendingSectorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                CurrentPendingSectorCount.MergeFrom(other.CurrentPendingSectorCount);
            }
            if (other.uncorrectableSectorCount_ != null) {
                if (uncorrectableSectorCount_ == null) {
                    UncorrectableSectorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                UncorrectableSectorCount.MergeFrom(other.UncorrectableSectorCount);
            }
            if (other.cRCErrorCount_ != null) {
                if (cRCErrorCount_ == null) {
                    CRCErrorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                CRCErrorCount.MergeFrom(other.CRCErrorCount);
            }
            if (other.writeErrorRate_ != null) {
                if (writeErrorRate_ == null) {
                    WriteErrorRate = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                WriteErrorRate.MergeFrom(other.WriteErrorRate);
            }
            if (other.programEraseCycleCount_ != null) {
                if (programEraseCycleCount_ == null) {
                    ProgramEraseCycleCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                ProgramEraseCycleCount.MergeFrom(other.ProgramEraseCycleCount);
            }
            if (other.headFlyingHours_ != null) {
                if (headFlyingHours_ == null) {
                    HeadFlyingHours = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                HeadFlyingHours.MergeFrom(other.HeadFlyingHours);
            }
            if (other.totalBlocksRead_ != null) {
                if (totalBlocksRead_ == null) {
                    TotalBlocksRead = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                TotalBlocksRead.MergeFrom(other.TotalBlocksRead);
            }
            if (other.totalBlocksWritten_ != null) {
                if (totalBlocksWritten_ == null) {
                    TotalBlocksWritten = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                TotalBlocksWritten.MergeFrom(other.TotalBlocksWritten);
            }
            if (other.freeFallCount_ != null) {
                if (freeFallCount_ == null) {
                    FreeFallCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                }
                FreeFallCount.MergeFrom(other.FreeFallCount);
            }
            // Combines the two unknown-field sets so unrecognised data from both sides is kept.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // Delegates to the buffer-based parser, which calls InternalMergeFrom. Because fields
            // merge into existing values, a message that already holds data ends up with the
            // stream's content combined into it.
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Parses tags one at a time and dispatches on the full tag value, which is field number ×
        /// 8 + wire type. The switch therefore matches both the field and its expected encoding.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // ReadTag returns 0 at the end of the input or of the current nested message, which ends
        // the loop.
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    // Any tag not listed is stored in _unknownFields rather than dropped, and
                    // InternalWriteTo writes it back. This includes a known field number sent with
                    // another wire type, such as tag 16 for field 2.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                // Tag 10 is field 1, the wrapped name.
                case 10: {
                    string value = _single_name_codec.Read(ref input);
                    // An empty name does not overwrite one already set, matching MergeFrom.
                    // Continue jumps to the next iteration of the while loop, not just out of the
                    // switch.
                    if (name_ != null && value == "") {
                        continue;
                    }
                    // Otherwise the read value replaces the current one, including an empty value
                    // when no name was set. With a repeated tag 10, the last non-empty value wins.
                    Name = value;
                    break;
                }
                case 18: {
                    // Creates the detail only when it is absent, then ReadMessage merges into it.
                    // If tag 18 appears twice, both payloads end up merged into one
                    // RawReadErrorRate.
                    if (rawReadErrorRate_ == null) {
                        RawReadErrorRate = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(RawReadErrorRate);
                    break;
                }
                // Tag 26 is field 3. The remaining cases follow the same create-if-null then merge
                // pattern.
                case 26: {
                    if (spinUpTime_ == null) {
                        SpinUpTime = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(SpinUpTime);
                    break;
                }
                case 34: {
                    if (startStopCount_ == null) {
                        StartStopCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(StartStopCount);
                    break;
                }
                case 42: {
                    if (reallocSectorCount_ == null) {
                        ReallocSectorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(ReallocSectorCount);
                    break;
                }
                case 50: {
                    if (seekErrorRate_ == null) {
                        SeekErrorRate = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(SeekErrorRate);
                    break;
                }
                case 58: {
                    if (powerOnHour_ == null) {
                        PowerOnHour = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(PowerOnHour);
                    break;
                }
                case 66: {
                    if (spinRetryCount_ == null) {
                        SpinRetryCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(SpinRetryCount);
                    break;
                }
                case 74: {
                    if (recalibrationRetries_ == null) {
                        RecalibrationRetries = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(RecalibrationRetries);
                    break;
                }
                case 82: {
                    if (powerCycleCount_ == null) {
                        PowerCycleCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(PowerCycleCount);
                    break;
                }
                case 90: {
                    if (programFailCount_ == null) {
                        ProgramFailCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(ProgramFailCount);
                    break;
                }
                case 98: {
                    if (eraseFailCount_ == null) {
                        EraseFailCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(EraseFailCount);
                    break;
                }
                case 106: {
                    if (wearLevelingCount_ == null) {
                        WearLevelingCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(WearLevelingCount);
                    break;
                }
                case 114: {
                    if (usedReservedBlockCount_ == null) {
                        UsedReservedBlockCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(UsedReservedBlockCount);
                    break;
                }
                // 122 is field 15, the last tag that fits in one byte.
                case 122: {
                    if (usedReservedBlockCountTotal_ == null) {
                        UsedReservedBlockCountTotal = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(UsedReservedBlockCountTotal);
                    break;
                }
                // 130 here is the decoded tag for field 16, the same value that InternalWriteTo
                // writes as the raw bytes 130, 1.
                case 130: {
                    if (unusedReservedBlockCount_ == null) {
                        UnusedReservedBlockCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(UnusedReservedBlockCount);
                    break;
                }
                case 138: {
                    if (programFailCountTotal_ == null) {
                        ProgramFailCountTotal = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(ProgramFailCountTotal);
                    break;
                }
                case 146: {
                    if (eraseFailCountTotal_ == null) {
                        EraseFailCountTotal = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(EraseFailCountTotal);
                    break;
                }
                case 154: {
                    if (uncorrectableErrorCount_ == null) {
                        UncorrectableErrorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(UncorrectableErrorCount);
                    break;
                }
                case 162: {
                    if (shockEvent_ == null) {
                        ShockEvent = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(ShockEvent);
                    break;
                }
                case 170: {
                    if (emergencyRetractCount_ == null) {
                        EmergencyRetractCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(EmergencyRetractCount);
                    break;
                }
                case 178: {
                    if (loadUnloadCycleCount_ == null) {
                        LoadUnloadCycleCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(LoadUnloadCycleCount);
                    break;
                }
                // Tag 186 is field 23. It has to match what InternalWriteTo writes as 186, 1;
                // otherwise a written Temperature would be read back into _unknownFields.
                case 186: {
                    if (temperature_ == null) {
                        Temperature = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(Temperature);
                    break;
                }
                case 194: {
                    if (eccRate_ == null) {
                        EccRate = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(EccRate);
                    break;
                }
                case 202: {
                    if (reallocationEventCount_ == null) {
                        ReallocationEventCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(ReallocationEventCount);
                    break;
                }
                case 210: {
                    if (currentPendingSectorCount_ == null) {
                        CurrentPendingSectorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(CurrentPendingSectorCount);
                    break;
                }
                case 218: {
                    if (uncorrectableSectorCount_ == null) {
                        UncorrectableSectorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(UncorrectableSectorCount);
                    break;
                }
                case 226: {
                    if (cRCErrorCount_ == null) {
                        CRCErrorCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(CRCErrorCount);
                    break;
                }
                case 234: {
                    if (writeErrorRate_ == null) {
                        WriteErrorRate = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(WriteErrorRate);
                    break;
                }
                case 242: {
                    if (programEraseCycleCount_ == null) {
                        ProgramEraseCycleCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(ProgramEraseCycleCount);
                    break;
                }
                case 250: {
                    if (headFlyingHours_ == null) {
                        HeadFlyingHours = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(HeadFlyingHours);
                    break;
                }
                // 258 is the decoded form of the two raw bytes 130, 2 written for TotalBlocksRead.
                case 258: {
                    if (totalBlocksRead_ == null) {
                        TotalBlocksRead = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(TotalBlocksRead);
                    break;
                }
                case 266: {
                    if (totalBlocksWritten_ == null) {
                        TotalBlocksWritten = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(TotalBlocksWritten);
                    break;
                }
                // 274 is field 34 and the last case, so any larger tag falls to default.
                case 274: {
                    if (freeFallCount_ == null) {
                        FreeFallCount = new global::Torritix.TechHub.Datatypes.SmartAttributeDetail();
                    }
                    input.ReadMessage(FreeFallCount);
                    break;
                }
            }
        }
        }

        /// <summary>
        /// Metadata shared by every instance. The identifier, name, version, commodity type and
        /// schema file name are passed in that order. The state is Enabled, the trigger
        /// OnDemandOnly and the volatility Changeable. The two durations, 15 and then 5 minutes, keep
        /// the positions the CollectionDatatypeMetadata constructor gives them, so swapping them
        /// changes their meaning.
        /// </summary>
        private static readonly CollectionDatatypeMetadata _metadata = new CollectionDatatypeMetadata(
            new DatatypeId("{5dbd9ac3-f997-48a4-96a5-712868b40d5c}"),
            nameof(SmartDynamicInfo),
            CommonValues.Version1,
            CommodityType.Disk,
            "DiskSmartInfo.proto",
            DatatypeState.Enabled,
            CollectionTrigger.OnDemandOnly,
            Volatility.Changeable,
            TimeSpan.FromMinutes(15),
            TimeSpan.FromMinutes(5))
        {
            Description = "SMART Dynamic",
        };
        /// <summary>
        /// Returns the static _metadata, so every instance yields the same object rather than a
        /// per-message copy.
        /// </summary>
        public CollectionDatatypeMetadata Metadata => _metadata;
        /// <summary>
        /// The explicit interface implementation hands back that same object through the
        /// ICollectionDatatypeMetadata view, so both IMetadataProvider interfaces agree.
        /// </summary>
        ICollectionDatatypeMetadata IMetadataProvider<ICollectionDatatypeMetadata>.Metadata => _metadata;
    }
}
