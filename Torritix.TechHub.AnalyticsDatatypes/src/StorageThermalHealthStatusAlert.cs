using System;
using System.Collections.Generic;
using System.Diagnostics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
namespace Torritix.TechHub.AnalyticsDatatypes;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class StorageThermalHealthStatusAlert : IMessage<StorageThermalHealthStatusAlert>, IEquatable<StorageThermalHealthStatusAlert>, IDeepCloneable<StorageThermalHealthStatusAlert>, IBufferMessage, IMetadataProvider<AlertDatatypeMetadata>
{
    private static readonly MessageParser<StorageThermalHealthStatusAlert> _parser = new MessageParser<StorageThermalHealthStatusAlert>(() => new StorageThermalHealthStatusAlert());
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageParser<StorageThermalHealthStatusAlert> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor
    {
        get { return StorageAlertReflection.Descriptor.MessageTypes[14]; }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StorageThermalHealthStatusAlert()
    {
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StorageThermalHealthStatusAlert(StorageThermalHealthStatusAlert other) : this()
    {
        Eppid = other.Eppid;
        statusLevel_ = other.statusLevel_;
        CurrentCompositeTemperature = other.CurrentCompositeTemperature;
        WeeklyPowerOnHours = other.WeeklyPowerOnHours;
        WeeklyTotalTimeForThermalMgmtTemperature1 = other.WeeklyTotalTimeForThermalMgmtTemperature1;
        WeeklyTotalTimeForThermalMgmtTemperature2 = other.WeeklyTotalTimeForThermalMgmtTemperature2;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StorageThermalHealthStatusAlert Clone()
    {
        return new StorageThermalHealthStatusAlert(this);
    }

    /// <summary>Field number for the "Eppid" field.</summary>
    public const int EppidFieldNumber = 1;
    private static readonly FieldCodec<string> _single_eppid_codec = FieldCodec.ForClassWrapper<string>(10);
    private string eppid_;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Eppid
    {
        get { return eppid_; }
        set { eppid_ = value; }
    }

    /// <summary>Field number for the "StatusLevel" field.</summary>
    public const int StatusLevelFieldNumber = 2;
    private HealthStatusLevel statusLevel_;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HealthStatusLevel StatusLevel
    {
        get { return statusLevel_; }
        set { statusLevel_ = value; }
    }

    /// <summary>Field number for the "CurrentCompositeTemperature" field.</summary>
    public const int CurrentCompositeTemperatureFieldNumber = 3;
    private static readonly FieldCodec<int?> _single_currentCompositeTemperature_codec = FieldCodec.ForStructWrapper<int>(26);
    private int? currentCompositeTemperature_;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? CurrentCompositeTemperature
    {
        get { return currentCompositeTemperature_; }
        set { currentCompositeTemperature_ = value; }
    }

    /// <summary>Field number for the "WeeklyPowerOnHours" field.</summary>
    public const int WeeklyPowerOnHoursFieldNumber = 4;
    private static readonly FieldCodec<uint?> _single_weeklyPowerOnHours_codec = FieldCodec.ForStructWrapper<uint>(34);
    private uint? weeklyPowerOnHours_;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? WeeklyPowerOnHours
    {
        get { return weeklyPowerOnHours_; }
        set { weeklyPowerOnHours_ = value; }
    }

    /// <summary>Field number for the "WeeklyTotalTimeForThermalMgmtTemperature1" field.</summary>
    public const int WeeklyTotalTimeForThermalMgmtTemperature1FieldNumber = 5;
    private static readonly FieldCodec<uint?> _single_weeklyTotalTimeForThermalMgmtTemperature1_codec = FieldCodec.ForStructWrapper<uint>(42);
    private uint? weeklyTotalTimeForThermalMgmtTemperature1_;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? WeeklyTotalTimeForThermalMgmtTemperature1
    {
        get { return weeklyTotalTimeForThermalMgmtTemperature1_; }
        set { weeklyTotalTimeForThermalMgmtTemperature1_ = value; }
    }

    /// <summary>Field number for the "WeeklyTotalTimeForThermalMgmtTemperature2" field.</summary>
    public const int WeeklyTotalTimeForThermalMgmtTemperature2FieldNumber = 6;
    private static readonly FieldCodec<uint?> _single_weeklyTotalTimeForThermalMgmtTemperature2_codec = FieldCodec.ForStructWrapper<uint>(50);
    private uint? weeklyTotalTimeForThermalMgmtTemperature2_;
    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint? WeeklyTotalTimeForThermalMgmtTemperature2
    {
        get { return weeklyTotalTimeForThermalMgmtTemperature2_; }
        set { weeklyTotalTimeForThermalMgmtTemperature2_ = value; }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as StorageThermalHealthStatusAlert);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StorageThermalHealthStatusAlert other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (Eppid != other.Eppid) return false;
        if (StatusLevel != other.StatusLevel) return false;
        if (CurrentCompositeTemperature != other.CurrentCompositeTemperature) return false;
        if (WeeklyPowerOnHours != other.WeeklyPowerOnHours) return false;
        if (WeeklyTotalTimeForThermalMgmtTemperature1 != other.WeeklyTotalTimeForThermalMgmtTemperature1) return false;
        if (WeeklyTotalTimeForThermalMgmtTemperature2 != other.WeeklyTotalTimeForThermalMgmtTemperature2) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (eppid_ != null) hash ^= Eppid.GetHashCode();
        if (StatusLevel != HealthStatusLevel.Default) hash ^= StatusLevel.GetHashCode();
        if (currentCompositeTemperature_ != null) hash ^= CurrentCompositeTemperature.GetHashCode();
        if (weeklyPowerOnHours_ != null) hash ^= WeeklyPowerOnHours.GetHashCode();
        if (weeklyTotalTimeForThermalMgmtTemperature1_ != null) hash ^= WeeklyTotalTimeForThermalMgmtTemperature1.GetHashCode();
        if (weeklyTotalTimeForThermalMgmtTemperature2_ != null) hash ^= WeeklyTotalTimeForThermalMgmtTemperature2.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (eppid_ != null)
        {
            _single_eppid_codec.WriteTagAndValue(ref output, Eppid);
        }
        if (StatusLevel != HealthStatusLevel.Default)
        {
            output.WriteRawTag(16);
            output.WriteEnum((int)StatusLevel);
        }
        if (currentCompositeTemperature_ != null)
        {
            _single_currentCompositeTemperature_codec.WriteTagAndValue(ref output, CurrentCompositeTemperature);
        }
        if (weeklyPowerOnHours_ != null)
        {
            _single_weeklyPowerOnHours_codec.WriteTagAndValue(ref output, WeeklyPowerOnHours);
        }
        if (weeklyTotalTimeForThermalMgmtTemperature1_ != null)
        {
            _single_weeklyTotalTimeForThermalMgmtTemperature1_codec.WriteTagAndValue(ref output, WeeklyTotalTimeForThermalMgmtTemperature1);
        }
        if (weeklyTotalTimeForThermalMgmtTemperature2_ != null)
        {
            _single_weeklyTotalTimeForThermalMgmtTemperature2_codec.WriteTagAndValue(ref output, WeeklyTotalTimeForThermalMgmtTemperature2);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (eppid_ != null)
        {
            size += _single_eppid_codec.CalculateSizeWithTag(Eppid);
        }
        if (StatusLevel != HealthStatusLevel.Default)
        {
            size += 1 + CodedOutputStream.ComputeEnumSize((int)StatusLevel);
        }
        if (currentCompositeTemperature_ != null)
        {
            size += _single_currentCompositeTemperature_codec.CalculateSizeWithTag(CurrentCompositeTemperature);
        }
        if (weeklyPowerOnHours_ != null)
        {
            size += _single_weeklyPowerOnHours_codec.CalculateSizeWithTag(WeeklyPowerOnHours);
        }
        if (weeklyTotalTimeForThermalMgmtTemperature1_ != null)
        {
            size += _single_weeklyTotalTimeForThermalMgmtTemperature1_codec.CalculateSizeWithTag(WeeklyTotalTimeForThermalMgmtTemperature1);
        }
        if (weeklyTotalTimeForThermalMgmtTemperature2_ != null)
        {
            size += _single_weeklyTotalTimeForThermalMgmtTemperature2_codec.CalculateSizeWithTag(WeeklyTotalTimeForThermalMgmtTemperature2);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StorageThermalHealthStatusAlert other)
    {
        if (other == null)
        {
            return;
        }
        if (other.eppid_ != null)
        {
            if (eppid_ == null || other.Eppid != "")
            {
                Eppid = other.Eppid;
            }
        }
        if (other.StatusLevel != HealthStatusLevel.Default)
        {
            StatusLevel = other.StatusLevel;
        }
        if (other.currentCompositeTemperature_ != null)
        {
            if (currentCompositeTemperature_ == null || other.CurrentCompositeTemperature != 0)
            {
                CurrentCompositeTemperature = other.CurrentCompositeTemperature;
            }
        }
        if (other.weeklyPowerOnHours_ != null)
        {
            if (weeklyPowerOnHours_ == null || other.WeeklyPowerOnHours != 0)
            {
                WeeklyPowerOnHours = other.WeeklyPowerOnHours;
            }
        }
        if (other.weeklyTotalTimeForThermalMgmtTemperature1_ != null)
        {
            if (weeklyTotalTimeForThermalMgmtTemperature1_ == null || other.WeeklyTotalTimeForThermalMgmtTemperature1 != 0)
            {
                WeeklyTotalTimeForThermalMgmtTemperature1 = other.WeeklyTotalTimeForThermalMgmtTemperature1;
            }
        }
        if (other.weeklyTotalTimeForThermalMgmtTemperature2_ != null)
        {
            if (weeklyTotalTimeForThermalMgmtTemperature2_ == null || other.WeeklyTotalTimeForThermalMgmtTemperature2 != 0)
            {
                WeeklyTotalTimeForThermalMgmtTemperature2 = other.WeeklyTotalTimeForThermalMgmtTemperature2;
            }
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                {
                    string value = _single_eppid_codec.Read(ref input);
                    if (eppid_ == null || value != "")
                    {
                        Eppid = value;
                    }
                    break;
                }
                case 16:
                {
                    StatusLevel = (HealthStatusLevel)input.ReadEnum();
                    break;
                }
                case 26:
                {
                    int? value = _single_currentCompositeTemperature_codec.Read(ref input);
                    if (currentCompositeTemperature_ == null || value != 0)
                    {
                        CurrentCompositeTemperature = value;
                    }
                    break;
                }
                case 34:
                {
                    uint? value = _single_weeklyPowerOnHours_codec.Read(ref input);
                    if (weeklyPowerOnHours_ == null || value != 0)
                    {
                        WeeklyPowerOnHours = value;
                    }
                    break;
                }
                case 42:
                {
                    uint? value = _single_weeklyTotalTimeForThermalMgmtTemperature1_codec.Read(ref input);
                    if (weeklyTotalTimeForThermalMgmtTemperature1_ == null || value != 0)
                    {
                        WeeklyTotalTimeForThermalMgmtTemperature1 = value;
                    }
                    break;
                }
                case 50:
                {
                    uint? value = _single_weeklyTotalTimeForThermalMgmtTemperature2_codec.Read(ref input);
                    if (weeklyTotalTimeForThermalMgmtTemperature2_ == null || value != 0)
                    {
                        WeeklyTotalTimeForThermalMgmtTemperature2 = value;
                    }
                    break;
                }
            }
        }
    }

    private static AlertDatatypeMetadata _metadata = new(
        new DatatypeId("{1f65bfd4-6f4c-4ad8-ab99-74bacf2ef6b9}"),
        nameof(StorageThermalHealthStatusAlert),
        new Version(1, 0, 0, 0),
        CommodityType.Disk,
        DatatypeState.Enabled,
        "StorageAlert.proto",
        AlertType.RealTime,
        new List<DependencyRulesBase>()
        {
            new CollectionDependencyRule<SmartNvmeInfo>(
                retrievalOptions: RetrievalOptions.Current,
                sampleCount: 7),

            new CollectionDependencyRule<SmartStaticInfo>(
                retrievalOptions: RetrievalOptions.Current,
                sampleCount: 1)
        },
        typeof(ThermalHealthStatusAlertParameters))
    {
        DefaultAlertParameters = new ThermalHealthStatusAlertParameters(),
    };

    /// <summary>
    /// Metadata for this <see cref="IMetadataProvider{T}"/>.
    /// </summary>
    public AlertDatatypeMetadata Metadata => _metadata;
}
