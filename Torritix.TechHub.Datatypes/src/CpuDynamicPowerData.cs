#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class CpuDynamicPowerData
    : pb::IMessage<CpuDynamicPowerData>
    , pb::IBufferMessage
    , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
{
    /// <summary>
    /// Assigned once by the static constructor and read by the Metadata initializer of every
    /// instance.
    /// </summary>
    private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata;

    /// <summary>
    /// Runs before any instance is created, so _metadata is already assigned when the Metadata
    /// initializer of the first instance reads it. The arguments are positional, so their order has
    /// to follow the parameter list of the CollectionDatatypeMetadata constructor; the two TimeSpan
    /// values are one day and one second, in that order.
    /// </summary>
    static CpuDynamicPowerData() {
      var metadata = new global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
          new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{8f131571-dd33-4c30-bdc8-8709144a81c9}"),
          "CpuDynamicPowerData",
          global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
          global::Torritix.TechHub.Sdk.Metadata.CommodityType.Cpu,
          "CpuPowerData.proto",
          global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
          global::Torritix.TechHub.Metadata.CollectionTrigger.Periodic,
          global::Torritix.TechHub.Metadata.Volatility.Volatile,
          global::System.TimeSpan.FromDays(1d),
          global::System.TimeSpan.FromSeconds(1d)) {
        Description = "CPU Dynamic Power Data",
      };
      _metadata = metadata;
    }

    /// <summary>
    /// Getter-only property filled from _metadata when each instance is constructed; it is how this
    /// class satisfies IMetadataProvider.
    /// </summary>
    public global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
        /// <summary>
        /// Member values are the numbers sent on the wire. OriginalName keeps the schema spelling,
        /// such as PROCHOT and VRThermAlert, which JSON formatting and parsing use in place of the
        /// C# names Prochot and VrthermAlert. Zero is NotSpecified, the value an unset enum holds.
        /// </summary>
        public enum CorePerfLimitReason {
          [pbr::OriginalName("NotSpecified")] NotSpecified = 0,
          [pbr::OriginalName("PROCHOT")] Prochot = 1,
          [pbr::OriginalName("ThermalEvent")] ThermalEvent = 2,
          [pbr::OriginalName("PackagePL1")] PackagePl1 = 3,
          [pbr::OriginalName("PackagePL2")] PackagePl2 = 4,
          [pbr::OriginalName("CorePowerLimiting")] [global::System.Obsolete]
 CorePowerLimiting = 5,
          [pbr::OriginalName("VRThermAlert")] VrthermAlert = 6,
          [pbr::OriginalName("MaxTurboLimit")] MaxTurboLimit = 7,
          [pbr::OriginalName("ElectricalDesignPoint")] [global::System.Obsolete]
 ElectricalDesignPoint = 8,
          [pbr::OriginalName("TurboTransitionAttenuation")] TurboTransitionAttenuation = 9,
          [pbr::OriginalName("ResidencyStateRegulation")] ResidencyStateRegulation = 10,
          [pbr::OriginalName("RunningAverageThermalLimit")] RunningAverageThermalLimit = 11,
          [pbr::OriginalName("VRThermDesignCurrent")] VrthermDesignCurrent = 12,
          [pbr::OriginalName("FullyIntegratedVoltageRegulatorThermDesignCurrent")] FullyIntegratedVoltageRegulatorThermDesignCurrent = 13,
          [pbr::OriginalName("TurboVelocityBoost")] TurboVelocityBoost = 14,
          [pbr::OriginalName("Other")] Other = 15,
        }

    }
    #region Static members

    /// <summary>
    /// The factory creates an empty message for each parse; the parser then merges the input bytes
    /// into that message through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<CpuDynamicPowerData> _parser = new pb::MessageParser<CpuDynamicPowerData>(() => new CpuDynamicPowerData());
    /// <summary>
    /// Holds fields read from input whose tag this class does not recognize. It stays null until
    /// the first such field arrives, and it is written back after the known fields, so these fields
    /// survive a read-then-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<CpuDynamicPowerData> Parser { get { return _parser; } }

    /// <summary>
    /// Finds this message's schema by position: index 8 is the ninth message type in the
    /// CpuPowerData file descriptor, so the index depends on the declaration order of messages in
    /// that file.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.TechHub.Datatypes.CpuPowerDataReflection.Descriptor.MessageTypes[8]; }
    }

    /// <summary>
    /// Explicit implementation that lets code holding only an IMessage reference reach the static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    #endregion

    #region Constructors

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CpuDynamicPowerData() {
      // Fields start null and the repeated list starts empty. OnConstruction is a partial hook,
      // and if no part of the class gives it a body, the compiler drops the call.
      OnConstruction();
    }

    /// <summary>
    /// Declared without a body; another part of this partial class may implement it to run setup on
    /// every construction, including copies, because the copy constructor chains to this().
    /// </summary>
    partial void OnConstruction();

    /// <summary>
    /// The limit-reason list gets its own copy and CState is copied through its own Clone, while
    /// the nullable scalars are value types and are copied by plain assignment.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CpuDynamicPowerData(CpuDynamicPowerData other) : this() {
      corePerfLimitReasons_ = other.corePerfLimitReasons_.Clone();
      belowMaximumEfficiencyFrequency_ = other.belowMaximumEfficiencyFrequency_;
      platformPower_ = other.platformPower_;
      iACorePower_ = other.iACorePower_;
      gTCorePower_ = other.gTCorePower_;
      packagePower_ = other.packagePower_;
      minimumPackagePowerLevel1_ = other.minimumPackagePowerLevel1_;
      maximumPackagePowerLevel1_ = other.maximumPackagePowerLevel1_;
      configurableTdpLevel1_ = other.configurableTdpLevel1_;
      tdpRatioLevel1InMHz_ = other.tdpRatioLevel1InMHz_;
      minimumPackagePowerLevel2_ = other.minimumPackagePowerLevel2_;
      maximumPackagePowerLevel2_ = other.maximumPackagePowerLevel2_;
      configurableTdpLevel2_ = other.configurableTdpLevel2_;
      tdpRatioLevel2InMHz_ = other.tdpRatioLevel2InMHz_;
      packagePowerLimit1_ = other.packagePowerLimit1_;
      packagePowerLimit2_ = other.packagePowerLimit2_;
      packagePowerLimit1Enabled_ = other.packagePowerLimit1Enabled_;
      packagePowerLimit2Enabled_ = other.packagePowerLimit2Enabled_;
      // A null CState stays null rather than becoming an empty message, so the copy writes and
      // compares the same way as the source.
      cState_ = other.cState_ != null ? other.cState_.Clone() : null;
      // Unknown fields are copied as well, so the clone re-emits the same unrecognized fields as
      // the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns a new instance through the copy constructor, so the result has its own limit-reason
    /// list and can be changed without touching this one.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CpuDynamicPowerData Clone() {
      return new CpuDynamicPowerData(this);
    }

    #endregion

    #region Fields
    /// <summary>
    /// Field 1 is written packed. The codec tag 10 is field number 1 shifted left three bits (8)
    /// plus wire type 2 for a length-delimited run that holds all the values as varints.
    /// </summary>
    public const int CorePerfLimitReasonsFieldNumber = 1;
    /// <summary>
    /// Values pass through a plain int cast, so a number on the wire that has no named member is
    /// kept as an unnamed enum value rather than dropped.
    /// </summary>
    private static readonly pb::FieldCodec<global::Torritix.TechHub.Datatypes.CpuDynamicPowerData.Types.CorePerfLimitReason> _repeated_corePerfLimitReasons_codec
        = pb::FieldCodec.ForEnum(10, x => (int) x, x => (global::Torritix.TechHub.Datatypes.CpuDynamicPowerData.Types.CorePerfLimitReason) x);
    /// <summary>
    /// Readonly and never null; callers add and remove entries through the property, and an empty
    /// list writes nothing.
    /// </summary>
    private readonly pbc::RepeatedField<global::Torritix.TechHub.Datatypes.CpuDynamicPowerData.Types.CorePerfLimitReason> corePerfLimitReasons_ = new pbc::RepeatedField<global::Torritix.TechHub.Datatypes.CpuDynamicPowerData.Types.CorePerfLimitReason>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Torritix.TechHub.Datatypes.CpuDynamicPowerData.Types.CorePerfLimitReason> CorePerfLimitReasons {
      get { return corePerfLimitReasons_; }
    }

    /// <summary>
    /// Field 2 is obsolete but is still read, written, compared and merged like the others. Its tag
    /// 18 is 2 × 8 plus wire type 2, because the bool travels inside a wrapper message rather than
    /// as a bare varint.
    /// </summary>
    public const int BelowMaximumEfficiencyFrequencyFieldNumber = 2;
    /// <summary>
    /// The wrapper codec keeps null and false apart on the wire: null is omitted entirely, while
    /// false is still written as an empty wrapper, so a field set to false and an unset field stay
    /// distinguishable after a round trip.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_belowMaximumEfficiencyFrequency_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
    private bool? belowMaximumEfficiencyFrequency_;
    [global::System.Obsolete]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? BelowMaximumEfficiencyFrequency {
      get { return belowMaximumEfficiencyFrequency_; }
      set {
        belowMaximumEfficiencyFrequency_ = value;
      }
    }

    public const int PlatformPowerFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 (3 × 8 = 24) plus wire type 2; each wrapper field below follows the same
    /// pattern, with the tag rising by 8 for each field number.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_platformPower_codec = pb::FieldCodec.ForStructWrapper<float>(26);
    /// <summary>
    /// Null means no reading was recorded; a reading of 0 is a real value and is still sent.
    /// </summary>
    private float? platformPower_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? PlatformPower {
      get { return platformPower_; }
      set {
        platformPower_ = value;
      }
    }

    public const int IACorePowerFieldNumber = 4;
    private static readonly pb::FieldCodec<float?> _single_iACorePower_codec = pb::FieldCodec.ForStructWrapper<float>(34);
    private float? iACorePower_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? IACorePower {
      get { return iACorePower_; }
      set {
        iACorePower_ = value;
      }
    }

    public const int GTCorePowerFieldNumber = 5;
    private static readonly pb::FieldCodec<float?> _single_gTCorePower_codec = pb::FieldCodec.ForStructWrapper<float>(42);
    private float? gTCorePower_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? GTCorePower {
      get { return gTCorePower_; }
      set {
        gTCorePower_ = value;
      }
    }

    public const int PackagePowerFieldNumber = 6;
    private static readonly pb::FieldCodec<float?> _single_packagePower_codec = pb::FieldCodec.ForStructWrapper<float>(50);
    private float? packagePower_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? PackagePower {
      get { return packagePower_; }
      set {
        packagePower_ = value;
      }
    }

    /// <summary>
    /// The level 1 and level 2 values form two parallel groups, fields 7 to 10 and 11 to 14, each
    /// laid out as three floats followed by a uint.
    /// </summary>
    public const int MinimumPackagePowerLevel1FieldNumber = 7;
    private static readonly pb::FieldCodec<float?> _single_minimumPackagePowerLevel1_codec = pb::FieldCodec.ForStructWrapper<float>(58);
    private float? minimumPackagePowerLevel1_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? MinimumPackagePowerLevel1 {
      get { return minimumPackagePowerLevel1_; }
      set {
        minimumPackagePowerLevel1_ = value;
      }
    }

    public const int MaximumPackagePowerLevel1FieldNumber = 8;
    private static readonly pb::FieldCodec<float?> _single_maximumPackagePowerLevel1_codec = pb::FieldCodec.ForStructWrapper<float>(66);
    private float? maximumPackagePowerLevel1_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? MaximumPackagePowerLevel1 {
      get { return maximumPackagePowerLevel1_; }
      set {
        maximumPackagePowerLevel1_ = value;
      }
    }

    public const int ConfigurableTdpLevel1FieldNumber = 9;
    private static readonly pb::FieldCodec<float?> _single_configurableTdpLevel1_codec = pb::FieldCodec.ForStructWrapper<float>(74);
    private float? configurableTdpLevel1_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? ConfigurableTdpLevel1 {
      get { return configurableTdpLevel1_; }
      set {
        configurableTdpLevel1_ = value;
      }
    }

    public const int TdpRatioLevel1InMHzFieldNumber = 10;
    /// <summary>
    /// Uses a uint wrapper instead of a float one; the tag 82 is field 10 × 8 + 2.
    /// </summary>
    private static readonly pb::FieldCodec<uint?> _single_tdpRatioLevel1InMHz_codec = pb::FieldCodec.ForStructWrapper<uint>(82);
    private uint? tdpRatioLevel1InMHz_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? TdpRatioLevel1InMHz {
      get { return tdpRatioLevel1InMHz_; }
      set {
        tdpRatioLevel1InMHz_ = value;
      }
    }

    public const int MinimumPackagePowerLevel2FieldNumber = 11;
    private static readonly pb::FieldCodec<float?> _single_minimumPackagePowerLevel2_codec = pb::FieldCodec.ForStructWrapper<float>(90);
    private float? minimumPackagePowerLevel2_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? MinimumPackagePowerLevel2 {
      get { return minimumPackagePowerLevel2_; }
      set {
        minimumPackagePowerLevel2_ = value;
      }
    }

    public const int MaximumPackagePowerLevel2FieldNumber = 12;
    private static readonly pb::FieldCodec<float?> _single_maximumPackagePowerLevel2_codec = pb::FieldCodec.ForStructWrapper<float>(98);
    private float? maximumPackagePowerLevel2_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? MaximumPackagePowerLevel2 {
      get { return maximumPackagePowerLevel2_; }
      set {
        maximumPackagePowerLevel2_ = value;
      }
    }

    public const int ConfigurableTdpLevel2FieldNumber = 13;
    private static readonly pb::FieldCodec<float?> _single_configurableTdpLevel2_codec = pb::FieldCodec.ForStructWrapper<float>(106);
    private float? configurableTdpLevel2_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? ConfigurableTdpLevel2 {
      get { return configurableTdpLevel2_; }
      set {
        configurableTdpLevel2_ = value;
      }
    }

    public const int TdpRatioLevel2InMHzFieldNumber = 14;
    private static readonly pb::FieldCodec<uint?> _single_tdpRatioLevel2InMHz_codec = pb::FieldCodec.ForStructWrapper<uint>(114);
    private uint? tdpRatioLevel2InMHz_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? TdpRatioLevel2InMHz {
      get { return tdpRatioLevel2InMHz_; }
      set {
        tdpRatioLevel2InMHz_ = value;
      }
    }

    /// <summary>
    /// Fields 15 and 16 hold the two limit values, and fields 17 and 18 hold their enabled flags.
    /// Nothing here checks them against each other, so a limit can be set while its flag is null or
    /// false.
    /// </summary>
    public const int PackagePowerLimit1FieldNumber = 15;
    private static readonly pb::FieldCodec<float?> _single_packagePowerLimit1_codec = pb::FieldCodec.ForStructWrapper<float>(122);
    private float? packagePowerLimit1_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? PackagePowerLimit1 {
      get { return packagePowerLimit1_; }
      set {
        packagePowerLimit1_ = value;
      }
    }

    public const int PackagePowerLimit2FieldNumber = 16;
    /// <summary>
    /// Field 16 is the first field above 15, so its tag 130 no longer fits in one varint byte; the
    /// codec writes both tag bytes, whereas the two tag bytes for CState are written by hand.
    /// </summary>
    private static readonly pb::FieldCodec<float?> _single_packagePowerLimit2_codec = pb::FieldCodec.ForStructWrapper<float>(130);
    private float? packagePowerLimit2_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float? PackagePowerLimit2 {
      get { return packagePowerLimit2_; }
      set {
        packagePowerLimit2_ = value;
      }
    }

    public const int PackagePowerLimit1EnabledFieldNumber = 17;
    private static readonly pb::FieldCodec<bool?> _single_packagePowerLimit1Enabled_codec = pb::FieldCodec.ForStructWrapper<bool>(138);
    private bool? packagePowerLimit1Enabled_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? PackagePowerLimit1Enabled {
      get { return packagePowerLimit1Enabled_; }
      set {
        packagePowerLimit1Enabled_ = value;
      }
    }

    public const int PackagePowerLimit2EnabledFieldNumber = 18;
    private static readonly pb::FieldCodec<bool?> _single_packagePowerLimit2Enabled_codec = pb::FieldCodec.ForStructWrapper<bool>(146);
    private bool? packagePowerLimit2Enabled_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? PackagePowerLimit2Enabled {
      get { return packagePowerLimit2Enabled_; }
      set {
        packagePowerLimit2Enabled_ = value;
      }
    }

    /// <summary>
    /// Field 19 holds a nested message. Unlike the wrapper fields it is a reference type with no
    /// codec, so InternalWriteTo, CalculateSize and InternalMergeFrom each handle it explicitly.
    /// </summary>
    public const int CStateFieldNumber = 19;
    private global::Torritix.TechHub.Datatypes.CState cState_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.Datatypes.CState CState {
      get { return cState_; }
      // Stores the given reference, so later changes to that object show up in this message;
      // assigning null removes the field from output.
      set {
        cState_ = value;
      }
    }

    #endregion

    #region Equals

    /// <summary>
    /// An argument of any other type becomes null through the as-cast and so compares unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as CpuDynamicPowerData);
    }

    /// <summary>
    /// Compares field by field in field-number order and stops at the first difference. Floats go
    /// through the bitwise comparer, so two NaN readings with the same bits are equal while 0 and
    /// -0 differ, matching how GetHashCode treats them. Nullable comparisons treat null as equal
    /// only to null, so an unset field never equals a field set to 0 or false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(CpuDynamicPowerData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // List equality is order-sensitive: [Prochot, ThermalEvent] and [ThermalEvent, Prochot] are
      // unequal.
      if(!corePerfLimitReasons_.Equals(other.corePerfLimitReasons_)) return false;
      if (BelowMaximumEfficiencyFrequency != other.BelowMaximumEfficiencyFrequency) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(PlatformPower, other.PlatformPower)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(IACorePower, other.IACorePower)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(GTCorePower, other.GTCorePower)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(PackagePower, other.PackagePower)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(MinimumPackagePowerLevel1, other.MinimumPackagePowerLevel1)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(MaximumPackagePowerLevel1, other.MaximumPackagePowerLevel1)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(ConfigurableTdpLevel1, other.ConfigurableTdpLevel1)) return false;
      if (TdpRatioLevel1InMHz != other.TdpRatioLevel1InMHz) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(MinimumPackagePowerLevel2, other.MinimumPackagePowerLevel2)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(MaximumPackagePowerLevel2, other.MaximumPackagePowerLevel2)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(ConfigurableTdpLevel2, other.ConfigurableTdpLevel2)) return false;
      if (TdpRatioLevel2InMHz != other.TdpRatioLevel2InMHz) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(PackagePowerLimit1, other.PackagePowerLimit1)) return false;
      if(!pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(PackagePowerLimit2, other.PackagePowerLimit2)) return false;
      if (PackagePowerLimit1Enabled != other.PackagePowerLimit1Enabled) return false;
      if (PackagePowerLimit2Enabled != other.PackagePowerLimit2Enabled) return false;
      // object.Equals handles a null on either side before it calls CState's own Equals.
      if (!object.Equals(CState, other.CState)) return false;
      // Unknown fields count as well, so two messages that differ only in unrecognized fields are
      // unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each set field, skipping nulls; because XOR ignores
    /// order, only the set of terms matters. Each float term uses the same bitwise comparer as
    /// Equals, so messages that Equals calls equal produce equal hashes. The list hash is always
    /// included, even when the list is empty.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= corePerfLimitReasons_.GetHashCode();
      if (belowMaximumEfficiencyFrequency_ != null) hash ^= BelowMaximumEfficiencyFrequency.GetHashCode();
      if (platformPower_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(PlatformPower);
      if (iACorePower_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(IACorePower);
      if (gTCorePower_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(GTCorePower);
      if (packagePower_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(PackagePower);
      if (minimumPackagePowerLevel1_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(MinimumPackagePowerLevel1);
      if (maximumPackagePowerLevel1_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(MaximumPackagePowerLevel1);
      if (configurableTdpLevel1_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(ConfigurableTdpLevel1);
      if (tdpRatioLevel1InMHz_ != null) hash ^= TdpRatioLevel1InMHz.GetHashCode();
      if (minimumPackagePowerLevel2_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(MinimumPackagePowerLevel2);
      if (maximumPackagePowerLevel2_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(MaximumPackagePowerLevel2);
      if (configurableTdpLevel2_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(ConfigurableTdpLevel2);
      if (tdpRatioLevel2InMHz_ != null) hash ^= TdpRatioLevel2InMHz.GetHashCode();
      if (packagePowerLimit1_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(PackagePowerLimit1);
      if (packagePowerLimit2_ != null) hash ^= pbc::ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(PackagePowerLimit2);
      if (packagePowerLimit1Enabled_ != null) hash ^= PackagePowerLimit1Enabled.GetHashCode();
      if (packagePowerLimit2Enabled_ != null) hash ^= PackagePowerLimit2Enabled.GetHashCode();
      if (cState_ != null) hash ^= CState.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }
    #endregion

    #region ToString and WriteTo (protobuf)

    /// <summary>
    /// Renders the message as JSON text for debugging, with enum values in their OriginalName
    /// spelling; the DebuggerDisplay attribute on the class shows this same string.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Passes the message to the stream, which calls back into InternalWriteTo with a write
    /// context; callers use this method rather than the explicit interface method.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Emits set fields in ascending field number, then the saved unknown fields. Each null check
    /// here matches one in CalculateSize; if the two disagree, the length prefix that an enclosing
    /// message writes for this one would not match the bytes that follow it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // An empty list writes nothing; otherwise it writes tag 10, a byte length, and then the
      // values.
      corePerfLimitReasons_.WriteTo(ref output, _repeated_corePerfLimitReasons_codec);
      if (belowMaximumEfficiencyFrequency_ != null) {
        _single_belowMaximumEfficiencyFrequency_codec.WriteTagAndValue(ref output, BelowMaximumEfficiencyFrequency);
      }
      if (platformPower_ != null) {
        _single_platformPower_codec.WriteTagAndValue(ref output, PlatformPower);
      }
      if (iACorePower_ != null) {
        _single_iACorePower_codec.WriteTagAndValue(ref output, IACorePower);
      }
      if (gTCorePower_ != null) {
        _single_gTCorePower_codec.WriteTagAndValue(ref output, GTCorePower);
      }
      if (packagePower_ != null) {
        _single_packagePower_codec.WriteTagAndValue(ref output, PackagePower);
      }
      if (minimumPackagePowerLevel1_ != null) {
        _single_minimumPackagePowerLevel1_codec.WriteTagAndValue(ref output, MinimumPackagePowerLevel1);
      }
      if (maximumPackagePowerLevel1_ != null) {
        _single_maximumPackagePowerLevel1_codec.WriteTagAndValue(ref output, MaximumPackagePowerLevel1);
      }
      if (configurableTdpLevel1_ != null) {
        _single_configurableTdpLevel1_codec.WriteTagAndValue(ref output, ConfigurableTdpLevel1);
      }
      if (tdpRatioLevel1InMHz_ != null) {
        _single_tdpRatioLevel1InMHz_codec.WriteTagAndValue(ref output, TdpRatioLevel1InMHz);
      }
      if (minimumPackagePowerLevel2_ != null) {
        _single_minimumPackagePowerLevel2_codec.WriteTagAndValue(ref output, MinimumPackagePowerLevel2);
      }
      if (maximumPackagePowerLevel2_ != null) {
        _single_maximumPackagePowerLevel2_codec.WriteTagAndValue(ref output, MaximumPackagePowerLevel2);
      }
      if (configurableTdpLevel2_ != null) {
        _single_configurableTdpLevel2_codec.WriteTagAndValue(ref output, ConfigurableTdpLevel2);
      }
      if (tdpRatioLevel2InMHz_ != null) {
        _single_tdpRatioLevel2InMHz_codec.WriteTagAndValue(ref output, TdpRatioLevel2InMHz);
      }
      if (packagePowerLimit1_ != null) {
        _single_packagePowerLimit1_codec.WriteTagAndValue(ref output, PackagePowerLimit1);
      }
      if (packagePowerLimit2_ != null) {
        _single_packagePowerLimit2_codec.WriteTagAndValue(ref output, PackagePowerLimit2);
      }
      if (packagePowerLimit1Enabled_ != null) {
        _single_packagePowerLimit1Enabled_codec.WriteTagAndValue(ref output, PackagePowerLimit1Enabled);
      }
      if (packagePowerLimit2Enabled_ != null) {
        _single_packagePowerLimit2Enabled_codec.WriteTagAndValue(ref output, PackagePowerLimit2Enabled);
      }
      if (cState_ != null) {
        // Tag for field 19 with wire type 2 is 19 × 8 + 2 = 154. That is above 127, so it is
        // encoded as the two varint bytes 154 and 1 (0x9A, 0x01). WriteMessage then writes
        // CState's length followed by its bytes.
        output.WriteRawTag(154, 1);
        output.WriteMessage(CState);
      }
      // Unknown fields are written after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    #endregion

    #region Size Calculation

    /// <summary>
    /// Must return exactly the number of bytes InternalWriteTo produces, because length-prefixed
    /// writers and enclosing messages size the output before writing it. Each branch skips the same
    /// null fields that the writer skips.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += corePerfLimitReasons_.CalculateSize(_repeated_corePerfLimitReasons_codec);
      if (belowMaximumEfficiencyFrequency_ != null) {
        size += _single_belowMaximumEfficiencyFrequency_codec.CalculateSizeWithTag(BelowMaximumEfficiencyFrequency);
      }
      if (platformPower_ != null) {
        size += _single_platformPower_codec.CalculateSizeWithTag(PlatformPower);
      }
      if (iACorePower_ != null) {
        size += _single_iACorePower_codec.CalculateSizeWithTag(IACorePower);
      }
      if (gTCorePower_ != null) {
        size += _single_gTCorePower_codec.CalculateSizeWithTag(GTCorePower);
      }
      if (packagePower_ != null) {
        size += _single_packagePower_codec.CalculateSizeWithTag(PackagePower);
      }
      if (minimumPackagePowerLevel1_ != null) {
        size += _single_minimumPackagePowerLevel1_codec.CalculateSizeWithTag(MinimumPackagePowerLevel1);
      }
      if (maximumPackagePowerLevel1_ != null) {
        size += _single_maximumPackagePowerLevel1_codec.CalculateSizeWithTag(MaximumPackagePowerLevel1);
      }
      if (configurableTdpLevel1_ != null) {
        size += _single_configurableTdpLevel1_codec.CalculateSizeWithTag(ConfigurableTdpLevel1);
      }
      if (tdpRatioLevel1InMHz_ != null) {
        size += _single_tdpRatioLevel1InMHz_codec.CalculateSizeWithTag(TdpRatioLevel1InMHz);
      }
      if (minimumPackagePowerLevel2_ != null) {
        size += _single_minimumPackagePowerLevel2_codec.CalculateSizeWithTag(MinimumPackagePowerLevel2);
      }
      if (maximumPackagePowerLevel2_ != null) {
        size += _single_maximumPackagePowerLevel2_codec.CalculateSizeWithTag(MaximumPackagePowerLevel2);
      }
      if (configurableTdpLevel2_ != null) {
        size += _single_configurableTdpLevel2_codec.CalculateSizeWithTag(ConfigurableTdpLevel2);
      }
      if (tdpRatioLevel2InMHz_ != null) {
        size += _single_tdpRatioLevel2InMHz_codec.CalculateSizeWithTag(TdpRatioLevel2InMHz);
      }
      if (packagePowerLimit1_ != null) {
        size += _single_packagePowerLimit1_codec.CalculateSizeWithTag(PackagePowerLimit1);
      }
      if (packagePowerLimit2_ != null) {
        size += _single_packagePowerLimit2_codec.CalculateSizeWithTag(PackagePowerLimit2);
      }
      if (packagePowerLimit1Enabled_ != null) {
        size += _single_packagePowerLimit1Enabled_codec.CalculateSizeWithTag(PackagePowerLimit1Enabled);
      }
      if (packagePowerLimit2Enabled_ != null) {
        size += _single_packagePowerLimit2Enabled_codec.CalculateSizeWithTag(PackagePowerLimit2Enabled);
      }
      if (cState_ != null) {
        // The 2 counts the two tag bytes 154 and 1 written in InternalWriteTo; ComputeMessageSize
        // adds CState's length prefix and its own size.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(CState);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    #endregion

    #region MergeFrom

    /// <summary>
    /// Copies onto this message the fields that other has set. The limit-reason list is appended
    /// rather than replaced, set scalars overwrite under the zero rule below, CState is merged
    /// recursively, and fields that other leaves null change nothing here. A null other is ignored.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CpuDynamicPowerData other) {
      if (other == null) {
        return;
      }
      // Appends rather than replaces: merging [Prochot] into a message holding [ThermalEvent]
      // gives [ThermalEvent, Prochot], and duplicate entries are kept.
      corePerfLimitReasons_.Add(other.corePerfLimitReasons_);
      if (other.belowMaximumEfficiencyFrequency_ != null) {
        // A false from other only fills an empty slot and never overwrites an existing value:
        // this=true with other=false stays true, while this=null with other=false becomes false.
        if (belowMaximumEfficiencyFrequency_ == null || other.BelowMaximumEfficiencyFrequency != false) {
          BelowMaximumEfficiencyFrequency = other.BelowMaximumEfficiencyFrequency;
        }
      }
      if (other.platformPower_ != null) {
        // The same rule applies to numbers: this=5 with other=0 keeps 5, this=5 with other=7 gives
        // 7, and this=null with other=0 gives 0. Every float, uint and bool field below follows
        // this pattern.
        if (platformPower_ == null || other.PlatformPower != 0F) {
          PlatformPower = other.PlatformPower;
        }
      }
      if (other.iACorePower_ != null) {
        if (iACorePower_ == null || other.IACorePower != 0F) {
          IACorePower = other.IACorePower;
        }
      }
      if (other.gTCorePower_ != null) {
        if (gTCorePower_ == null || other.GTCorePower != 0F) {
          GTCorePower = other.GTCorePower;
        }
      }
      if (other.packagePower_ != null) {
        if (packagePower_ == null || other.PackagePower != 0F) {
          PackagePower = other.PackagePower;
        }
      }
      if (other.minimumPackagePowerLevel1_ != null) {
        if (minimumPackagePowerLevel1_ == null || other.MinimumPackagePowerLevel1 != 0F) {
          MinimumPackagePowerLevel1 = other.MinimumPackagePowerLevel1;
        }
      }
      if (other.maximumPackagePowerLevel1_ != null) {
        if (maximumPackagePowerLevel1_ == null || other.MaximumPackagePowerLevel1 != 0F) {
          MaximumPackagePowerLevel1 = other.MaximumPackagePowerLevel1;
        }
      }
      if (other.configurableTdpLevel1_ != null) {
        if (configurableTdpLevel1_ == null || other.ConfigurableTdpLevel1 != 0F) {
          ConfigurableTdpLevel1 = other.ConfigurableTdpLevel1;
        }
      }
      if (other.tdpRatioLevel1InMHz_ != null) {
        // For the uint fields the test is against integer 0, so this=24 with other=0 keeps 24.
        if (tdpRatioLevel1InMHz_ == null || other.TdpRatioLevel1InMHz != 0) {
          TdpRatioLevel1InMHz = other.TdpRatioLevel1InMHz;
        }
      }
      if (other.minimumPackagePowerLevel2_ != null) {
        if (minimumPackagePowerLevel2_ == null || other.MinimumPackagePowerLevel2 != 0F) {
          MinimumPackagePowerLevel2 = other.MinimumPackagePowerLevel2;
        }
      }
      if (other.maximumPackagePowerLevel2_ != null) {
        if (maximumPackagePowerLevel2_ == null || other.MaximumPackagePowerLevel2 != 0F) {
          MaximumPackagePowerLevel2 = other.MaximumPackagePowerLevel2;
        }
      }
      if (other.configurableTdpLevel2_ != null) {
        if (configurableTdpLevel2_ == null || other.ConfigurableTdpLevel2 != 0F) {
          ConfigurableTdpLevel2 = other.ConfigurableTdpLevel2;
        }
      }
      if (other.tdpRatioLevel2InMHz_ != null) {
        if (tdpRatioLevel2InMHz_ == null || other.TdpRatioLevel2InMHz != 0) {
          TdpRatioLevel2InMHz = other.TdpRatioLevel2InMHz;
        }
      }
      if (other.packagePowerLimit1_ != null) {
        if (packagePowerLimit1_ == null || other.PackagePowerLimit1 != 0F) {
          PackagePowerLimit1 = other.PackagePowerLimit1;
        }
      }
      if (other.packagePowerLimit2_ != null) {
        if (packagePowerLimit2_ == null || other.PackagePowerLimit2 != 0F) {
          PackagePowerLimit2 = other.PackagePowerLimit2;
        }
      }
      if (other.packagePowerLimit1Enabled_ != null) {
        if (packagePowerLimit1Enabled_ == null || other.PackagePowerLimit1Enabled != false) {
          PackagePowerLimit1Enabled = other.PackagePowerLimit1Enabled;
        }
      }
      if (other.packagePowerLimit2Enabled_ != null) {
        if (packagePowerLimit2Enabled_ == null || other.PackagePowerLimit2Enabled != false) {
          PackagePowerLimit2Enabled = other.PackagePowerLimit2Enabled;
        }
      }
      // CState is merged into rather than replaced, so an existing instance keeps the fields that
      // other's CState leaves unset. When this side has none, a new empty one is created first and
      // other's fields are merged into it, so other's instance is never shared.
      if (other.cState_ != null) {
        if (cState_ == null) {
          CState = new global::Torritix.TechHub.Datatypes.CState();
        }
        CState.MergeFrom(other.CState);
      }
      // Unknown fields from other are merged into this message's set as well, so they survive the
      // merge.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Hands off to InternalMergeFrom. Values already present are merged into rather than cleared,
    /// so parse into a fresh message to get only the input's contents.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tag by tag until ReadTag returns 0, which marks the end of the input or of this
    /// embedded message. Each known tag is the field number times 8 plus the wire type. Any other
    /// tag, including a known field sent with a different wire type, such as 29 for field 3 with
    /// wire type 5, goes to _unknownFields. Empty input leaves every field null and the list empty.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognized fields are stored rather than rejected, so WriteTo can send them on
            // unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;

          // Both encodings of field 1 are accepted: 10 is the packed form (wire type 2, one
          // length-delimited run) and 8 is the unpacked form (wire type 0, one value per tag).
          // AddEntriesFrom appends, so repeated occurrences accumulate.
          case 10:
          case 8: {
            corePerfLimitReasons_.AddEntriesFrom(ref input, _repeated_corePerfLimitReasons_codec);
            break;
          }
          case 18: {
            bool? value = _single_belowMaximumEfficiencyFrequency_codec.Read(ref input);
            // Same rule as MergeFrom: a later false on the wire fills an unset field but does not
            // overwrite an earlier value, so input holding field 2 twice, first true and then
            // false, ends with true.
            if (belowMaximumEfficiencyFrequency_ == null || value != false) {
              BelowMaximumEfficiencyFrequency = value;
            }
            break;
          }
          case 26: {
            float? value = _single_platformPower_codec.Read(ref input);
            // A zero is stored only when the field is still unset, so bytes holding field 3 as 4.5
            // and then as 0 leave PlatformPower at 4.5. The float, uint and bool cases below
            // repeat this rule.
            if (platformPower_ == null || value != 0F) {
              PlatformPower = value;
            }
            break;
          }
          case 34: {
            float? value = _single_iACorePower_codec.Read(ref input);
            if (iACorePower_ == null || value != 0F) {
              IACorePower = value;
            }
            break;
          }
          case 42: {
            float? value = _single_gTCorePower_codec.Read(ref input);
            if (gTCorePower_ == null || value != 0F) {
              GTCorePower = value;
            }
            break;
          }
          case 50: {
            float? value = _single_packagePower_codec.Read(ref input);
            if (packagePower_ == null || value != 0F) {
              PackagePower = value;
            }
            break;
          }
          case 58: {
            float? value = _single_minimumPackagePowerLevel1_codec.Read(ref input);
            if (minimumPackagePowerLevel1_ == null || value != 0F) {
              MinimumPackagePowerLevel1 = value;
            }
            break;
          }
          case 66: {
            float? value = _single_maximumPackagePowerLevel1_codec.Read(ref input);
            if (maximumPackagePowerLevel1_ == null || value != 0F) {
              MaximumPackagePowerLevel1 = value;
            }
            break;
          }
          case 74: {
            float? value = _single_configurableTdpLevel1_codec.Read(ref input);
            if (configurableTdpLevel1_ == null || value != 0F) {
              ConfigurableTdpLevel1 = value;
            }
            break;
          }
          case 82: {
            uint? value = _single_tdpRatioLevel1InMHz_codec.Read(ref input);
            if (tdpRatioLevel1InMHz_ == null || value != 0) {
              TdpRatioLevel1InMHz = value;
            }
            break;
          }
          case 90: {
            float? value = _single_minimumPackagePowerLevel2_codec.Read(ref input);
            if (minimumPackagePowerLevel2_ == null || value != 0F) {
              MinimumPackagePowerLevel2 = value;
            }
            break;
          }
          case 98: {
            float? value = _single_maximumPackagePowerLevel2_codec.Read(ref input);
            if (maximumPackagePowerLevel2_ == null || value != 0F) {
              MaximumPackagePowerLevel2 = value;
            }
            break;
          }
          case 106: {
            float? value = _single_configurableTdpLevel2_codec.Read(ref input);
            if (configurableTdpLevel2_ == null || value != 0F) {
              ConfigurableTdpLevel2 = value;
            }
            break;
          }
          case 114: {
            uint? value = _single_tdpRatioLevel2InMHz_codec.Read(ref input);
            if (tdpRatioLevel2InMHz_ == null || value != 0) {
              TdpRatioLevel2InMHz = value;
            }
            break;
          }
          case 122: {
            float? value = _single_packagePowerLimit1_codec.Read(ref input);
            if (packagePowerLimit1_ == null || value != 0F) {
              PackagePowerLimit1 = value;
            }
            break;
          }
          case 130: {
            float? value = _single_packagePowerLimit2_codec.Read(ref input);
            if (packagePowerLimit2_ == null || value != 0F) {
              PackagePowerLimit2 = value;
            }
            break;
          }
          case 138: {
            bool? value = _single_packagePowerLimit1Enabled_codec.Read(ref input);
            if (packagePowerLimit1Enabled_ == null || value != false) {
              PackagePowerLimit1Enabled = value;
            }
            break;
          }
          case 146: {
            bool? value = _single_packagePowerLimit2Enabled_codec.Read(ref input);
            if (packagePowerLimit2Enabled_ == null || value != false) {
              PackagePowerLimit2Enabled = value;
            }
            break;
          }
          case 154: {
            // An existing CState is merged into, so two occurrences of field 19 in the input
            // combine rather than the second replacing the first.
            if (cState_ == null) {
              CState = new global::Torritix.TechHub.Datatypes.CState();
            }
            input.ReadMessage(CState);
            break;
          }
        }
      }
    }
    #endregion
}

#endregion Messages

}
#endregion Designer generated code
