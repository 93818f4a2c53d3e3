/*
 * Holds one snapshot of battery readings (temperature, voltage, current, charge level, capacities,
 * cycle count, status enums, charge and discharge rates, and an estimated time to full or to
 * empty) and converts it to and from the protocol buffers binary format. Most numeric readings are
 * nullable ints carried inside wrapper messages, so an unset reading (null) stays distinct from a
 * reading of 0. The three enum fields are plain varints, and their zero value counts as unset.
 * Both time estimates share one slot, tracked by a case field, so at most one is held at a time.
 * Parsing runs through Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, and writing
 * runs through WriteTo into InternalWriteTo, which CalculateSize must match; Clone,
 * MergeFrom(other), Equals and GetHashCode walk the same field list and must change together when
 * a field is added.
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
  /// Battery Dynamic Data
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BatteryDynamicData : pb::IMessage<BatteryDynamicData>
      , pb::IBufferMessage
      , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
  {
    /// <summary>
    /// Shared parser whose factory builds an empty instance for each parse, which InternalMergeFrom
    /// then fills, so one parse never carries state into another.
    /// </summary>
    private static readonly pb::MessageParser<BatteryDynamicData> _parser = new pb::MessageParser<BatteryDynamicData>(() => new BatteryDynamicData());

    /// <summary>
    /// Stores fields read with tags this type does not recognise and writes them back after the
    /// known fields, so data from a sender that knows more fields survives a read-modify-write
    /// round trip; stays null until such a field is seen.
    /// </summary>
    private pb::UnknownFieldSet? _unknownFields;

    public const int TemperatureInKelvinFieldNumber = 1;
    /// <summary>
    /// Each wrapper codec takes the full tag: field number shifted left three bits, OR'd with wire
    /// type 2 (length-delimited), because the int travels inside a wrapper message. Here 1 &lt;&lt;
    /// 3 | 2 = 10, which is also the case label InternalMergeFrom matches.
    /// </summary>
    private static readonly pb::FieldCodec<int?> _single_temperatureInKelvin_codec = pb::FieldCodec.ForStructWrapper<int>(10);
    /// <summary>
    /// Null means the reading was absent on the wire or never set; 0 is a real reading and is still
    /// written, unlike a plain proto3 int.
    /// </summary>
    private int? temperatureInKelvin_;

    public const int VoltageInmVFieldNumber = 2;
    private static readonly pb::FieldCodec<int?> _single_voltageInmV_codec = pb::FieldCodec.ForStructWrapper<int>(18);
    private int? voltageInmV_;

    public const int CurrentInmAFieldNumber = 3;
    private static readonly pb::FieldCodec<int?> _single_currentInmA_codec = pb::FieldCodec.ForStructWrapper<int>(26);
    private int? currentInmA_;

    public const int CurrentChargePercentageFieldNumber = 4;
    private static readonly pb::FieldCodec<int?> _single_currentChargePercentage_codec = pb::FieldCodec.ForStructWrapper<int>(34);
    private int? currentChargePercentage_;

    public const int RemainingCapacityInmAhFieldNumber = 5;
    private static readonly pb::FieldCodec<int?> _single_remainingCapacityInmAh_codec = pb::FieldCodec.ForStructWrapper<int>(42);
    private int? remainingCapacityInmAh_;

    public const int RemainingCapacityInmWhFieldNumber = 6;
    private static readonly pb::FieldCodec<int?> _single_remainingCapacityInmWh_codec = pb::FieldCodec.ForStructWrapper<int>(50);
    private int? remainingCapacityInmWh_;

    public const int CycleCountFieldNumber = 9;
    /// <summary>
    /// Field numbers skip 7 and 8; field 9 gives tag 9 &lt;&lt; 3 | 2 = 74.
    /// </summary>
    private static readonly pb::FieldCodec<int?> _single_cycleCount_codec = pb::FieldCodec.ForStructWrapper<int>(74);
    private int? cycleCount_;

    public const int ChargeStatusFieldNumber = 10;
    /// <summary>
    /// Enum field with no wrapper and no initializer, so it starts at 0; the write, size, hash and
    /// merge code treat 0 as unset and never put it on the wire.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.PowerStatus chargeStatus_;

    public const int StatusFieldNumber = 11;
    /// <summary>
    /// Starts at StatusUnknown (0), the value the write, size, hash and merge code skip. The
    /// separate Unknown member (4) is an ordinary value and is written when set.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus status_ = global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus.StatusUnknown;

    public const int ManufacturerAccessCodeFieldNumber = 12;
    /// <summary>
    /// A uint wrapper rather than an int one; tag 12 &lt;&lt; 3 | 2 = 98.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_manufacturerAccessCode_codec = pb::FieldCodec.ForStructWrapper<uint>(98);
    private uint? manufacturerAccessCode_;

    public const int FullChargeCapacityInmAhFieldNumber = 13;
    private static readonly pb::FieldCodec<int?> _single_fullChargeCapacityInmAh_codec = pb::FieldCodec.ForStructWrapper<int>(106);
    private int? fullChargeCapacityInmAh_;

    public const int FullChargeCapacityInmWhFieldNumber = 14;
    private static readonly pb::FieldCodec<int?> _single_fullChargeCapacityInmWh_codec = pb::FieldCodec.ForStructWrapper<int>(114);
    private int? fullChargeCapacityInmWh_;

    public const int ChargingModeFieldNumber = 15;
    /// <summary>
    /// Defaults to None (0), which is treated as unset and never written.
    /// </summary>
    private global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.ChargingModes chargingMode_ = global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.ChargingModes.None;

    public const int ChargeRateInmWFieldNumber = 16;
    /// <summary>
    /// Tag 16 &lt;&lt; 3 | 2 = 130 is above 127, so its varint takes two bytes on the wire; the
    /// codec writes and sizes that itself, unlike the hand-written tags of fields 18 and 19.
    /// </summary>
    private static readonly pb::FieldCodec<int?> _single_chargeRateInmW_codec = pb::FieldCodec.ForStructWrapper<int>(130);
    private int? chargeRateInmW_;

    public const int DischargeRateInmWFieldNumber = 17;
    private static readonly pb::FieldCodec<int?> _single_dischargeRateInmW_codec = pb::FieldCodec.ForStructWrapper<int>(138);
    private int? dischargeRateInmW_;

    /// <summary>
    /// Fields 18 and 19 share estimatedChargeDischargeTime_ below and have no backing field or
    /// codec of their own.
    /// </summary>
    public const int TimeToFullFieldNumber = 18;

    public const int TimeToEmptyFieldNumber = 19;

    /// <summary>
    /// Holds the Duration of whichever time estimate is active; it is cast back only after
    /// estimatedChargeDischargeTimeCase_ confirms which one that is.
    /// </summary>
    private object? estimatedChargeDischargeTime_;
    /// <summary>Enum of possible cases for the "estimated_charge_discharge_time" oneof.</summary>
    public enum EstimatedChargeDischargeTimeOneofCase {
      /// <summary>
      /// Each non-None member equals its field number, and GetHashCode folds that number into the
      /// hash.
      /// </summary>
      None = 0,
      TimeToFull = 18,
      TimeToEmpty = 19,
    }
    /// <summary>
    /// Selects which of TimeToFull and TimeToEmpty the shared slot holds; with None, both getters
    /// return null.
    /// </summary>
    private EstimatedChargeDischargeTimeOneofCase estimatedChargeDischargeTimeCase_ = EstimatedChargeDischargeTimeOneofCase.None;
    /// <summary>
    /// One metadata object, built once when the type is first used and shared by all instances; no
    /// instance state feeds into its arguments.
    /// </summary>
    private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata(new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId(@"{9f45e5f6-4599-4494-a0f4-8a710d29ac59}"), @"BatteryDynamicData", new System.Version(@"1.1.0.0"), (global::Torritix.TechHub.Sdk.Metadata.CommodityType) ManufacturerAccessCodeFieldNumber, @"BatteryDynamicData.proto", global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled, global::Torritix.TechHub.Metadata.CollectionTrigger.EventBased, global::Torritix.TechHub.Metadata.Volatility.Volatile, System.TimeSpan.FromMinutes(15), System.TimeSpan.FromSeconds(1))
    {
      Description = @"Battery Dynamic Data",
    };

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BatteryDynamicData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the first message type from the companion reflection class's file descriptor, so the
      // index must match this message's position in that file.
      get { return global::Torritix.TechHub.Datatypes.BatteryDynamicDataReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Every instance returns the same static object, so any change made to it through one instance
    /// is seen through all of them.
    /// </summary>
    public global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BatteryDynamicData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BatteryDynamicData(BatteryDynamicData other) : this() {
      temperatureInKelvin_ = other.temperatureInKelvin_;
      voltageInmV_ = other.voltageInmV_;
      currentInmA_ = other.currentInmA_;
      currentChargePercentage_ = other.currentChargePercentage_;
      remainingCapacityInmAh_ = other.remainingCapacityInmAh_;
      remainingCapacityInmWh_ = other.remainingCapacityInmWh_;
      cycleCount_ = other.cycleCount_;
      chargeStatus_ = other.chargeStatus_;
      status_ = other.status_;
      manufacturerAccessCode_ = other.manufacturerAccessCode_;
      fullChargeCapacityInmAh_ = other.fullChargeCapacityInmAh_;
      fullChargeCapacityInmWh_ = other.fullChargeCapacityInmWh_;
      chargingMode_ = other.chargingMode_;
      chargeRateInmW_ = other.chargeRateInmW_;
      dischargeRateInmW_ = other.dischargeRateInmW_;
      // Only the active case is copied; when the source holds neither estimate, the copy's case
      // stays at its default of None.
      switch (other.EstimatedChargeDischargeTimeCase) {
        case EstimatedChargeDischargeTimeOneofCase.TimeToFull:
          TimeToFull = other.TimeToFull.Clone();
          break;
        case EstimatedChargeDischargeTimeOneofCase.TimeToEmpty:
          TimeToEmpty = other.TimeToEmpty.Clone();
          break;
      }

      // Unknown fields are cloned as well, so writing the copy repeats any fields the source
      // carried that this type does not recognise.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BatteryDynamicData Clone() {
      // Deep copy through the copy constructor above.
      return new BatteryDynamicData(this);
    }

    /// <summary>
    /// The wrapper-backed properties read and write their field directly; assigning null clears the
    /// reading, which drops the field from output, hash and equality.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? TemperatureInKelvin {
      get { return temperatureInKelvin_; }
      set {
        temperatureInKelvin_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? VoltageInmV {
      get { return voltageInmV_; }
      set {
        voltageInmV_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? CurrentInmA {
      get { return currentInmA_; }
      set {
        currentInmA_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? CurrentChargePercentage {
      get { return currentChargePercentage_; }
      set {
        currentChargePercentage_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? RemainingCapacityInmAh {
      get { return remainingCapacityInmAh_; }
      set {
        remainingCapacityInmAh_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? RemainingCapacityInmWh {
      get { return remainingCapacityInmWh_; }
      set {
        remainingCapacityInmWh_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? CycleCount {
      get { return cycleCount_; }
      set {
        cycleCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.PowerStatus ChargeStatus {
      get { return chargeStatus_; }
      set {
        chargeStatus_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus Status {
      get { return status_; }
      set {
        status_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? ManufacturerAccessCode {
      get { return manufacturerAccessCode_; }
      set {
        manufacturerAccessCode_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? FullChargeCapacityInmAh {
      get { return fullChargeCapacityInmAh_; }
      set {
        fullChargeCapacityInmAh_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? FullChargeCapacityInmWh {
      get { return fullChargeCapacityInmWh_; }
      set {
        fullChargeCapacityInmWh_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.ChargingModes ChargingMode {
      get { return chargingMode_; }
      set {
        chargingMode_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? ChargeRateInmW {
      get { return chargeRateInmW_; }
      set {
        chargeRateInmW_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? DischargeRateInmW {
      get { return dischargeRateInmW_; }
      set {
        dischargeRateInmW_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration TimeToFull {
      // Returns null whenever the other estimate or neither is active, so a null result does not
      // tell whether TimeToEmpty holds a value; EstimatedChargeDischargeTimeCase tells that.
      get { return estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToFull ? (global::Google.Protobuf.WellKnownTypes.Duration) estimatedChargeDischargeTime_ : null; }
      set {
        // Storing into the shared slot replaces any time-to-empty value held there, since only one
        // estimate can exist at a time.
        estimatedChargeDischargeTime_ = value;
        // Assigning null sets the case to None, so TimeToFull = null also discards an active
        // TimeToEmpty.
        estimatedChargeDischargeTimeCase_ = value == null ? EstimatedChargeDischargeTimeOneofCase.None : EstimatedChargeDischargeTimeOneofCase.TimeToFull;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Duration TimeToEmpty {
      get { return estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToEmpty ? (global::Google.Protobuf.WellKnownTypes.Duration) estimatedChargeDischargeTime_ : null; }
      set {
        estimatedChargeDischargeTime_ = value;
        // Mirrors TimeToFull: a non-null value switches the case to TimeToEmpty and drops any
        // time-to-full value.
        estimatedChargeDischargeTimeCase_ = value == null ? EstimatedChargeDischargeTimeOneofCase.None : EstimatedChargeDischargeTimeOneofCase.TimeToEmpty;
      }
    }

    /// <summary>Gets which field has a value</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EstimatedChargeDischargeTimeOneofCase EstimatedChargeDischargeTimeCase {
      get { return estimatedChargeDischargeTimeCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearEstimatedChargeDischargeTime() {
      // Resets both the case and the stored Duration, so afterwards neither getter returns a value
      // and neither field is written or hashed.
      estimatedChargeDischargeTimeCase_ = EstimatedChargeDischargeTimeOneofCase.None;
      estimatedChargeDischargeTime_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument of another type becomes null through the as cast and therefore compares
      // unequal.
      return Equals(other as BatteryDynamicData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BatteryDynamicData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nullable comparisons: null equals only null, so a missing reading and a reading of 0 make
      // two messages unequal.
      if (TemperatureInKelvin != other.TemperatureInKelvin) return false;
      if (VoltageInmV != other.VoltageInmV) return false;
      if (CurrentInmA != other.CurrentInmA) return false;
      if (CurrentChargePercentage != other.CurrentChargePercentage) return false;
      if (RemainingCapacityInmAh != other.RemainingCapacityInmAh) return false;
      if (RemainingCapacityInmWh != other.RemainingCapacityInmWh) return false;
      if (CycleCount != other.CycleCount) return false;
      if (ChargeStatus != other.ChargeStatus) return false;
      if (Status != other.Status) return false;
      if (ManufacturerAccessCode != other.ManufacturerAccessCode) return false;
      if (FullChargeCapacityInmAh != other.FullChargeCapacityInmAh) return false;
      if (FullChargeCapacityInmWh != other.FullChargeCapacityInmWh) return false;
      if (ChargingMode != other.ChargingMode) return false;
      if (ChargeRateInmW != other.ChargeRateInmW) return false;
      if (DischargeRateInmW != other.DischargeRateInmW) return false;
      // object.Equals handles null on either side; with differing cases one side's getter returns
      // null, so a time to full of 5 s never equals a time to empty of 5 s.
      if (!object.Equals(TimeToFull, other.TimeToFull)) return false;
      if (!object.Equals(TimeToEmpty, other.TimeToEmpty)) return false;
      if (EstimatedChargeDischargeTimeCase != other.EstimatedChargeDischargeTimeCase) return false;
      // Static object.Equals on the unknown-field sets, so two messages that both have none (both
      // null) count as equal here.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each set field; absent readings and enums at their
      // zero value leave it unchanged.
      int hash = 1;
      // A reading of 0 contributes 0.GetHashCode(), which is 0, so it hashes like an absent
      // reading while Equals still tells the two apart; with nothing else set, both a
      // TemperatureInKelvin of 0 and a null one leave the hash at 1.
      if (temperatureInKelvin_ != null) hash ^= TemperatureInKelvin.GetHashCode();
      if (voltageInmV_ != null) hash ^= VoltageInmV.GetHashCode();
      if (currentInmA_ != null) hash ^= CurrentInmA.GetHashCode();
      if (currentChargePercentage_ != null) hash ^= CurrentChargePercentage.GetHashCode();
      if (remainingCapacityInmAh_ != null) hash ^= RemainingCapacityInmAh.GetHashCode();
      if (remainingCapacityInmWh_ != null) hash ^= RemainingCapacityInmWh.GetHashCode();
      if (cycleCount_ != null) hash ^= CycleCount.GetHashCode();
      if (ChargeStatus != 0) hash ^= ChargeStatus.GetHashCode();
      if (Status != global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus.StatusUnknown) hash ^= Status.GetHashCode();
      if (manufacturerAccessCode_ != null) hash ^= ManufacturerAccessCode.GetHashCode();
      if (fullChargeCapacityInmAh_ != null) hash ^= FullChargeCapacityInmAh.GetHashCode();
      if (fullChargeCapacityInmWh_ != null) hash ^= FullChargeCapacityInmWh.GetHashCode();
      if (ChargingMode != global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.ChargingModes.None) hash ^= ChargingMode.GetHashCode();
      if (chargeRateInmW_ != null) hash ^= ChargeRateInmW.GetHashCode();
      if (dischargeRateInmW_ != null) hash ^= DischargeRateInmW.GetHashCode();
      // The getter is called only when its case is active, so it never returns null here.
      if (estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToFull) hash ^= TimeToFull.GetHashCode();
      if (estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToEmpty) hash ^= TimeToEmpty.GetHashCode();
      // The case number (0, 18 or 19) is folded in as well.
      hash ^= (int) estimatedChargeDischargeTimeCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for diagnostics; the debugger display attribute on the class
      // shows this same text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream's buffer to InternalWriteTo through the IBufferMessage path instead of
      // writing fields here.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order, each only when set: wrapper fields when non-null,
      // enums when non-zero, and a time estimate only when its case is active.
      if (temperatureInKelvin_ != null) {
        _single_temperatureInKelvin_codec.WriteTagAndValue(ref output, TemperatureInKelvin);
      }
      if (voltageInmV_ != null) {
        _single_voltageInmV_codec.WriteTagAndValue(ref output, VoltageInmV);
      }
      if (currentInmA_ != null) {
        _single_currentInmA_codec.WriteTagAndValue(ref output, CurrentInmA);
      }
      if (currentChargePercentage_ != null) {
        _single_currentChargePercentage_codec.WriteTagAndValue(ref output, CurrentChargePercentage);
      }
      if (remainingCapacityInmAh_ != null) {
        _single_remainingCapacityInmAh_codec.WriteTagAndValue(ref output, RemainingCapacityInmAh);
      }
      if (remainingCapacityInmWh_ != null) {
        _single_remainingCapacityInmWh_codec.WriteTagAndValue(ref output, RemainingCapacityInmWh);
      }
      if (cycleCount_ != null) {
        _single_cycleCount_codec.WriteTagAndValue(ref output, CycleCount);
      }
      if (ChargeStatus != 0) {
        // Tag 80 is 10 << 3 | 0, field 10 with the varint wire type, written by hand because the
        // enums have no codec here.
        output.WriteRawTag(80);
        output.WriteEnum((int) ChargeStatus);
      }
      if (Status != global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus.StatusUnknown) {
        // Tag 88 = 11 << 3 | 0.
        output.WriteRawTag(88);
        output.WriteEnum((int) Status);
      }
      if (manufacturerAccessCode_ != null) {
        _single_manufacturerAccessCode_codec.WriteTagAndValue(ref output, ManufacturerAccessCode);
      }
      if (fullChargeCapacityInmAh_ != null) {
        _single_fullChargeCapacityInmAh_codec.WriteTagAndValue(ref output, FullChargeCapacityInmAh);
      }
      if (fullChargeCapacityInmWh_ != null) {
        _single_fullChargeCapacityInmWh_codec.WriteTagAndValue(ref output, FullChargeCapacityInmWh);
      }
      if (ChargingMode != global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.ChargingModes.None) {
        // Tag 120 = 15 << 3 | 0, still below 128 and so a single byte.
        output.WriteRawTag(120);
        output.WriteEnum((int) ChargingMode);
      }
      if (chargeRateInmW_ != null) {
        _single_chargeRateInmW_codec.WriteTagAndValue(ref output, ChargeRateInmW);
      }
      if (dischargeRateInmW_ != null) {
        _single_dischargeRateInmW_codec.WriteTagAndValue(ref output, DischargeRateInmW);
      }
      if (estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToFull) {
        // Tag 146 = 18 << 3 | 2 does not fit in one varint byte, so it goes out as the two bytes
        // 146, 1: the low seven bits (18) with the continuation bit set, then the remaining bit.
        output.WriteRawTag(146, 1);
        output.WriteMessage(TimeToFull);
      }
      if (estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToEmpty) {
        // Tag 154 = 19 << 3 | 2, written the same way as 154, 1.
        output.WriteRawTag(154, 1);
        output.WriteMessage(TimeToEmpty);
      }
      // Unknown fields come last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must count exactly what InternalWriteTo writes, under the same conditions, because a
      // containing message writes this value as the length prefix of this message.
      int size = 0;
      if (temperatureInKelvin_ != null) {
        size += _single_temperatureInKelvin_codec.CalculateSizeWithTag(TemperatureInKelvin);
      }
      if (voltageInmV_ != null) {
        size += _single_voltageInmV_codec.CalculateSizeWithTag(VoltageInmV);
      }
      if (currentInmA_ != null) {
        size += _single_currentInmA_codec.CalculateSizeWithTag(CurrentInmA);
      }
      if (currentChargePercentage_ != null) {
        size += _single_currentChargePercentage_codec.CalculateSizeWithTag(CurrentChargePercentage);
      }
      if (remainingCapacityInmAh_ != null) {
        size += _single_remainingCapacityInmAh_codec.CalculateSizeWithTag(RemainingCapacityInmAh);
      }
      if (remainingCapacityInmWh_ != null) {
        size += _single_remainingCapacityInmWh_codec.CalculateSizeWithTag(RemainingCapacityInmWh);
      }
      if (cycleCount_ != null) {
        size += _single_cycleCount_codec.CalculateSizeWithTag(CycleCount);
      }
      if (ChargeStatus != 0) {
        // One byte for tag 80 plus the varint length of the enum number, e.g. 1 + 1 = 2 bytes for
        // a value from 1 to 127.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ChargeStatus);
      }
      if (Status != global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus.StatusUnknown) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
      }
      if (manufacturerAccessCode_ != null) {
        size += _single_manufacturerAccessCode_codec.CalculateSizeWithTag(ManufacturerAccessCode);
      }
      if (fullChargeCapacityInmAh_ != null) {
        size += _single_fullChargeCapacityInmAh_codec.CalculateSizeWithTag(FullChargeCapacityInmAh);
      }
      if (fullChargeCapacityInmWh_ != null) {
        size += _single_fullChargeCapacityInmWh_codec.CalculateSizeWithTag(FullChargeCapacityInmWh);
      }
      if (ChargingMode != global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.ChargingModes.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ChargingMode);
      }
      if (chargeRateInmW_ != null) {
        size += _single_chargeRateInmW_codec.CalculateSizeWithTag(ChargeRateInmW);
      }
      if (dischargeRateInmW_ != null) {
        size += _single_dischargeRateInmW_codec.CalculateSizeWithTag(DischargeRateInmW);
      }
      if (estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToFull) {
        // Two bytes for the tag 146, 1, plus the Duration's length prefix and body as computed by
        // ComputeMessageSize.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TimeToFull);
      }
      if (estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToEmpty) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TimeToEmpty);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BatteryDynamicData other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      // Wrapper fields: a set value in other is copied unless this already has a value and other's
      // is 0. This 3700 with other 0 keeps 3700; this null with other 0 becomes 0; this 3700 with
      // other 3600 becomes 3600.
      if (other.temperatureInKelvin_ != null) {
        if (temperatureInKelvin_ == null || other.TemperatureInKelvin != 0) {
          TemperatureInKelvin = other.TemperatureInKelvin;
        }
      }
      if (other.voltageInmV_ != null) {
        if (voltageInmV_ == null || other.VoltageInmV != 0) {
          VoltageInmV = other.VoltageInmV;
        }
      }
      if (other.currentInmA_ != null) {
        if (currentInmA_ == null || other.CurrentInmA != 0) {
          CurrentInmA = other.CurrentInmA;
        }
      }
      if (other.currentChargePercentage_ != null) {
        if (currentChargePercentage_ == null || other.CurrentChargePercentage != 0) {
          CurrentChargePercentage = other.CurrentChargePercentage;
        }
      }
      if (other.remainingCapacityInmAh_ != null) {
        if (remainingCapacityInmAh_ == null || other.RemainingCapacityInmAh != 0) {
          RemainingCapacityInmAh = other.RemainingCapacityInmAh;
        }
      }
      if (other.remainingCapacityInmWh_ != null) {
        if (remainingCapacityInmWh_ == null || other.RemainingCapacityInmWh != 0) {
          RemainingCapacityInmWh = other.RemainingCapacityInmWh;
        }
      }
      if (other.cycleCount_ != null) {
        if (cycleCount_ == null || other.CycleCount != 0) {
          CycleCount = other.CycleCount;
        }
      }
      // Enums are copied only when non-zero, so other's default never overwrites a status set
      // here.
      if (other.ChargeStatus != 0) {
        ChargeStatus = other.ChargeStatus;
      }
      if (other.Status != global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus.StatusUnknown) {
        Status = other.Status;
      }
      if (other.manufacturerAccessCode_ != null) {
        if (manufacturerAccessCode_ == null || other.ManufacturerAccessCode != 0) {
          ManufacturerAccessCode = other.ManufacturerAccessCode;
        }
      }
      if (other.fullChargeCapacityInmAh_ != null) {
        if (fullChargeCapacityInmAh_ == null || other.FullChargeCapacityInmAh != 0) {
          FullChargeCapacityInmAh = other.FullChargeCapacityInmAh;
        }
      }
      if (other.fullChargeCapacityInmWh_ != null) {
        if (fullChargeCapacityInmWh_ == null || other.FullChargeCapacityInmWh != 0) {
          FullChargeCapacityInmWh = other.FullChargeCapacityInmWh;
        }
      }
      if (other.ChargingMode != global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.ChargingModes.None) {
        ChargingMode = other.ChargingMode;
      }
      if (other.chargeRateInmW_ != null) {
        if (chargeRateInmW_ == null || other.ChargeRateInmW != 0) {
          ChargeRateInmW = other.ChargeRateInmW;
        }
      }
      if (other.dischargeRateInmW_ != null) {
        if (dischargeRateInmW_ == null || other.DischargeRateInmW != 0) {
          DischargeRateInmW = other.DischargeRateInmW;
        }
      }
      // Only other's active estimate is merged. If this holds the opposite case, the getter
      // returns null, a new Duration is made, and the setter switches the case, discarding the old
      // estimate.
      switch (other.EstimatedChargeDischargeTimeCase) {
        case EstimatedChargeDischargeTimeOneofCase.TimeToFull:
          if (TimeToFull == null) {
            TimeToFull = new global::Google.Protobuf.WellKnownTypes.Duration();
          }
          // Merges rather than replaces, so Duration fields that are zero in other keep this
          // message's values.
          TimeToFull.MergeFrom(other.TimeToFull);
          break;
        case EstimatedChargeDischargeTimeOneofCase.TimeToEmpty:
          if (TimeToEmpty == null) {
            TimeToEmpty = new global::Google.Protobuf.WellKnownTypes.Duration();
          }
          TimeToEmpty.MergeFrom(other.TimeToEmpty);
          break;
      }

      // UnknownFieldSet.MergeFrom returns the combined set, which must be stored back because this
      // side may start out null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to InternalMergeFrom through the parse-context path; fields already set are
      // merged into, not cleared first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of this message's input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed, including a known field number that arrives with an unexpected
            // wire type, is kept in _unknownFields instead of causing a failure.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            int? value = _single_temperatureInKelvin_codec.Read(ref input);
            // A decoded 0 does not overwrite a reading that is already set, matching
            // MergeFrom(other); on a fresh instance it is stored, so 0 reads back as 0 rather than
            // null.
            if (temperatureInKelvin_ == null || value != 0) {
              TemperatureInKelvin = value;
            }
            break;
          }
          case 18: {
            int? value = _single_voltageInmV_codec.Read(ref input);
            if (voltageInmV_ == null || value != 0) {
              VoltageInmV = value;
            }
            break;
          }
          case 26: {
            int? value = _single_currentInmA_codec.Read(ref input);
            if (currentInmA_ == null || value != 0) {
              CurrentInmA = value;
            }
            break;
          }
          case 34: {
            int? value = _single_currentChargePercentage_codec.Read(ref input);
            if (currentChargePercentage_ == null || value != 0) {
              CurrentChargePercentage = value;
            }
            break;
          }
          case 42: {
            int? value = _single_remainingCapacityInmAh_codec.Read(ref input);
            if (remainingCapacityInmAh_ == null || value != 0) {
              RemainingCapacityInmAh = value;
            }
            break;
          }
          case 50: {
            int? value = _single_remainingCapacityInmWh_codec.Read(ref input);
            if (remainingCapacityInmWh_ == null || value != 0) {
              RemainingCapacityInmWh = value;
            }
            break;
          }
          case 74: {
            int? value = _single_cycleCount_codec.Read(ref input);
            if (cycleCount_ == null || value != 0) {
              CycleCount = value;
            }
            break;
          }
          case 80: {
            // The enum number is cast without a range check, so a number with no named member is
            // kept as it is; a repeated tag simply overwrites, and an explicit 0 on the wire sets
            // the default.
            ChargeStatus = (global::Torritix.TechHub.Datatypes.PowerStatus) input.ReadEnum();
            break;
          }
          case 88: {
            Status = (global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.BatteryStatus) input.ReadEnum();
            break;
          }
          case 98: {
            uint? value = _single_manufacturerAccessCode_codec.Read(ref input);
            if (manufacturerAccessCode_ == null || value != 0) {
              ManufacturerAccessCode = value;
            }
            break;
          }
          case 106: {
            int? value = _single_fullChargeCapacityInmAh_codec.Read(ref input);
            if (fullChargeCapacityInmAh_ == null || value != 0) {
              FullChargeCapacityInmAh = value;
            }
            break;
          }
          case 114: {
            int? value = _single_fullChargeCapacityInmWh_codec.Read(ref input);
            if (fullChargeCapacityInmWh_ == null || value != 0) {
              FullChargeCapacityInmWh = value;
            }
            break;
          }
          case 120: {
            ChargingMode = (global::Torritix.TechHub.Datatypes.BatteryDynamicData.Types.ChargingModes) input.ReadEnum();
            break;
          }
          case 130: {
            int? value = _single_chargeRateInmW_codec.Read(ref input);
            if (chargeRateInmW_ == null || value != 0) {
              ChargeRateInmW = value;
            }
            break;
          }
          case 138: {
            int? value = _single_dischargeRateInmW_codec.Read(ref input);
            if (dischargeRateInmW_ == null || value != 0) {
              DischargeRateInmW = value;
            }
            break;
          }
          case 146: {
            // Starts from a fresh Duration and, if time to full is already active, folds the
            // current value in first, so a repeated field 18 merges onto the earlier value as
            // protobuf requires for message fields.
            global::Google.Protobuf.WellKnownTypes.Duration subBuilder = new global::Google.Protobuf.WellKnownTypes.Duration();
            if (estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToFull) {
              subBuilder.MergeFrom(TimeToFull);
            }
            // Reads the length-prefixed Duration body on top of whatever was copied in.
            input.ReadMessage(subBuilder);
            // Assigning through the setter switches the case, so a field 18 read after a field 19
            // replaces the time-to-empty estimate; the last estimate on the wire wins.
            TimeToFull = subBuilder;
            break;
          }
          case 154: {
            // Same handling for field 19, which in turn replaces an active time to full.
            global::Google.Protobuf.WellKnownTypes.Duration subBuilder = new global::Google.Protobuf.WellKnownTypes.Duration();
            if (estimatedChargeDischargeTimeCase_ == EstimatedChargeDischargeTimeOneofCase.TimeToEmpty) {
              subBuilder.MergeFrom(TimeToEmpty);
            }
            input.ReadMessage(subBuilder);
            TimeToEmpty = subBuilder;
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the BatteryDynamicData message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// These numbers are what the Status field carries on the wire; StatusUnknown (0) is the
      /// default and is never written.
      /// </summary>
      public enum BatteryStatus {
        [pbr::OriginalName("StatusUnknown")] StatusUnknown = 0,
        [pbr::OriginalName("OK")] Ok = 1,
        [pbr::OriginalName("Error")] Error = 2,
        [pbr::OriginalName("Degraded")] Degraded = 3,
        [pbr::OriginalName("Unknown")] Unknown = 4,
        [pbr::OriginalName("PredictFailure")] PredictFailure = 5,
        [pbr::OriginalName("Starting")] Starting = 6,
        [pbr::OriginalName("Stopping")] Stopping = 7,
        [pbr::OriginalName("Service")] Service = 8,
        [pbr::OriginalName("Stressed")] Stressed = 9,
        [pbr::OriginalName("NonRecover")] NonRecover = 10,
        [pbr::OriginalName("NoContact")] NoContact = 11,
        [pbr::OriginalName("LostComm")] LostComm = 12,
      }

      /// <summary>
      /// These numbers are what ChargingMode carries on the wire; None (0) is the default and is
      /// left out of the output.
      /// </summary>
      public enum ChargingModes {
        [pbr::OriginalName("None")] None = 0,
        [pbr::OriginalName("Charging")] Charging = 1,
        [pbr::OriginalName("Discharging")] Discharging = 2,
        [pbr::OriginalName("Dwell")] Dwell = 3,
      }
    }
    #endregion
  }
  #endregion
}

#endregion Designer generated code
