/*
 * Holds one dock telemetry record as a Google.Protobuf message with 45 optional fields: 22
 * DockSession sub-messages, 17 DockCounterData sub-messages, and six nullable ulong values carried
 * on the wire as wrapper messages. A null field is absent. Bytes come in through Parser or
 * MergeFrom(CodedInputStream), which reach InternalMergeFrom, and go out through WriteTo into
 * InternalWriteTo, whose byte count CalculateSize must predict exactly. The copy constructor,
 * Equals, GetHashCode and both MergeFrom methods walk the same fields in field-number order. Tags
 * with no branch here are kept in _unknownFields and written back after the known fields.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {
#region Messages
/// <summary>
/// The debugger shows each instance as the unquoted JSON text from ToString. IBufferMessage
/// supplies InternalWriteTo and InternalMergeFrom, which WriteTo and MergeFrom(CodedInputStream)
/// reach through the library's WriteRawMessage and ReadRawMessage. The class is sealed, so no
/// subclass can add fields that these walks would skip.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class DockTelemetryData : pb::IMessage<DockTelemetryData>
    , global::System.IEquatable<DockTelemetryData>
    , IDeepCloneable<DockTelemetryData>
    , pb::IBufferMessage
{
    /// <summary>
    /// One parser instance is shared by every caller. Its factory builds a fresh, empty
    /// DockTelemetryData for each parse, so a parsed message never starts with fields left over
    /// from an earlier parse and never shares sub-message objects with another parsed message.
    /// </summary>
    private static readonly pb::MessageParser<DockTelemetryData> _parser = new pb::MessageParser<DockTelemetryData>(() => new DockTelemetryData());
    /// <summary>
    /// Starts as null and stays null until one of three things happens: InternalMergeFrom meets a
    /// tag it has no branch for, MergeFrom brings unknown data over from another message, or the
    /// copy constructor clones it. Every method that walks the fields tests it for null separately,
    /// so an instance without unknown data costs nothing in size, hash or equality.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Exposes the shared parser. Parsing through it creates an empty instance and merges the input
    /// into it, so everything said below about InternalMergeFrom, including the zero rule for
    /// wrapper values and the handling of repeated tags, applies to parsed data.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DockTelemetryData> Parser { get { return _parser; } }
    /// <summary>
    /// Static, so callers can inspect the field layout without holding an instance. The explicit
    /// interface property below returns this same object.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
        // The lookup is positional: it takes entry 3, the fourth message type, from the descriptor
        // that DockInfoReflection exposes. It depends on that entry being this message, while the
        // field numbers and tags in this class are fixed constants that do not consult the
        // descriptor.
        get { return global::Torritix.TechHub.Datatypes.DockInfoReflection.Descriptor.MessageTypes[3]; }
    }

    /// <summary>
    /// Explicit implementation of IMessage.Descriptor. Code that holds the message only as an
    /// IMessage gets the same descriptor as the static property, including the JSON formatting
    /// behind ToString.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }
    /// <summary>
    /// Leaves every field null. On a new instance every getter therefore returns null rather than
    /// an empty sub-message, CalculateSize returns 0, and InternalWriteTo writes nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DockTelemetryData() {
    }

    /// <summary>
    /// Deep copy. Each present DockSession or DockCounterData is cloned, so changing a sub-message
    /// of the copy leaves the source untouched. Null fields stay null, so the copy has exactly the
    /// same set of present fields as the source, which matters because Equals and InternalWriteTo
    /// both depend on presence.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DockTelemetryData(DockTelemetryData other) : this() {
      // This pattern repeats for every sub-message field below: clone when present, keep null when
      // absent. For example, a source with only PowerOnTimeActive set yields a copy with its own
      // separate PowerOnTimeActive object and the other 44 fields null.
      powerOnTimeActive_ = other.powerOnTimeActive_ != null ? other.powerOnTimeActive_.Clone() : null;
      powerOnTimeTotal_ = other.powerOnTimeTotal_ != null ? other.powerOnTimeTotal_.Clone() : null;
      fanOnTimeAtThermalZone0Active_ = other.fanOnTimeAtThermalZone0Active_ != null ? other.fanOnTimeAtThermalZone0Active_.Clone() : null;
      fanOnTimeAtThermalZone1Active_ = other.fanOnTimeAtThermalZone1Active_ != null ? other.fanOnTimeAtThermalZone1Active_.Clone() : null;
      fanOnTimeAtThermalZone2Active_ = other.fanOnTimeAtThermalZone2Active_ != null ? other.fanOnTimeAtThermalZone2Active_.Clone() : null;
      fanOnTimeAtThermalZone3Active_ = other.fanOnTimeAtThermalZone3Active_ != null ? other.fanOnTimeAtThermalZone3Active_.Clone() : null;
      fanOnTimeAtThermalZone4Active_ = other.fanOnTimeAtThermalZone4Active_ != null ? other.fanOnTimeAtThermalZone4Active_.Clone() : null;
      fanOnTimeAtThermalZone0Total_ = other.fanOnTimeAtThermalZone0Total_ != null ? other.fanOnTimeAtThermalZone0Total_.Clone() : null;
      fanOnTimeAtThermalZone1Total_ = other.fanOnTimeAtThermalZone1Total_ != null ? other.fanOnTimeAtThermalZone1Total_.Clone() : null;
      fanOnTimeAtThermalZone2Total_ = other.fanOnTimeAtThermalZone2Total_ != null ? other.fanOnTimeAtThermalZone2Total_.Clone() : null;
      fanOnTimeAtThermalZone3Total_ = other.fanOnTimeAtThermalZone3Total_ != null ? other.fanOnTimeAtThermalZone3Total_.Clone() : null;
      fanOnTimeAtThermalZone4Total_ = other.fanOnTimeAtThermalZone4Total_ != null ? other.fanOnTimeAtThermalZone4Total_.Clone() : null;
      powerOnTimeAtThermalZone0Active_ = other.powerOnTimeAtThermalZone0Active_ != null ? other.powerOnTimeAtThermalZone0Active_.Clone() : null;
      powerOnTimeAtThermalZone1Active_ = other.powerOnTimeAtThermalZone1Active_ != null ? other.powerOnTimeAtThermalZone1Active_.Clone() : null;
      powerOnTimeAtThermalZone2Active_ = other.powerOnTimeAtThermalZone2Active_ != null ? other.powerOnTimeAtThermalZone2Active_.Clone() : null;
      powerOnTimeAtThermalZone3Active_ = other.powerOnTimeAtThermalZone3Active_ != null ? other.powerOnTimeAtThermalZone3Active_.Clone() : null;
      powerOnTimeAtThermalZone4Active_ = other.powerOnTimeAtThermalZone4Active_ != null ? other.powerOnTimeAtThermalZone4Active_.Clone() : null;
      powerOnTimeAtThermalZone0Total_ = other.powerOnTimeAtThermalZone0Total_ != null ? other.powerOnTimeAtThermalZone0Total_.Clone() : null;
      powerOnTimeAtThermalZone1Total_ = other.powerOnTimeAtThermalZone1Total_ != null ? other.powerOnTimeAtThermalZone1Total_.Clone() : null;
      powerOnTimeAtThermalZone2Total_ = other.powerOnTimeAtThermalZone2Total_ != null ? other.powerOnTimeAtThermalZone2Total_.Clone() : null;
      powerOnTimeAtThermalZone3Total_ = other.powerOnTimeAtThermalZone3Total_ != null ? other.powerOnTimeAtThermalZone3Total_.Clone() : null;
      powerOnTimeAtThermalZone4Total_ = other.powerOnTimeAtThermalZone4Total_ != null ? other.powerOnTimeAtThermalZone4Total_.Clone() : null;
      // A nullable ulong is a value type, so plain assignment copies it and nothing is shared.
      // Going through the property rather than the backing field makes no difference, because the
      // setter only stores the value.
      UFPPortStatus = other.UFPPortStatus;
      highestFanSpeedRPMForOldestConnection_ = other.highestFanSpeedRPMForOldestConnection_ != null ? other.highestFanSpeedRPMForOldestConnection_.Clone() : null;
      highestFanSpeedRPMForHistoryConnection1_ = other.highestFanSpeedRPMForHistoryConnection1_ != null ? other.highestFanSpeedRPMForHistoryConnection1_.Clone() : null;
      highestFanSpeedRPMForHistoryConnection2_ = other.highestFanSpeedRPMForHistoryConnection2_ != null ? other.highestFanSpeedRPMForHistoryConnection2_.Clone() : null;
      highestFanSpeedRPMForHistoryConnection3_ = other.highestFanSpeedRPMForHistoryConnection3_ != null ? other.highestFanSpeedRPMForHistoryConnection3_.Clone() : null;
      highestFanSpeedRPMForNewestConnection_ = other.highestFanSpeedRPMForNewestConnection_ != null ? other.highestFanSpeedRPMForNewestConnection_.Clone() : null;
      highestTemperatureCelsiusForOldestConnection_ = other.highestTemperatureCelsiusForOldestConnection_ != null ? other.highestTemperatureCelsiusForOldestConnection_.Clone() : null;
      highestTemperatureCelsiusForHistoryConnection1_ = other.highestTemperatureCelsiusForHistoryConnection1_ != null ? other.highestTemperatureCelsiusForHistoryConnection1_.Clone() : null;
      highestTemperatureCelsiusForHistoryConnection2_ = other.highestTemperatureCelsiusForHistoryConnection2_ != null ? other.highestTemperatureCelsiusForHistoryConnection2_.Clone() : null;
      highestTemperatureCelsiusForHistoryConnection3_ = other.highestTemperatureCelsiusForHistoryConnection3_ != null ? other.highestTemperatureCelsiusForHistoryConnection3_.Clone() : null;
      highestTemperatureCelsiusForNewestConnection_ = other.highestTemperatureCelsiusForNewestConnection_ != null ? other.highestTemperatureCelsiusForNewestConnection_.Clone() : null;
      // The five wattage values are copied the same way. A null in the source stays null, and a
      // present 0 stays a present 0, so presence is kept exactly.
      HighestPowerWattage1 = other.HighestPowerWattage1;
      HighestPowerWattage2 = other.HighestPowerWattage2;
      HighestPowerWattage3 = other.HighestPowerWattage3;
      HighestPowerWattage4 = other.HighestPowerWattage4;
      HighestPowerWattage5 = other.HighestPowerWattage5;
      // The fields from here through DockDataWipeEvent are DockCounterData, like fields 24 to 33,
      // and are cloned in the same way.
      pDPortCriticalErrorForOldestEvent_ = other.pDPortCriticalErrorForOldestEvent_ != null ? other.pDPortCriticalErrorForOldestEvent_.Clone() : null;
      pDPortCriticalErrorForHistoryEvent1_ = other.pDPortCriticalErrorForHistoryEvent1_ != null ? other.pDPortCriticalErrorForHistoryEvent1_.Clone() : null;
      pDPortCriticalErrorForHistoryEvent2_ = other.pDPortCriticalErrorForHistoryEvent2_ != null ? other.pDPortCriticalErrorForHistoryEvent2_.Clone() : null;
      pDPortCriticalErrorForHistoryEvent3_ = other.pDPortCriticalErrorForHistoryEvent3_ != null ? other.pDPortCriticalErrorForHistoryEvent3_.Clone() : null;
      pDPortCriticalErrorForNewestEvent_ = other.pDPortCriticalErrorForNewestEvent_ != null ? other.pDPortCriticalErrorForNewestEvent_.Clone() : null;
      firmwareUpdateStatus_ = other.firmwareUpdateStatus_ != null ? other.firmwareUpdateStatus_.Clone() : null;
      dockDataWipeEvent_ = other.dockDataWipeEvent_ != null ? other.dockDataWipeEvent_.Clone() : null;
      // Unknown data is copied last through the library's static Clone. Data this class could not
      // interpret when it was read is therefore carried into the copy and written out again by it.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Satisfies IDeepCloneable by running the copy constructor. Sub-messages are cloned rather
    /// than shared, so the result can be changed without touching this instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DockTelemetryData Clone() {
      return new DockTelemetryData(this);
    }

    /// <summary>Field number for the "power_on_time_active" field.</summary>
    public const int PowerOnTimeActiveFieldNumber = 1;
    /// <summary>
    /// Field 1, a DockSession. Null means absent. On the wire it uses tag 10, which is the field
    /// number shifted left three bits plus wire type 2 for a length-delimited message: 1*8+2 = 10.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeActive_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeActive {
      // Returns null when the field was never set, read or merged. Callers must check for null
      // before reading into the DockSession.
      get { return powerOnTimeActive_; }
      // Stores the reference as given, with no null check and no copy. Assigning null removes the
      // field from output, size, hash and equality. A stored instance stays shared with any other
      // holder, so later changes to that object show up in this message.
      set {
        powerOnTimeActive_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_total" field.</summary>
    public const int PowerOnTimeTotalFieldNumber = 2;
    /// <summary>
    /// Field 2, a DockSession, tag 2*8+2 = 18. It still needs only a single tag byte.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeTotal_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeTotal {
      // Like every sub-message getter here, this does not create an empty value on demand. Only
      // MergeFrom and InternalMergeFrom create instances, and only when they have data to put in
      // them.
      get { return powerOnTimeTotal_; }
      set {
        powerOnTimeTotal_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_0_active" field.</summary>
    public const int FanOnTimeAtThermalZone0ActiveFieldNumber = 3;
    /// <summary>
    /// Field 3, tag 26. The fan fields in two groups, 3 to 7 for active and 8 to 12 for total, hold
    /// DockSession values like the power-on fields. They differ only in field number and tag.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone0Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone0Active {
      get { return fanOnTimeAtThermalZone0Active_; }
      set {
        fanOnTimeAtThermalZone0Active_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_1_active" field.</summary>
    public const int FanOnTimeAtThermalZone1ActiveFieldNumber = 4;
    /// <summary>
    /// Field 4, tag 34. Like every DockSession field, InternalMergeFrom creates it the first time
    /// its tag appears and merges any later occurrence of that tag into the same instance.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone1Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone1Active {
      get { return fanOnTimeAtThermalZone1Active_; }
      set {
        fanOnTimeAtThermalZone1Active_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_2_active" field.</summary>
    public const int FanOnTimeAtThermalZone2ActiveFieldNumber = 5;
    /// <summary>
    /// Field 5, tag 5*8+2 = 42.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone2Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone2Active {
      get { return fanOnTimeAtThermalZone2Active_; }
      set {
        fanOnTimeAtThermalZone2Active_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_3_active" field.</summary>
    public const int FanOnTimeAtThermalZone3ActiveFieldNumber = 6;
    /// <summary>
    /// Field 6, tag 50.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone3Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone3Active {
      get { return fanOnTimeAtThermalZone3Active_; }
      set {
        fanOnTimeAtThermalZone3Active_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_4_active" field.</summary>
    public const int FanOnTimeAtThermalZone4ActiveFieldNumber = 7;
    /// <summary>
    /// Field 7, tag 58. It is the last of the active fan group, which runs through zones 0 to 4.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone4Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone4Active {
      get { return fanOnTimeAtThermalZone4Active_; }
      set {
        fanOnTimeAtThermalZone4Active_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_0_total" field.</summary>
    public const int FanOnTimeAtThermalZone0TotalFieldNumber = 8;
    /// <summary>
    /// Field 8, tag 66. It is the first of the total fan group, numbered 8 to 12 in the same zone
    /// order, 0 to 4.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone0Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone0Total {
      get { return fanOnTimeAtThermalZone0Total_; }
      set {
        fanOnTimeAtThermalZone0Total_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_1_total" field.</summary>
    public const int FanOnTimeAtThermalZone1TotalFieldNumber = 9;
    /// <summary>
    /// Field 9, tag 74.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone1Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone1Total {
      get { return fanOnTimeAtThermalZone1Total_; }
      set {
        fanOnTimeAtThermalZone1Total_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_2_total" field.</summary>
    public const int FanOnTimeAtThermalZone2TotalFieldNumber = 10;
    /// <summary>
    /// Field 10, tag 82.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone2Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone2Total {
      get { return fanOnTimeAtThermalZone2Total_; }
      set {
        fanOnTimeAtThermalZone2Total_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_3_total" field.</summary>
    public const int FanOnTimeAtThermalZone3TotalFieldNumber = 11;
    /// <summary>
    /// Field 11, tag 90.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone3Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone3Total {
      get { return fanOnTimeAtThermalZone3Total_; }
      set {
        fanOnTimeAtThermalZone3Total_ = value;
      }
    }

    /// <summary>Field number for the "fan_on_time_at_thermal_zone_4_total" field.</summary>
    public const int FanOnTimeAtThermalZone4TotalFieldNumber = 12;
    /// <summary>
    /// Field 12, tag 98.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession fanOnTimeAtThermalZone4Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession FanOnTimeAtThermalZone4Total {
      get { return fanOnTimeAtThermalZone4Total_; }
      set {
        fanOnTimeAtThermalZone4Total_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_0_active" field.</summary>
    public const int PowerOnTimeAtThermalZone0ActiveFieldNumber = 13;
    /// <summary>
    /// Field 13, tag 106. The power-on zone fields run 13 to 17 for active and 18 to 22 for total,
    /// again in zone order 0 to 4.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone0Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone0Active {
      get { return powerOnTimeAtThermalZone0Active_; }
      set {
        powerOnTimeAtThermalZone0Active_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_1_active" field.</summary>
    public const int PowerOnTimeAtThermalZone1ActiveFieldNumber = 14;
    /// <summary>
    /// Field 14, tag 114.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone1Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone1Active {
      get { return powerOnTimeAtThermalZone1Active_; }
      set {
        powerOnTimeAtThermalZone1Active_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_2_active" field.</summary>
    public const int PowerOnTimeAtThermalZone2ActiveFieldNumber = 15;
    /// <summary>
    /// Field 15, tag 122. This is the last field whose tag fits in one byte. That is why
    /// CalculateSize adds 1 for tag bytes up to here and 2 from field 16 on.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone2Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone2Active {
      get { return powerOnTimeAtThermalZone2Active_; }
      set {
        powerOnTimeAtThermalZone2Active_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_3_active" field.</summary>
    public const int PowerOnTimeAtThermalZone3ActiveFieldNumber = 16;
    /// <summary>
    /// Field 16, tag 16*8+2 = 130. A tag of 128 or more needs a second varint byte, so
    /// InternalWriteTo writes it as the byte pair 130, 1.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone3Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone3Active {
      get { return powerOnTimeAtThermalZone3Active_; }
      set {
        powerOnTimeAtThermalZone3Active_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_4_active" field.</summary>
    public const int PowerOnTimeAtThermalZone4ActiveFieldNumber = 17;
    /// <summary>
    /// Field 17, tag 138, written as the bytes 138, 1.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone4Active_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone4Active {
      get { return powerOnTimeAtThermalZone4Active_; }
      set {
        powerOnTimeAtThermalZone4Active_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_0_total" field.</summary>
    public const int PowerOnTimeAtThermalZone0TotalFieldNumber = 18;
    /// <summary>
    /// Field 18, tag 146, written as 146, 1.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone0Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone0Total {
      get { return powerOnTimeAtThermalZone0Total_; }
      set {
        powerOnTimeAtThermalZone0Total_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_1_total" field.</summary>
    public const int PowerOnTimeAtThermalZone1TotalFieldNumber = 19;
    /// <summary>
    /// Field 19, tag 154.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone1Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone1Total {
      get { return powerOnTimeAtThermalZone1Total_; }
      set {
        powerOnTimeAtThermalZone1Total_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_2_total" field.</summary>
    public const int PowerOnTimeAtThermalZone2TotalFieldNumber = 20;
    /// <summary>
    /// Field 20, tag 162.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone2Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone2Total {
      get { return powerOnTimeAtThermalZone2Total_; }
      set {
        powerOnTimeAtThermalZone2Total_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_3_total" field.</summary>
    public const int PowerOnTimeAtThermalZone3TotalFieldNumber = 21;
    /// <summary>
    /// Field 21, tag 170.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone3Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone3Total {
      get { return powerOnTimeAtThermalZone3Total_; }
      set {
        powerOnTimeAtThermalZone3Total_ = value;
      }
    }

    /// <summary>Field number for the "power_on_time_at_thermal_zone_4_total" field.</summary>
    public const int PowerOnTimeAtThermalZone4TotalFieldNumber = 22;
    /// <summary>
    /// Field 22, tag 178. This is the highest tag handled in the first range branch of
    /// InternalMergeFrom.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockSession powerOnTimeAtThermalZone4Total_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockSession PowerOnTimeAtThermalZone4Total {
      get { return powerOnTimeAtThermalZone4Total_; }
      set {
        powerOnTimeAtThermalZone4Total_ = value;
      }
    }

    /// <summary>Field number for the "UFP_port_status" field.</summary>
    public const int UFPPortStatusFieldNumber = 23;
    /// <summary>
    /// Codec for field 23, which carries a ulong inside a wrapper message. 186 = 23*8+2, with wire
    /// type 2 because the value travels as a length-delimited wrapper rather than a bare varint.
    /// The same codec writes tag, length and wrapper in one call, computes their size, and when
    /// reading returns the unwrapped ulong.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_uFPPortStatus_codec = pb::FieldCodec.ForStructWrapper<ulong>(186);
    /// <summary>
    /// Null means absent. A present 0 is kept apart from null: it is written, sized, and compared
    /// as a value of its own.
    /// </summary>
    private ulong? uFPPortStatus_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? UFPPortStatus {
      get { return uFPPortStatus_; }
      set {
        // Accepts null to clear the field. Any ulong, including 0, marks it present and makes
        // InternalWriteTo emit it.
        uFPPortStatus_ = value;
      }
    }

    /// <summary>Field number for the "highest_fan_speed_RPM_for_oldest_connection" field.</summary>
    public const int HighestFanSpeedRPMForOldestConnectionFieldNumber = 24;
    /// <summary>
    /// Field 24, a DockCounterData, tag 194, written as 194, 1. Fields 24 to 28 and 29 to 33 each
    /// run through slots named oldest, history 1 to 3, and newest.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestFanSpeedRPMForOldestConnection_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestFanSpeedRPMForOldestConnection {
      // Null until set, read or merged. This getter never creates an empty DockCounterData on
      // demand.
      get { return highestFanSpeedRPMForOldestConnection_; }
      set {
        // Stores the reference without copying, like the DockSession setters. Null clears the
        // field.
        highestFanSpeedRPMForOldestConnection_ = value;
      }
    }

    /// <summary>Field number for the "highest_fan_speed_RPM_for_history_connection_1" field.</summary>
    public const int HighestFanSpeedRPMForHistoryConnection1FieldNumber = 25;
    /// <summary>
    /// Field 25, tag 202.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestFanSpeedRPMForHistoryConnection1_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestFanSpeedRPMForHistoryConnection1 {
      get { return highestFanSpeedRPMForHistoryConnection1_; }
      set {
        highestFanSpeedRPMForHistoryConnection1_ = value;
      }
    }

    /// <summary>Field number for the "highest_fan_speed_RPM_for_history_connection_2" field.</summary>
    public const int HighestFanSpeedRPMForHistoryConnection2FieldNumber = 26;
    /// <summary>
    /// Field 26, tag 210.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestFanSpeedRPMForHistoryConnection2_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestFanSpeedRPMForHistoryConnection2 {
      get { return highestFanSpeedRPMForHistoryConnection2_; }
      set {
        highestFanSpeedRPMForHistoryConnection2_ = value;
      }
    }

    /// <summary>Field number for the "highest_fan_speed_RPM_for_history_connection_3" field.</summary>
    public const int HighestFanSpeedRPMForHistoryConnection3FieldNumber = 27;
    /// <summary>
    /// Field 27, tag 218.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestFanSpeedRPMForHistoryConnection3_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestFanSpeedRPMForHistoryConnection3 {
      get { return highestFanSpeedRPMForHistoryConnection3_; }
      set {
        highestFanSpeedRPMForHistoryConnection3_ = value;
      }
    }

    /// <summary>Field number for the "highest_fan_speed_RPM_for_newest_connection" field.</summary>
    public const int HighestFanSpeedRPMForNewestConnectionFieldNumber = 28;
    /// <summary>
    /// Field 28, tag 226. It closes the fan-speed slots.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestFanSpeedRPMForNewestConnection_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestFanSpeedRPMForNewestConnection {
      get { return highestFanSpeedRPMForNewestConnection_; }
      set {
        highestFanSpeedRPMForNewestConnection_ = value;
      }
    }

    /// <summary>Field number for the "highest_temperature_celsius_for_oldest_connection" field.</summary>
    public const int HighestTemperatureCelsiusForOldestConnectionFieldNumber = 29;
    /// <summary>
    /// Field 29, tag 234. It is the first of the temperature slots.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestTemperatureCelsiusForOldestConnection_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestTemperatureCelsiusForOldestConnection {
      get { return highestTemperatureCelsiusForOldestConnection_; }
      set {
        highestTemperatureCelsiusForOldestConnection_ = value;
      }
    }

    /// <summary>Field number for the "highest_temperature_celsius_for_history_connection_1" field.</summary>
    public const int HighestTemperatureCelsiusForHistoryConnection1FieldNumber = 30;
    /// <summary>
    /// Field 30, tag 242.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestTemperatureCelsiusForHistoryConnection1_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestTemperatureCelsiusForHistoryConnection1 {
      get { return highestTemperatureCelsiusForHistoryConnection1_; }
      set {
        highestTemperatureCelsiusForHistoryConnection1_ = value;
      }
    }

    /// <summary>Field number for the "highest_temperature_celsius_for_history_connection_2" field.</summary>
    public const int HighestTemperatureCelsiusForHistoryConnection2FieldNumber = 31;
    /// <summary>
    /// Field 31, tag 250. This is the last tag whose second wire byte is 1.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestTemperatureCelsiusForHistoryConnection2_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestTemperatureCelsiusForHistoryConnection2 {
      get { return highestTemperatureCelsiusForHistoryConnection2_; }
      set {
        highestTemperatureCelsiusForHistoryConnection2_ = value;
      }
    }

    /// <summary>Field number for the "highest_temperature_celsius_for_history_connection_3" field.</summary>
    public const int HighestTemperatureCelsiusForHistoryConnection3FieldNumber = 32;
    /// <summary>
    /// Field 32, tag 258 = 32*8+2. The low seven bits are 2, which with the continuation bit
    /// becomes 130, and 258 &gt;&gt; 7 = 2, so it is written as 130, 2.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestTemperatureCelsiusForHistoryConnection3_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestTemperatureCelsiusForHistoryConnection3 {
      get { return highestTemperatureCelsiusForHistoryConnection3_; }
      set {
        highestTemperatureCelsiusForHistoryConnection3_ = value;
      }
    }

    /// <summary>Field number for the "highest_temperature_celsius_for_newest_connection" field.</summary>
    public const int HighestTemperatureCelsiusForNewestConnectionFieldNumber = 33;
    /// <summary>
    /// Field 33, tag 266, written as 138, 2. It closes the second range branch of
    /// InternalMergeFrom.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData highestTemperatureCelsiusForNewestConnection_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData HighestTemperatureCelsiusForNewestConnection {
      get { return highestTemperatureCelsiusForNewestConnection_; }
      set {
        highestTemperatureCelsiusForNewestConnection_ = value;
      }
    }

    /// <summary>Field number for the "highest_power_wattage_1" field.</summary>
    public const int HighestPowerWattage1FieldNumber = 34;
    /// <summary>
    /// Codec for field 34, the first wattage value, tag 274 = 34*8+2. Like field 23, the ulong
    /// travels inside a length-delimited wrapper.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_highestPowerWattage1_codec = pb::FieldCodec.ForStructWrapper<ulong>(274);
    /// <summary>
    /// Null means no value. MergeFrom and InternalMergeFrom let an incoming 0 through only while
    /// this is still null.
    /// </summary>
    private ulong? highestPowerWattage1_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? HighestPowerWattage1 {
      get { return highestPowerWattage1_; }
      set {
        highestPowerWattage1_ = value;
      }
    }

    /// <summary>Field number for the "highest_power_wattage_2" field.</summary>
    public const int HighestPowerWattage2FieldNumber = 35;
    /// <summary>
    /// Field 35, tag 282.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_highestPowerWattage2_codec = pb::FieldCodec.ForStructWrapper<ulong>(282);
    private ulong? highestPowerWattage2_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? HighestPowerWattage2 {
      get { return highestPowerWattage2_; }
      set {
        highestPowerWattage2_ = value;
      }
    }

    /// <summary>Field number for the "highest_power_wattage_3" field.</summary>
    public const int HighestPowerWattage3FieldNumber = 36;
    /// <summary>
    /// Field 36, tag 290.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_highestPowerWattage3_codec = pb::FieldCodec.ForStructWrapper<ulong>(290);
    private ulong? highestPowerWattage3_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? HighestPowerWattage3 {
      get { return highestPowerWattage3_; }
      set {
        highestPowerWattage3_ = value;
      }
    }

    /// <summary>Field number for the "highest_power_wattage_4" field.</summary>
    public const int HighestPowerWattage4FieldNumber = 37;
    /// <summary>
    /// Field 37, tag 298.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_highestPowerWattage4_codec = pb::FieldCodec.ForStructWrapper<ulong>(298);
    private ulong? highestPowerWattage4_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? HighestPowerWattage4 {
      get { return highestPowerWattage4_; }
      set {
        highestPowerWattage4_ = value;
      }
    }

    /// <summary>Field number for the "highest_power_wattage_5" field.</summary>
    public const int HighestPowerWattage5FieldNumber = 38;
    /// <summary>
    /// Field 38, tag 306. This is the last of the six wrapper fields.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_highestPowerWattage5_codec = pb::FieldCodec.ForStructWrapper<ulong>(306);
    private ulong? highestPowerWattage5_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? HighestPowerWattage5 {
      get { return highestPowerWattage5_; }
      set {
        highestPowerWattage5_ = value;
      }
    }

    /// <summary>Field number for the "PD_port_critical_error_for_oldest_event" field.</summary>
    public const int PDPortCriticalErrorForOldestEventFieldNumber = 39;
    /// <summary>
    /// Field 39, a DockCounterData, tag 314. 314 - 256 = 58, and adding the continuation bit 128
    /// gives 186; then 314 &gt;&gt; 7 = 2. So it is written as 186, 2.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData pDPortCriticalErrorForOldestEvent_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData PDPortCriticalErrorForOldestEvent {
      get { return pDPortCriticalErrorForOldestEvent_; }
      set {
        pDPortCriticalErrorForOldestEvent_ = value;
      }
    }

    /// <summary>Field number for the "PD_port_critical_error_for_history_event_1" field.</summary>
    public const int PDPortCriticalErrorForHistoryEvent1FieldNumber = 40;
    /// <summary>
    /// Field 40, tag 322. It is the first tag of the fourth range branch in InternalMergeFrom.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData pDPortCriticalErrorForHistoryEvent1_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData PDPortCriticalErrorForHistoryEvent1 {
      get { return pDPortCriticalErrorForHistoryEvent1_; }
      set {
        pDPortCriticalErrorForHistoryEvent1_ = value;
      }
    }

    /// <summary>Field number for the "PD_port_critical_error_for_history_event_2" field.</summary>
    public const int PDPortCriticalErrorForHistoryEvent2FieldNumber = 41;
    /// <summary>
    /// Field 41, tag 330.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData pDPortCriticalErrorForHistoryEvent2_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData PDPortCriticalErrorForHistoryEvent2 {
      get { return pDPortCriticalErrorForHistoryEvent2_; }
      set {
        pDPortCriticalErrorForHistoryEvent2_ = value;
      }
    }

    /// <summary>Field number for the "PD_port_critical_error_for_history_event_3" field.</summary>
    public const int PDPortCriticalErrorForHistoryEvent3FieldNumber = 42;
    /// <summary>
    /// Field 42, tag 338. This is the upper bound of that fourth branch.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData pDPortCriticalErrorForHistoryEvent3_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData PDPortCriticalErrorForHistoryEvent3 {
      get { return pDPortCriticalErrorForHistoryEvent3_; }
      set {
        pDPortCriticalErrorForHistoryEvent3_ = value;
      }
    }

    /// <summary>Field number for the "PD_port_critical_error_for_newest_event" field.</summary>
    public const int PDPortCriticalErrorForNewestEventFieldNumber = 43;
    /// <summary>
    /// Field 43, tag 346. From here the final else branch of InternalMergeFrom handles the tags.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData pDPortCriticalErrorForNewestEvent_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData PDPortCriticalErrorForNewestEvent {
      get { return pDPortCriticalErrorForNewestEvent_; }
      set {
        pDPortCriticalErrorForNewestEvent_ = value;
      }
    }

    /// <summary>Field number for the "firmware_update_status" field.</summary>
    public const int FirmwareUpdateStatusFieldNumber = 44;
    /// <summary>
    /// Field 44, tag 354, typed DockCounterData like the error slots before it.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData firmwareUpdateStatus_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData FirmwareUpdateStatus {
      get { return firmwareUpdateStatus_; }
      set {
        firmwareUpdateStatus_ = value;
      }
    }

    /// <summary>Field number for the "dock_data_wipe_event" field.</summary>
    public const int DockDataWipeEventFieldNumber = 45;
    /// <summary>
    /// Field 45, the highest field number. Its tag, 362, stays below 16384, so two tag bytes
    /// suffice for every field of this message.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.DockCounterData dockDataWipeEvent_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.DockCounterData DockDataWipeEvent {
      get { return dockDataWipeEvent_; }
      set {
        dockDataWipeEvent_ = value;
      }
    }

    /// <summary>
    /// An object that is not a DockTelemetryData, including null, becomes null through the as cast
    /// and so compares unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DockTelemetryData);
    }

    /// <summary>
    /// Compares the fields in field-number order and returns false at the first difference, then
    /// compares unknown data. Two messages are equal only if they agree on which fields are present
    /// as well as on their values.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DockTelemetryData other) {
      // A null argument is never equal, even though two null references would be equal under
      // object.Equals.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same reference is equal at once, without walking the 45 fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and one null as unequal before calling the
      // sub-message's own Equals. So an absent field and a present but empty DockSession count as
      // different.
      if (!object.Equals(PowerOnTimeActive, other.PowerOnTimeActive)) return false;
      if (!object.Equals(PowerOnTimeTotal, other.PowerOnTimeTotal)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone0Active, other.FanOnTimeAtThermalZone0Active)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone1Active, other.FanOnTimeAtThermalZone1Active)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone2Active, other.FanOnTimeAtThermalZone2Active)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone3Active, other.FanOnTimeAtThermalZone3Active)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone4Active, other.FanOnTimeAtThermalZone4Active)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone0Total, other.FanOnTimeAtThermalZone0Total)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone1Total, other.FanOnTimeAtThermalZone1Total)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone2Total, other.FanOnTimeAtThermalZone2Total)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone3Total, other.FanOnTimeAtThermalZone3Total)) return false;
      if (!object.Equals(FanOnTimeAtThermalZone4Total, other.FanOnTimeAtThermalZone4Total)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone0Active, other.PowerOnTimeAtThermalZone0Active)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone1Active, other.PowerOnTimeAtThermalZone1Active)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone2Active, other.PowerOnTimeAtThermalZone2Active)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone3Active, other.PowerOnTimeAtThermalZone3Active)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone4Active, other.PowerOnTimeAtThermalZone4Active)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone0Total, other.PowerOnTimeAtThermalZone0Total)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone1Total, other.PowerOnTimeAtThermalZone1Total)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone2Total, other.PowerOnTimeAtThermalZone2Total)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone3Total, other.PowerOnTimeAtThermalZone3Total)) return false;
      if (!object.Equals(PowerOnTimeAtThermalZone4Total, other.PowerOnTimeAtThermalZone4Total)) return false;
      // Lifted != on ulong?: null equals null, null differs from 0, and two values compare
      // numerically. For example, an unset UFPPortStatus and one set to 0 make the messages
      // unequal.
      if (UFPPortStatus != other.UFPPortStatus) return false;
      if (!object.Equals(HighestFanSpeedRPMForOldestConnection, other.HighestFanSpeedRPMForOldestConnection)) return false;
      if (!object.Equals(HighestFanSpeedRPMForHistoryConnection1, other.HighestFanSpeedRPMForHistoryConnection1)) return false;
      if (!object.Equals(HighestFanSpeedRPMForHistoryConnection2, other.HighestFanSpeedRPMForHistoryConnection2)) return false;
      if (!object.Equals(HighestFanSpeedRPMForHistoryConnection3, other.HighestFanSpeedRPMForHistoryConnection3)) return false;
      if (!object.Equals(HighestFanSpeedRPMForNewestConnection, other.HighestFanSpeedRPMForNewestConnection)) return false;
      if (!object.Equals(HighestTemperatureCelsiusForOldestConnection, other.HighestTemperatureCelsiusForOldestConnection)) return false;
      if (!object.Equals(HighestTemperatureCelsiusForHistoryConnection1, other.HighestTemperatureCelsiusForHistoryConnection1)) return false;
      if (!object.Equals(HighestTemperatureCelsiusForHistoryConnection2, other.HighestTemperatureCelsiusForHistoryConnection2)) return false;
      if (!object.Equals(HighestTemperatureCelsiusForHistoryConnection3, other.HighestTemperatureCelsiusForHistoryConnection3)) return false;
      if (!object.Equals(HighestTemperatureCelsiusForNewestConnection, other.HighestTemperatureCelsiusForNewestConnection)) return false;
      // The wattages use the same presence-aware comparison, so 0 and null differ here too.
      if (HighestPowerWattage1 != other.HighestPowerWattage1) return false;
      if (HighestPowerWattage2 != other.HighestPowerWattage2) return false;
      if (HighestPowerWattage3 != other.HighestPowerWattage3) return false;
      if (HighestPowerWattage4 != other.HighestPowerWattage4) return false;
      if (HighestPowerWattage5 != other.HighestPowerWattage5) return false;
      if (!object.Equals(PDPortCriticalErrorForOldestEvent, other.PDPortCriticalErrorForOldestEvent)) return false;
      if (!object.Equals(PDPortCriticalErrorForHistoryEvent1, other.PDPortCriticalErrorForHistoryEvent1)) return false;
      if (!object.Equals(PDPortCriticalErrorForHistoryEvent2, other.PDPortCriticalErrorForHistoryEvent2)) return false;
      if (!object.Equals(PDPortCriticalErrorForHistoryEvent3, other.PDPortCriticalErrorForHistoryEvent3)) return false;
      if (!object.Equals(PDPortCriticalErrorForNewestEvent, other.PDPortCriticalErrorForNewestEvent)) return false;
      if (!object.Equals(FirmwareUpdateStatus, other.FirmwareUpdateStatus)) return false;
      if (!object.Equals(DockDataWipeEvent, other.DockDataWipeEvent)) return false;
      // With two arguments this resolves to the static object.Equals, so both null counts as equal
      // and only one null as unequal. A message holding unknown data therefore never equals one
      // without it, even if all known fields match.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts from a seed and XORs in the hash of each present field, skipping absent ones, so
    /// messages that Equals calls equal produce the same hash. The hash follows the current
    /// contents, so changing a message after adding it to a hash-based collection may leave it
    /// unfindable there.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Seed 1: a message with no fields and no unknown data hashes to 1.
      int hash = 1;
      // Tests the backing field, then hashes through the property, which returns that same object.
      if (powerOnTimeActive_ != null) hash ^= PowerOnTimeActive.GetHashCode();
      if (powerOnTimeTotal_ != null) hash ^= PowerOnTimeTotal.GetHashCode();
      if (fanOnTimeAtThermalZone0Active_ != null) hash ^= FanOnTimeAtThermalZone0Active.GetHashCode();
      if (fanOnTimeAtThermalZone1Active_ != null) hash ^= FanOnTimeAtThermalZone1Active.GetHashCode();
      if (fanOnTimeAtThermalZone2Active_ != null) hash ^= FanOnTimeAtThermalZone2Active.GetHashCode();
      if (fanOnTimeAtThermalZone3Active_ != null) hash ^= FanOnTimeAtThermalZone3Active.GetHashCode();
      if (fanOnTimeAtThermalZone4Active_ != null) hash ^= FanOnTimeAtThermalZone4Active.GetHashCode();
      if (fanOnTimeAtThermalZone0Total_ != null) hash ^= FanOnTimeAtThermalZone0Total.GetHashCode();
      if (fanOnTimeAtThermalZone1Total_ != null) hash ^= FanOnTimeAtThermalZone1Total.GetHashCode();
      if (fanOnTimeAtThermalZone2Total_ != null) hash ^= FanOnTimeAtThermalZone2Total.GetHashCode();
      if (fanOnTimeAtThermalZone3Total_ != null) hash ^= FanOnTimeAtThermalZone3Total.GetHashCode();
      if (fanOnTimeAtThermalZone4Total_ != null) hash ^= FanOnTimeAtThermalZone4Total.GetHashCode();
      if (powerOnTimeAtThermalZone0Active_ != null) hash ^= PowerOnTimeAtThermalZone0Active.GetHashCode();
      if (powerOnTimeAtThermalZone1Active_ != null) hash ^= PowerOnTimeAtThermalZone1Active.GetHashCode();
      if (powerOnTimeAtThermalZone2Active_ != null) hash ^= PowerOnTimeAtThermalZone2Active.GetHashCode();
      if (powerOnTimeAtThermalZone3Active_ != null) hash ^= PowerOnTimeAtThermalZone3Active.GetHashCode();
      if (powerOnTimeAtThermalZone4Active_ != null) hash ^= PowerOnTimeAtThermalZone4Active.GetHashCode();
      if (powerOnTimeAtThermalZone0Total_ != null) hash ^= PowerOnTimeAtThermalZone0Total.GetHashCode();
      if (powerOnTimeAtThermalZone1Total_ != null) hash ^= PowerOnTimeAtThermalZone1Total.GetHashCode();
      if (powerOnTimeAtThermalZone2Total_ != null) hash ^= PowerOnTimeAtThermalZone2Total.GetHashCode();
      if (powerOnTimeAtThermalZone3Total_ != null) hash ^= PowerOnTimeAtThermalZone3Total.GetHashCode();
      if (powerOnTimeAtThermalZone4Total_ != null) hash ^= PowerOnTimeAtThermalZone4Total.GetHashCode();
      // For a present value the nullable hash is the ulong's own hash, and for 0 that is 0. A
      // present 0 therefore leaves the hash where an absent field would, although Equals tells the
      // two apart; equal hashes do not have to mean equal messages.
      if (uFPPortStatus_ != null) hash ^= UFPPortStatus.GetHashCode();
      if (highestFanSpeedRPMForOldestConnection_ != null) hash ^= HighestFanSpeedRPMForOldestConnection.GetHashCode();
      if (highestFanSpeedRPMForHistoryConnection1_ != null) hash ^= HighestFanSpeedRPMForHistoryConnection1.GetHashCode();
      if (highestFanSpeedRPMForHistoryConnection2_ != null) hash ^= HighestFanSpeedRPMForHistoryConnection2.GetHashCode();
      if (highestFanSpeedRPMForHistoryConnection3_ != null) hash ^= HighestFanSpeedRPMForHistoryConnection3.GetHashCode();
      if (highestFanSpeedRPMForNewestConnection_ != null) hash ^= HighestFanSpeedRPMForNewestConnection.GetHashCode();
      if (highestTemperatureCelsiusForOldestConnection_ != null) hash ^= HighestTemperatureCelsiusForOldestConnection.GetHashCode();
      if (highestTemperatureCelsiusForHistoryConnection1_ != null) hash ^= HighestTemperatureCelsiusForHistoryConnection1.GetHashCode();
      if (highestTemperatureCelsiusForHistoryConnection2_ != null) hash ^= HighestTemperatureCelsiusForHistoryConnection2.GetHashCode();
      if (highestTemperatureCelsiusForHistoryConnection3_ != null) hash ^= HighestTemperatureCelsiusForHistoryConnection3.GetHashCode();
      if (highestTemperatureCelsiusForNewestConnection_ != null) hash ^= HighestTemperatureCelsiusForNewestConnection.GetHashCode();
      // The wattages feed the hash only when present, under the same rule.
      if (highestPowerWattage1_ != null) hash ^= HighestPowerWattage1.GetHashCode();
      if (highestPowerWattage2_ != null) hash ^= HighestPowerWattage2.GetHashCode();
      if (highestPowerWattage3_ != null) hash ^= HighestPowerWattage3.GetHashCode();
      if (highestPowerWattage4_ != null) hash ^= HighestPowerWattage4.GetHashCode();
      if (highestPowerWattage5_ != null) hash ^= HighestPowerWattage5.GetHashCode();
      if (pDPortCriticalErrorForOldestEvent_ != null) hash ^= PDPortCriticalErrorForOldestEvent.GetHashCode();
      if (pDPortCriticalErrorForHistoryEvent1_ != null) hash ^= PDPortCriticalErrorForHistoryEvent1.GetHashCode();
      if (pDPortCriticalErrorForHistoryEvent2_ != null) hash ^= PDPortCriticalErrorForHistoryEvent2.GetHashCode();
      if (pDPortCriticalErrorForHistoryEvent3_ != null) hash ^= PDPortCriticalErrorForHistoryEvent3.GetHashCode();
      if (pDPortCriticalErrorForNewestEvent_ != null) hash ^= PDPortCriticalErrorForNewestEvent.GetHashCode();
      if (firmwareUpdateStatus_ != null) hash ^= FirmwareUpdateStatus.GetHashCode();
      if (dockDataWipeEvent_ != null) hash ^= DockDataWipeEvent.GetHashCode();
      // Unknown data feeds the hash only when some was kept.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as JSON through JsonFormatter.ToDiagnosticString; the class's debugger
    /// display uses this same text. The result is a readable text form, not the binary form that
    /// WriteTo produces.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Hands this message to the stream's WriteRawMessage, which calls InternalWriteTo below. The
    /// bytes are written without an outer length prefix.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Writes the present fields in ascending field number, each as its tag followed by the value.
    /// Sub-messages go out length-prefixed through WriteMessage, wrapper values through their
    /// codecs, and kept unknown data comes last. Absent fields write nothing, so an empty message
    /// writes zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Presence test on the backing field. The same test gates the matching term in
      // CalculateSize, which keeps the two methods in step.
      if (powerOnTimeActive_ != null) {
        // Tag 10: field 1 with wire type 2, in a single varint byte.
        output.WriteRawTag(10);
        // WriteMessage puts the sub-message's length before its bytes, taking that length from the
        // sub-message's CalculateSize.
        output.WriteMessage(PowerOnTimeActive);
      }
      if (powerOnTimeTotal_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(PowerOnTimeTotal);
      }
      if (fanOnTimeAtThermalZone0Active_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(FanOnTimeAtThermalZone0Active);
      }
      if (fanOnTimeAtThermalZone1Active_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(FanOnTimeAtThermalZone1Active);
      }
      if (fanOnTimeAtThermalZone2Active_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(FanOnTimeAtThermalZone2Active);
      }
      if (fanOnTimeAtThermalZone3Active_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(FanOnTimeAtThermalZone3Active);
      }
      if (fanOnTimeAtThermalZone4Active_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(FanOnTimeAtThermalZone4Active);
      }
      if (fanOnTimeAtThermalZone0Total_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(FanOnTimeAtThermalZone0Total);
      }
      if (fanOnTimeAtThermalZone1Total_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(FanOnTimeAtThermalZone1Total);
      }
      if (fanOnTimeAtThermalZone2Total_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(FanOnTimeAtThermalZone2Total);
      }
      if (fanOnTimeAtThermalZone3Total_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(FanOnTimeAtThermalZone3Total);
      }
      if (fanOnTimeAtThermalZone4Total_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(FanOnTimeAtThermalZone4Total);
      }
      if (powerOnTimeAtThermalZone0Active_ != null) {
        output.WriteRawTag(106);
        output.WriteMessage(PowerOnTimeAtThermalZone0Active);
      }
      if (powerOnTimeAtThermalZone1Active_ != null) {
        output.WriteRawTag(114);
        output.WriteMessage(PowerOnTimeAtThermalZone1Active);
      }
      if (powerOnTimeAtThermalZone2Active_ != null) {
        output.WriteRawTag(122);
        output.WriteMessage(PowerOnTimeAtThermalZone2Active);
      }
      if (powerOnTimeAtThermalZone3Active_ != null) {
        // From field 16 the tag needs two bytes. 130 = 16*8+2 is at least 128, so the first byte
        // carries the low seven bits (2) with the continuation bit set, giving 2 + 128 = 130, and
        // the second byte carries 130 >> 7 = 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(PowerOnTimeAtThermalZone3Active);
      }
      if (powerOnTimeAtThermalZone4Active_ != null) {
        output.WriteRawTag(138, 1);
        output.WriteMessage(PowerOnTimeAtThermalZone4Active);
      }
      if (powerOnTimeAtThermalZone0Total_ != null) {
        output.WriteRawTag(146, 1);
        output.WriteMessage(PowerOnTimeAtThermalZone0Total);
      }
      if (powerOnTimeAtThermalZone1Total_ != null) {
        output.WriteRawTag(154, 1);
        output.WriteMessage(PowerOnTimeAtThermalZone1Total);
      }
      if (powerOnTimeAtThermalZone2Total_ != null) {
        output.WriteRawTag(162, 1);
        output.WriteMessage(PowerOnTimeAtThermalZone2Total);
      }
      if (powerOnTimeAtThermalZone3Total_ != null) {
        output.WriteRawTag(170, 1);
        output.WriteMessage(PowerOnTimeAtThermalZone3Total);
      }
      if (powerOnTimeAtThermalZone4Total_ != null) {
        output.WriteRawTag(178, 1);
        output.WriteMessage(PowerOnTimeAtThermalZone4Total);
      }
      // The wrapper field is written only when present, and a present 0 is still written.
      if (uFPPortStatus_ != null) {
        // The codec writes tag 186 and the ulong wrapped as a message, so no separate WriteRawTag
        // call is needed.
        _single_uFPPortStatus_codec.WriteTagAndValue(ref output, UFPPortStatus);
      }
      if (highestFanSpeedRPMForOldestConnection_ != null) {
        // Tag 194 = 24*8+2, written in two bytes, 194 and 1.
        output.WriteRawTag(194, 1);
        output.WriteMessage(HighestFanSpeedRPMForOldestConnection);
      }
      if (highestFanSpeedRPMForHistoryConnection1_ != null) {
        output.WriteRawTag(202, 1);
        output.WriteMessage(HighestFanSpeedRPMForHistoryConnection1);
      }
      if (highestFanSpeedRPMForHistoryConnection2_ != null) {
        output.WriteRawTag(210, 1);
        output.WriteMessage(HighestFanSpeedRPMForHistoryConnection2);
      }
      if (highestFanSpeedRPMForHistoryConnection3_ != null) {
        output.WriteRawTag(218, 1);
        output.WriteMessage(HighestFanSpeedRPMForHistoryConnection3);
      }
      if (highestFanSpeedRPMForNewestConnection_ != null) {
        output.WriteRawTag(226, 1);
        output.WriteMessage(HighestFanSpeedRPMForNewestConnection);
      }
      if (highestTemperatureCelsiusForOldestConnection_ != null) {
        output.WriteRawTag(234, 1);
        output.WriteMessage(HighestTemperatureCelsiusForOldestConnection);
      }
      if (highestTemperatureCelsiusForHistoryConnection1_ != null) {
        output.WriteRawTag(242, 1);
        output.WriteMessage(HighestTemperatureCelsiusForHistoryConnection1);
      }
      if (highestTemperatureCelsiusForHistoryConnection2_ != null) {
        output.WriteRawTag(250, 1);
        output.WriteMessage(HighestTemperatureCelsiusForHistoryConnection2);
      }
      if (highestTemperatureCelsiusForHistoryConnection3_ != null) {
        // Tag 258 for field 32: the second byte becomes 2 once the tag reaches 256.
        output.WriteRawTag(130, 2);
        output.WriteMessage(HighestTemperatureCelsiusForHistoryConnection3);
      }
      if (highestTemperatureCelsiusForNewestConnection_ != null) {
        output.WriteRawTag(138, 2);
        output.WriteMessage(HighestTemperatureCelsiusForNewestConnection);
      }
      // Each wattage codec carries its own tag, from 274 through 306, so no raw tag is written for
      // these fields.
      if (highestPowerWattage1_ != null) {
        _single_highestPowerWattage1_codec.WriteTagAndValue(ref output, HighestPowerWattage1);
      }
      if (highestPowerWattage2_ != null) {
        _single_highestPowerWattage2_codec.WriteTagAndValue(ref output, HighestPowerWattage2);
      }
      if (highestPowerWattage3_ != null) {
        _single_highestPowerWattage3_codec.WriteTagAndValue(ref output, HighestPowerWattage3);
      }
      if (highestPowerWattage4_ != null) {
        _single_highestPowerWattage4_codec.WriteTagAndValue(ref output, HighestPowerWattage4);
      }
      if (highestPowerWattage5_ != null) {
        _single_highestPowerWattage5_codec.WriteTagAndValue(ref output, HighestPowerWattage5);
      }
      if (pDPortCriticalErrorForOldestEvent_ != null) {
        // Tag 314 for field 39, written as 186, 2.
        output.WriteRawTag(186, 2);
        output.WriteMessage(PDPortCriticalErrorForOldestEvent);
      }
      if (pDPortCriticalErrorForHistoryEvent1_ != null) {
        output.WriteRawTag(194, 2);
        output.WriteMessage(PDPortCriticalErrorForHistoryEvent1);
      }
      if (pDPortCriticalErrorForHistoryEvent2_ != null) {
        output.WriteRawTag(202, 2);
        output.WriteMessage(PDPortCriticalErrorForHistoryEvent2);
      }
      if (pDPortCriticalErrorForHistoryEvent3_ != null) {
        output.WriteRawTag(210, 2);
        output.WriteMessage(PDPortCriticalErrorForHistoryEvent3);
      }
      if (pDPortCriticalErrorForNewestEvent_ != null) {
        output.WriteRawTag(218, 2);
        output.WriteMessage(PDPortCriticalErrorForNewestEvent);
      }
      if (firmwareUpdateStatus_ != null) {
        // Tag 354 for field 44, written as 226, 2.
        output.WriteRawTag(226, 2);
        output.WriteMessage(FirmwareUpdateStatus);
      }
      if (dockDataWipeEvent_ != null) {
        // Tag 362 for field 45, written as 234, 2; it is the last known field written.
        output.WriteRawTag(234, 2);
        output.WriteMessage(DockDataWipeEvent);
      }
      // Unknown data is appended after all known fields whatever its field numbers. Output order
      // can therefore differ from the order in which the input was read.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Returns the exact byte count InternalWriteTo will produce, summing for each present field
    /// its tag bytes and the value's length-prefixed size. If one of the two methods changes
    /// without the other, the length prefixes written for this message inside another message will
    /// no longer match its bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (powerOnTimeActive_ != null) {
        // 1 is the tag size for fields 1 to 15, whose tags, 10 to 122, fit in one byte.
        // ComputeMessageSize adds the length prefix and the sub-message body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeActive);
      }
      if (powerOnTimeTotal_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeTotal);
      }
      if (fanOnTimeAtThermalZone0Active_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone0Active);
      }
      if (fanOnTimeAtThermalZone1Active_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone1Active);
      }
      if (fanOnTimeAtThermalZone2Active_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone2Active);
      }
      if (fanOnTimeAtThermalZone3Active_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone3Active);
      }
      if (fanOnTimeAtThermalZone4Active_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone4Active);
      }
      if (fanOnTimeAtThermalZone0Total_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone0Total);
      }
      if (fanOnTimeAtThermalZone1Total_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone1Total);
      }
      if (fanOnTimeAtThermalZone2Total_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone2Total);
      }
      if (fanOnTimeAtThermalZone3Total_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone3Total);
      }
      if (fanOnTimeAtThermalZone4Total_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FanOnTimeAtThermalZone4Total);
      }
      if (powerOnTimeAtThermalZone0Active_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone0Active);
      }
      if (powerOnTimeAtThermalZone1Active_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone1Active);
      }
      if (powerOnTimeAtThermalZone2Active_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone2Active);
      }
      if (powerOnTimeAtThermalZone3Active_ != null) {
        // The tag size is 2 from field 16, tag 130, onward. Example: a
        // PowerOnTimeAtThermalZone3Active whose body is 5 bytes adds 2 + 1 + 5 = 8.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone3Active);
      }
      if (powerOnTimeAtThermalZone4Active_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone4Active);
      }
      if (powerOnTimeAtThermalZone0Total_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone0Total);
      }
      if (powerOnTimeAtThermalZone1Total_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone1Total);
      }
      if (powerOnTimeAtThermalZone2Total_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone2Total);
      }
      if (powerOnTimeAtThermalZone3Total_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone3Total);
      }
      if (powerOnTimeAtThermalZone4Total_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PowerOnTimeAtThermalZone4Total);
      }
      if (uFPPortStatus_ != null) {
        // The codec sizes tag, length and wrapper together, matching what WriteTagAndValue writes.
        size += _single_uFPPortStatus_codec.CalculateSizeWithTag(UFPPortStatus);
      }
      if (highestFanSpeedRPMForOldestConnection_ != null) {
        // The DockCounterData fields 24 to 33 all have two-byte tags, 194 to 266.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestFanSpeedRPMForOldestConnection);
      }
      if (highestFanSpeedRPMForHistoryConnection1_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestFanSpeedRPMForHistoryConnection1);
      }
      if (highestFanSpeedRPMForHistoryConnection2_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestFanSpeedRPMForHistoryConnection2);
      }
      if (highestFanSpeedRPMForHistoryConnection3_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestFanSpeedRPMForHistoryConnection3);
      }
      if (highestFanSpeedRPMForNewestConnection_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestFanSpeedRPMForNewestConnection);
      }
      if (highestTemperatureCelsiusForOldestConnection_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestTemperatureCelsiusForOldestConnection);
      }
      if (highestTemperatureCelsiusForHistoryConnection1_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestTemperatureCelsiusForHistoryConnection1);
      }
      if (highestTemperatureCelsiusForHistoryConnection2_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestTemperatureCelsiusForHistoryConnection2);
      }
      if (highestTemperatureCelsiusForHistoryConnection3_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestTemperatureCelsiusForHistoryConnection3);
      }
      if (highestTemperatureCelsiusForNewestConnection_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(HighestTemperatureCelsiusForNewestConnection);
      }
      if (highestPowerWattage1_ != null) {
        // Each wattage value is sized by its codec in the same way.
        size += _single_highestPowerWattage1_codec.CalculateSizeWithTag(HighestPowerWattage1);
      }
      if (highestPowerWattage2_ != null) {
        size += _single_highestPowerWattage2_codec.CalculateSizeWithTag(HighestPowerWattage2);
      }
      if (highestPowerWattage3_ != null) {
        size += _single_highestPowerWattage3_codec.CalculateSizeWithTag(HighestPowerWattage3);
      }
      if (highestPowerWattage4_ != null) {
        size += _single_highestPowerWattage4_codec.CalculateSizeWithTag(HighestPowerWattage4);
      }
      if (highestPowerWattage5_ != null) {
        size += _single_highestPowerWattage5_codec.CalculateSizeWithTag(HighestPowerWattage5);
      }
      if (pDPortCriticalErrorForOldestEvent_ != null) {
        // Fields 39 to 45, tags 314 to 362, also take two tag bytes.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PDPortCriticalErrorForOldestEvent);
      }
      if (pDPortCriticalErrorForHistoryEvent1_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PDPortCriticalErrorForHistoryEvent1);
      }
      if (pDPortCriticalErrorForHistoryEvent2_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PDPortCriticalErrorForHistoryEvent2);
      }
      if (pDPortCriticalErrorForHistoryEvent3_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PDPortCriticalErrorForHistoryEvent3);
      }
      if (pDPortCriticalErrorForNewestEvent_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PDPortCriticalErrorForNewestEvent);
      }
      if (firmwareUpdateStatus_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FirmwareUpdateStatus);
      }
      if (dockDataWipeEvent_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DockDataWipeEvent);
      }
      // Kept unknown data counts with its own tags and lengths.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // Example: with only PowerOnTimeActive set and a 4-byte body, the result is 1 tag byte + 1
      // length byte + 4 = 6.
      return size;
    }

    /// <summary>
    /// Merges another message into this one. A field absent in other leaves this field unchanged. A
    /// present sub-message merges into this field's sub-message. A present wrapper value replaces
    /// this one under the zero rule below. Unknown data is combined at the end.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DockTelemetryData other) {
      // A null source is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only fields present in other have any effect.
      if (other.powerOnTimeActive_ != null) {
        // An empty DockSession is created first so that other's sub-message is merged into it
        // rather than stored by reference. Afterwards the two messages share no object in this
        // field.
        if (powerOnTimeActive_ == null) {
          PowerOnTimeActive = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        // The combined result follows DockSession's own MergeFrom rules, applied to whatever this
        // field already held.
        PowerOnTimeActive.MergeFrom(other.PowerOnTimeActive);
      }
      if (other.powerOnTimeTotal_ != null) {
        if (powerOnTimeTotal_ == null) {
          PowerOnTimeTotal = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeTotal.MergeFrom(other.PowerOnTimeTotal);
      }
      if (other.fanOnTimeAtThermalZone0Active_ != null) {
        if (fanOnTimeAtThermalZone0Active_ == null) {
          FanOnTimeAtThermalZone0Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone0Active.MergeFrom(other.FanOnTimeAtThermalZone0Active);
      }
      if (other.fanOnTimeAtThermalZone1Active_ != null) {
        if (fanOnTimeAtThermalZone1Active_ == null) {
          FanOnTimeAtThermalZone1Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone1Active.MergeFrom(other.FanOnTimeAtThermalZone1Active);
      }
      if (other.fanOnTimeAtThermalZone2Active_ != null) {
        if (fanOnTimeAtThermalZone2Active_ == null) {
          FanOnTimeAtThermalZone2Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone2Active.MergeFrom(other.FanOnTimeAtThermalZone2Active);
      }
      if (other.fanOnTimeAtThermalZone3Active_ != null) {
        if (fanOnTimeAtThermalZone3Active_ == null) {
          FanOnTimeAtThermalZone3Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone3Active.MergeFrom(other.FanOnTimeAtThermalZone3Active);
      }
      if (other.fanOnTimeAtThermalZone4Active_ != null) {
        if (fanOnTimeAtThermalZone4Active_ == null) {
          FanOnTimeAtThermalZone4Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone4Active.MergeFrom(other.FanOnTimeAtThermalZone4Active);
      }
      if (other.fanOnTimeAtThermalZone0Total_ != null) {
        if (fanOnTimeAtThermalZone0Total_ == null) {
          FanOnTimeAtThermalZone0Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone0Total.MergeFrom(other.FanOnTimeAtThermalZone0Total);
      }
      if (other.fanOnTimeAtThermalZone1Total_ != null) {
        if (fanOnTimeAtThermalZone1Total_ == null) {
          FanOnTimeAtThermalZone1Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone1Total.MergeFrom(other.FanOnTimeAtThermalZone1Total);
      }
      if (other.fanOnTimeAtThermalZone2Total_ != null) {
        if (fanOnTimeAtThermalZone2Total_ == null) {
          FanOnTimeAtThermalZone2Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone2Total.MergeFrom(other.FanOnTimeAtThermalZone2Total);
      }
      if (other.fanOnTimeAtThermalZone3Total_ != null) {
        if (fanOnTimeAtThermalZone3Total_ == null) {
          FanOnTimeAtThermalZone3Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone3Total.MergeFrom(other.FanOnTimeAtThermalZone3Total);
      }
      if (other.fanOnTimeAtThermalZone4Total_ != null) {
        if (fanOnTimeAtThermalZone4Total_ == null) {
          FanOnTimeAtThermalZone4Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        FanOnTimeAtThermalZone4Total.MergeFrom(other.FanOnTimeAtThermalZone4Total);
      }
      if (other.powerOnTimeAtThermalZone0Active_ != null) {
        if (powerOnTimeAtThermalZone0Active_ == null) {
          PowerOnTimeAtThermalZone0Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone0Active.MergeFrom(other.PowerOnTimeAtThermalZone0Active);
      }
      if (other.powerOnTimeAtThermalZone1Active_ != null) {
        if (powerOnTimeAtThermalZone1Active_ == null) {
          PowerOnTimeAtThermalZone1Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone1Active.MergeFrom(other.PowerOnTimeAtThermalZone1Active);
      }
      if (other.powerOnTimeAtThermalZone2Active_ != null) {
        if (powerOnTimeAtThermalZone2Active_ == null) {
          PowerOnTimeAtThermalZone2Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone2Active.MergeFrom(other.PowerOnTimeAtThermalZone2Active);
      }
      if (other.powerOnTimeAtThermalZone3Active_ != null) {
        if (powerOnTimeAtThermalZone3Active_ == null) {
          PowerOnTimeAtThermalZone3Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone3Active.MergeFrom(other.PowerOnTimeAtThermalZone3Active);
      }
      if (other.powerOnTimeAtThermalZone4Active_ != null) {
        if (powerOnTimeAtThermalZone4Active_ == null) {
          PowerOnTimeAtThermalZone4Active = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone4Active.MergeFrom(other.PowerOnTimeAtThermalZone4Active);
      }
      if (other.powerOnTimeAtThermalZone0Total_ != null) {
        if (powerOnTimeAtThermalZone0Total_ == null) {
          PowerOnTimeAtThermalZone0Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone0Total.MergeFrom(other.PowerOnTimeAtThermalZone0Total);
      }
      if (other.powerOnTimeAtThermalZone1Total_ != null) {
        if (powerOnTimeAtThermalZone1Total_ == null) {
          PowerOnTimeAtThermalZone1Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone1Total.MergeFrom(other.PowerOnTimeAtThermalZone1Total);
      }
      if (other.powerOnTimeAtThermalZone2Total_ != null) {
        if (powerOnTimeAtThermalZone2Total_ == null) {
          PowerOnTimeAtThermalZone2Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone2Total.MergeFrom(other.PowerOnTimeAtThermalZone2Total);
      }
      if (other.powerOnTimeAtThermalZone3Total_ != null) {
        if (powerOnTimeAtThermalZone3Total_ == null) {
          PowerOnTimeAtThermalZone3Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone3Total.MergeFrom(other.PowerOnTimeAtThermalZone3Total);
      }
      if (other.powerOnTimeAtThermalZone4Total_ != null) {
        if (powerOnTimeAtThermalZone4Total_ == null) {
          PowerOnTimeAtThermalZone4Total = new global::Torritix.TechHub.Datatypes.DockSession();
        }
        PowerOnTimeAtThermalZone4Total.MergeFrom(other.PowerOnTimeAtThermalZone4Total);
      }
      // A wrapper value from other is considered only when present there.
      if (other.uFPPortStatus_ != null) {
        // Taken when this has no value or other's value is not 0. Examples: this null and other 0
        // gives 0; this 7 and other 9 gives 9; this 7 and other 0 leaves 7.
        if (uFPPortStatus_ == null || other.UFPPortStatus != 0UL) {
          UFPPortStatus = other.UFPPortStatus;
        }
      }
      if (other.highestFanSpeedRPMForOldestConnection_ != null) {
        if (highestFanSpeedRPMForOldestConnection_ == null) {
          // The DockCounterData fields follow the same create-then-merge pattern as the
          // DockSession fields.
          HighestFanSpeedRPMForOldestConnection = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestFanSpeedRPMForOldestConnection.MergeFrom(other.HighestFanSpeedRPMForOldestConnection);
      }
      if (other.highestFanSpeedRPMForHistoryConnection1_ != null) {
        if (highestFanSpeedRPMForHistoryConnection1_ == null) {
          HighestFanSpeedRPMForHistoryConnection1 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestFanSpeedRPMForHistoryConnection1.MergeFrom(other.HighestFanSpeedRPMForHistoryConnection1);
      }
      if (other.highestFanSpeedRPMForHistoryConnection2_ != null) {
        if (highestFanSpeedRPMForHistoryConnection2_ == null) {
          HighestFanSpeedRPMForHistoryConnection2 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestFanSpeedRPMForHistoryConnection2.MergeFrom(other.HighestFanSpeedRPMForHistoryConnection2);
      }
      if (other.highestFanSpeedRPMForHistoryConnection3_ != null) {
        if (highestFanSpeedRPMForHistoryConnection3_ == null) {
          HighestFanSpeedRPMForHistoryConnection3 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestFanSpeedRPMForHistoryConnection3.MergeFrom(other.HighestFanSpeedRPMForHistoryConnection3);
      }
      if (other.highestFanSpeedRPMForNewestConnection_ != null) {
        if (highestFanSpeedRPMForNewestConnection_ == null) {
          HighestFanSpeedRPMForNewestConnection = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestFanSpeedRPMForNewestConnection.MergeFrom(other.HighestFanSpeedRPMForNewestConnection);
      }
      if (other.highestTemperatureCelsiusForOldestConnection_ != null) {
        if (highestTemperatureCelsiusForOldestConnection_ == null) {
          HighestTemperatureCelsiusForOldestConnection = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestTemperatureCelsiusForOldestConnection.MergeFrom(other.HighestTemperatureCelsiusForOldestConnection);
      }
      if (other.highestTemperatureCelsiusForHistoryConnection1_ != null) {
        if (highestTemperatureCelsiusForHistoryConnection1_ == null) {
          HighestTemperatureCelsiusForHistoryConnection1 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestTemperatureCelsiusForHistoryConnection1.MergeFrom(other.HighestTemperatureCelsiusForHistoryConnection1);
      }
      if (other.highestTemperatureCelsiusForHistoryConnection2_ != null) {
        if (highestTemperatureCelsiusForHistoryConnection2_ == null) {
          HighestTemperatureCelsiusForHistoryConnection2 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestTemperatureCelsiusForHistoryConnection2.MergeFrom(other.HighestTemperatureCelsiusForHistoryConnection2);
      }
      if (other.highestTemperatureCelsiusForHistoryConnection3_ != null) {
        if (highestTemperatureCelsiusForHistoryConnection3_ == null) {
          HighestTemperatureCelsiusForHistoryConnection3 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestTemperatureCelsiusForHistoryConnection3.MergeFrom(other.HighestTemperatureCelsiusForHistoryConnection3);
      }
      if (other.highestTemperatureCelsiusForNewestConnection_ != null) {
        if (highestTemperatureCelsiusForNewestConnection_ == null) {
          HighestTemperatureCelsiusForNewestConnection = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        HighestTemperatureCelsiusForNewestConnection.MergeFrom(other.HighestTemperatureCelsiusForNewestConnection);
      }
      if (other.highestPowerWattage1_ != null) {
        // The same zero rule applies to wattage 1: a 0 from other only fills an empty slot.
        if (highestPowerWattage1_ == null || other.HighestPowerWattage1 != 0UL) {
          HighestPowerWattage1 = other.HighestPowerWattage1;
        }
      }
      if (other.highestPowerWattage2_ != null) {
        if (highestPowerWattage2_ == null || other.HighestPowerWattage2 != 0UL) {
          HighestPowerWattage2 = other.HighestPowerWattage2;
        }
      }
      if (other.highestPowerWattage3_ != null) {
        if (highestPowerWattage3_ == null || other.HighestPowerWattage3 != 0UL) {
          HighestPowerWattage3 = other.HighestPowerWattage3;
        }
      }
      if (other.highestPowerWattage4_ != null) {
        if (highestPowerWattage4_ == null || other.HighestPowerWattage4 != 0UL) {
          HighestPowerWattage4 = other.HighestPowerWattage4;
        }
      }
      if (other.highestPowerWattage5_ != null) {
        if (highestPowerWattage5_ == null || other.HighestPowerWattage5 != 0UL) {
          HighestPowerWattage5 = other.HighestPowerWattage5;
        }
      }
      if (other.pDPortCriticalErrorForOldestEvent_ != null) {
        if (pDPortCriticalErrorForOldestEvent_ == null) {
          // The PD error slots, fields 39 to 43, are merged like the other DockCounterData fields.
          PDPortCriticalErrorForOldestEvent = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        PDPortCriticalErrorForOldestEvent.MergeFrom(other.PDPortCriticalErrorForOldestEvent);
      }
      if (other.pDPortCriticalErrorForHistoryEvent1_ != null) {
        if (pDPortCriticalErrorForHistoryEvent1_ == null) {
          PDPortCriticalErrorForHistoryEvent1 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        PDPortCriticalErrorForHistoryEvent1.MergeFrom(other.PDPortCriticalErrorForHistoryEvent1);
      }
      if (other.pDPortCriticalErrorForHistoryEvent2_ != null) {
        if (pDPortCriticalErrorForHistoryEvent2_ == null) {
          PDPortCriticalErrorForHistoryEvent2 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        PDPortCriticalErrorForHistoryEvent2.MergeFrom(other.PDPortCriticalErrorForHistoryEvent2);
      }
      if (other.pDPortCriticalErrorForHistoryEvent3_ != null) {
        if (pDPortCriticalErrorForHistoryEvent3_ == null) {
          PDPortCriticalErrorForHistoryEvent3 = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        PDPortCriticalErrorForHistoryEvent3.MergeFrom(other.PDPortCriticalErrorForHistoryEvent3);
      }
      if (other.pDPortCriticalErrorForNewestEvent_ != null) {
        if (pDPortCriticalErrorForNewestEvent_ == null) {
          PDPortCriticalErrorForNewestEvent = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        PDPortCriticalErrorForNewestEvent.MergeFrom(other.PDPortCriticalErrorForNewestEvent);
      }
      if (other.firmwareUpdateStatus_ != null) {
        if (firmwareUpdateStatus_ == null) {
          FirmwareUpdateStatus = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        FirmwareUpdateStatus.MergeFrom(other.FirmwareUpdateStatus);
      }
      if (other.dockDataWipeEvent_ != null) {
        if (dockDataWipeEvent_ == null) {
          DockDataWipeEvent = new global::Torritix.TechHub.Datatypes.DockCounterData();
        }
        DockDataWipeEvent.MergeFrom(other.DockDataWipeEvent);
      }
      // Unknown data from other is combined with this message's through the library's static
      // MergeFrom, and the result replaces the field.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Parses from a stream into this instance without clearing it first, so fields already set are
    /// merged with what is read. ReadRawMessage routes the work into InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Reads tags until the input ends and dispatches on the tag value in five ranges, so each tag
    /// is compared against only a few constants. Each matched branch fills one field and continues
    /// the loop; any tag left unmatched goes to unknown data.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag yields 0 at the end of the input, or at the end of the current length-limited
      // sub-message, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Range 1: tags up to 178, fields 1 to 22, all DockSession.
        if(tag <= 178) {
          // ReadTag returns the decoded varint, so each tag is compared as a whole number here,
          // even where InternalWriteTo writes it as two bytes.
          if (tag == 10) {
            // Created on the first occurrence. A repeated tag 10 later in the input merges into
            // the same instance rather than replacing it, which matches
            // MergeFrom(DockTelemetryData).
            if (powerOnTimeActive_ == null) {
              PowerOnTimeActive = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            // ReadMessage reads the length prefix and parses that many bytes into the instance.
            input.ReadMessage(PowerOnTimeActive);
            // Skips the unknown-data fallback at the end of the loop body.
            continue;
          }
          if (tag == 18) {
            if (powerOnTimeTotal_ == null) {
              PowerOnTimeTotal = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeTotal);
            continue;
          }
          if (tag == 26) {
            if (fanOnTimeAtThermalZone0Active_ == null) {
              FanOnTimeAtThermalZone0Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone0Active);
            continue;
          }
          if (tag == 34) {
            if (fanOnTimeAtThermalZone1Active_ == null) {
              FanOnTimeAtThermalZone1Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone1Active);
            continue;
          }
          if (tag == 42) {
            if (fanOnTimeAtThermalZone2Active_ == null) {
              FanOnTimeAtThermalZone2Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone2Active);
            continue;
          }
          if (tag == 50) {
            if (fanOnTimeAtThermalZone3Active_ == null) {
              FanOnTimeAtThermalZone3Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone3Active);
            continue;
          }
          if (tag == 58) {
            if (fanOnTimeAtThermalZone4Active_ == null) {
              FanOnTimeAtThermalZone4Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone4Active);
            continue;
          }
          if (tag == 66) {
            if (fanOnTimeAtThermalZone0Total_ == null) {
              FanOnTimeAtThermalZone0Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone0Total);
            continue;
          }
          if (tag == 74) {
            if (fanOnTimeAtThermalZone1Total_ == null) {
              FanOnTimeAtThermalZone1Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone1Total);
            continue;
          }
          if (tag == 82) {
            if (fanOnTimeAtThermalZone2Total_ == null) {
              FanOnTimeAtThermalZone2Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone2Total);
            continue;
          }
          if (tag == 90) {
            if (fanOnTimeAtThermalZone3Total_ == null) {
              FanOnTimeAtThermalZone3Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone3Total);
            continue;
          }
          if (tag == 98) {
            if (fanOnTimeAtThermalZone4Total_ == null) {
              FanOnTimeAtThermalZone4Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(FanOnTimeAtThermalZone4Total);
            continue;
          }
          if (tag == 106) {
            if (powerOnTimeAtThermalZone0Active_ == null) {
              PowerOnTimeAtThermalZone0Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone0Active);
            continue;
          }
          if (tag == 114) {
            if (powerOnTimeAtThermalZone1Active_ == null) {
              PowerOnTimeAtThermalZone1Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone1Active);
            continue;
          }
          if (tag == 122) {
            if (powerOnTimeAtThermalZone2Active_ == null) {
              PowerOnTimeAtThermalZone2Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone2Active);
            continue;
          }
          // Tag 130 is field 16. The bytes 130, 1 written for it decode to 2 + 1*128 = 130.
          if (tag == 130) {
            if (powerOnTimeAtThermalZone3Active_ == null) {
              PowerOnTimeAtThermalZone3Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone3Active);
            continue;
          }
          if (tag == 138) {
            if (powerOnTimeAtThermalZone4Active_ == null) {
              PowerOnTimeAtThermalZone4Active = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone4Active);
            continue;
          }
          if (tag == 146) {
            if (powerOnTimeAtThermalZone0Total_ == null) {
              PowerOnTimeAtThermalZone0Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone0Total);
            continue;
          }
          if (tag == 154) {
            if (powerOnTimeAtThermalZone1Total_ == null) {
              PowerOnTimeAtThermalZone1Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone1Total);
            continue;
          }
          if (tag == 162) {
            if (powerOnTimeAtThermalZone2Total_ == null) {
              PowerOnTimeAtThermalZone2Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone2Total);
            continue;
          }
          if (tag == 170) {
            if (powerOnTimeAtThermalZone3Total_ == null) {
              PowerOnTimeAtThermalZone3Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone3Total);
            continue;
          }
          // Tag 178 is field 22, the top of range 1.
          if (tag == 178) {
            if (powerOnTimeAtThermalZone4Total_ == null) {
              PowerOnTimeAtThermalZone4Total = new global::Torritix.TechHub.Datatypes.DockSession();
            }
            input.ReadMessage(PowerOnTimeAtThermalZone4Total);
            continue;
          }
        } else if (tag <= 266) {
          // Range 2 opens with tag 186, field 23, the UFP wrapper value.
          if (tag == 186) {
            // The codec consumes the length-delimited wrapper and yields its ulong.
            ulong? value = _single_uFPPortStatus_codec.Read(ref input);
            // The same zero rule as MergeFrom applies. The first occurrence sets the value even
            // when it is 0, a later non-zero value replaces it, and a later 0 does not overwrite
            // an earlier non-zero value.
            if (uFPPortStatus_ == null || value != 0UL) {
              UFPPortStatus = value;
            }
            continue;
          }
          // Tags 194 to 266 are the ten DockCounterData fields, 24 to 33.
          if (tag == 194) {
            if (highestFanSpeedRPMForOldestConnection_ == null) {
              HighestFanSpeedRPMForOldestConnection = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestFanSpeedRPMForOldestConnection);
            continue;
          }
          if (tag == 202) {
            if (highestFanSpeedRPMForHistoryConnection1_ == null) {
              HighestFanSpeedRPMForHistoryConnection1 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestFanSpeedRPMForHistoryConnection1);
            continue;
          }
          if (tag == 210) {
            if (highestFanSpeedRPMForHistoryConnection2_ == null) {
              HighestFanSpeedRPMForHistoryConnection2 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestFanSpeedRPMForHistoryConnection2);
            continue;
          }
          if (tag == 218) {
            if (highestFanSpeedRPMForHistoryConnection3_ == null) {
              HighestFanSpeedRPMForHistoryConnection3 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestFanSpeedRPMForHistoryConnection3);
            continue;
          }
          if (tag == 226) {
            if (highestFanSpeedRPMForNewestConnection_ == null) {
              HighestFanSpeedRPMForNewestConnection = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestFanSpeedRPMForNewestConnection);
            continue;
          }
          if (tag == 234) {
            if (highestTemperatureCelsiusForOldestConnection_ == null) {
              HighestTemperatureCelsiusForOldestConnection = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestTemperatureCelsiusForOldestConnection);
            continue;
          }
          if (tag == 242) {
            if (highestTemperatureCelsiusForHistoryConnection1_ == null) {
              HighestTemperatureCelsiusForHistoryConnection1 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestTemperatureCelsiusForHistoryConnection1);
            continue;
          }
          if (tag == 250) {
            if (highestTemperatureCelsiusForHistoryConnection2_ == null) {
              HighestTemperatureCelsiusForHistoryConnection2 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestTemperatureCelsiusForHistoryConnection2);
            continue;
          }
          // Tag 258 is field 32, written as the bytes 130, 2, which decode to 2 + 2*128 = 258.
          if (tag == 258) {
            if (highestTemperatureCelsiusForHistoryConnection3_ == null) {
              HighestTemperatureCelsiusForHistoryConnection3 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestTemperatureCelsiusForHistoryConnection3);
            continue;
          }
          if (tag == 266) {
            if (highestTemperatureCelsiusForNewestConnection_ == null) {
              HighestTemperatureCelsiusForNewestConnection = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(HighestTemperatureCelsiusForNewestConnection);
            continue;
          }
        } else if (tag <= 314) {
          // Range 3, tags 274 to 314: the five wattage wrappers, then field 39.
          if (tag == 274) {
            ulong? value = _single_highestPowerWattage1_codec.Read(ref input);
            if (highestPowerWattage1_ == null || value != 0UL) {
              HighestPowerWattage1 = value;
            }
            continue;
          }
          if (tag == 282) {
            ulong? value = _single_highestPowerWattage2_codec.Read(ref input);
            if (highestPowerWattage2_ == null || value != 0UL) {
              HighestPowerWattage2 = value;
            }
            continue;
          }
          if (tag == 290) {
            ulong? value = _single_highestPowerWattage3_codec.Read(ref input);
            if (highestPowerWattage3_ == null || value != 0UL) {
              HighestPowerWattage3 = value;
            }
            continue;
          }
          if (tag == 298) {
            ulong? value = _single_highestPowerWattage4_codec.Read(ref input);
            if (highestPowerWattage4_ == null || value != 0UL) {
              HighestPowerWattage4 = value;
            }
            continue;
          }
          if (tag == 306) {
            ulong? value = _single_highestPowerWattage5_codec.Read(ref input);
            if (highestPowerWattage5_ == null || value != 0UL) {
              HighestPowerWattage5 = value;
            }
            continue;
          }
          // Field 39 closes range 3, although it is a DockCounterData rather than a wrapper.
          if (tag == 314) {
            if (pDPortCriticalErrorForOldestEvent_ == null) {
              PDPortCriticalErrorForOldestEvent = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(PDPortCriticalErrorForOldestEvent);
            continue;
          }
        } else if (tag <= 338) {
          // Range 4, tags 322 to 338: the PD history fields 40 to 42.
          if (tag == 322) {
            if (pDPortCriticalErrorForHistoryEvent1_ == null) {
              PDPortCriticalErrorForHistoryEvent1 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(PDPortCriticalErrorForHistoryEvent1);
            continue;
          }
          if (tag == 330) {
            if (pDPortCriticalErrorForHistoryEvent2_ == null) {
              PDPortCriticalErrorForHistoryEvent2 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(PDPortCriticalErrorForHistoryEvent2);
            continue;
          }
          if (tag == 338) {
            if (pDPortCriticalErrorForHistoryEvent3_ == null) {
              PDPortCriticalErrorForHistoryEvent3 = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(PDPortCriticalErrorForHistoryEvent3);
            continue;
          }
        } else {
          // The final branch takes tags above 338, which covers fields 43 to 45. Any higher tag
          // falls through to unknown data.
          if (tag == 346) {
            if (pDPortCriticalErrorForNewestEvent_ == null) {
              PDPortCriticalErrorForNewestEvent = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(PDPortCriticalErrorForNewestEvent);
            continue;
          }
          if (tag == 354) {
            if (firmwareUpdateStatus_ == null) {
              FirmwareUpdateStatus = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(FirmwareUpdateStatus);
            continue;
          }
          if (tag == 362) {
            if (dockDataWipeEvent_ == null) {
              DockDataWipeEvent = new global::Torritix.TechHub.Datatypes.DockCounterData();
            }
            input.ReadMessage(DockDataWipeEvent);
            continue;
          }
        }
        // Reached only when no branch matched. That happens for field numbers this class lacks, or
        // for a known field number with a different wire type, such as tag 8 (field 1 as a
        // varint). The field is kept in _unknownFields and written back by InternalWriteTo.
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
}
#endregion
}
