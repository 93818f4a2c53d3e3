using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.WellKnownTypes;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Torritix.TechHub.Datatypes;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class BiosInfo : IMessage<BiosInfo>,
  IMessage,
  System.IEquatable<BiosInfo>,
  IDeepCloneable<BiosInfo>,
  Google.Protobuf.IBufferMessage,
  IMetadataProvider<CollectionDatatypeMetadata>
{
  private static readonly MessageParser<global::Torritix.TechHub.Datatypes.BiosInfo> _parser =
    new(() => new global::Torritix.TechHub.Datatypes.BiosInfo());

  public CollectionDatatypeMetadata Metadata { get; } = _metadata;

  private UnknownFieldSet _unknownFields;
  /// <summary>Field number for the "BiosFullVersion" field.</summary>
  public const int BiosFullVersionFieldNumber = 1;
  private static readonly FieldCodec<string> _single_biosFullVersion_codec =
    FieldCodec.ForClassWrapper<string>(10);
  private string biosFullVersion_;

  /// <summary>Field number for the "RomSizeInMegaBytes" field.</summary>
  public const int RomSizeInMegaBytesFieldNumber = 2;
  private static readonly FieldCodec<double?> _single_romSizeInMegaBytes_codec =
    FieldCodec.ForStructWrapper<double>(18);
  private double? romSizeInMegaBytes_;

  /// <summary>Field number for the "AddressSegment" field.</summary>
  public const int AddressSegmentFieldNumber = 3;
  private static readonly FieldCodec<string> _single_addressSegment_codec =
    FieldCodec.ForClassWrapper<string>(26);
  private string addressSegment_;

  /// <summary>Field number for the "ReleaseDate" field.</summary>
  public const int ReleaseDateFieldNumber = 4;
  private Timestamp releaseDate_;

  /// <summary>Field number for the "Vendor" field.</summary>
  public const int VendorFieldNumber = 5;
  private static readonly FieldCodec<string> _single_vendor_codec =
    FieldCodec.ForClassWrapper<string>(42);
  private string vendor_;

  /// <summary>Field number for the "CurrentLanguage" field.</summary>
  public const int CurrentLanguageFieldNumber = 6;
  private static readonly FieldCodec<string> _single_currentLanguage_codec =
    FieldCodec.ForClassWrapper<string>(50);
  private string currentLanguage_;

  /// <summary>Field number for the "CharacteristicValues" field.</summary>
  public const int CharacteristicValuesFieldNumber = 7;
  private readonly RepeatedField<uint?> characteristicValues_ = new();
  private static readonly FieldCodec<uint?> _repeated_characteristicValues_codec
    = FieldCodec.ForStructWrapper<uint>(58);

  /// <summary>Field number for the "Characteristics" field.</summary>
  public const int CharacteristicsFieldNumber = 8;
  private readonly RepeatedField<string> characteristics_ = new();
  private static readonly FieldCodec<string> _repeated_characteristics_codec
    = FieldCodec.ForClassWrapper<string>(66);

  /// <summary>Field number for the "Capability" field.</summary>
  public const int CapabilityFieldNumber = 9;
  private readonly RepeatedField<string> capability_ = new();
  private static readonly FieldCodec<string> _repeated_capability_codec
    = FieldCodec.ForClassWrapper<string>(74);

  /// <summary>Field number for the "Name" field.</summary>
  public const int NameFieldNumber = 10;
  private static readonly FieldCodec<string> _single_name_codec =
    FieldCodec.ForClassWrapper<string>(82);
  private string name_;

  /// <summary>Field number for the "Description" field.</summary>
  public const int DescriptionFieldNumber = 11;
  private static readonly FieldCodec<string> _single_description_codec =
    FieldCodec.ForClassWrapper<string>(90);
  private string description_;

  private static readonly CollectionDatatypeMetadata _metadata
        = CreateDatatypeMetadata();

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public static MessageParser<BiosInfo> Parser
  {
    get
    {
      return _parser;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
  {
    get
    {
      return global::Torritix.TechHub.Datatypes.BiosInfoReflection.Descriptor.MessageTypes[0];
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
  {
    get { return Descriptor; }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public BiosInfo()
  {
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public BiosInfo(BiosInfo other) : this()
  {
    BiosFullVersion = other.BiosFullVersion;
    RomSizeInMegaBytes = other.RomSizeInMegaBytes;
    AddressSegment = other.AddressSegment;
    releaseDate_ = other.releaseDate_ != null ? other.releaseDate_.Clone() : null;
    Vendor = other.Vendor;
    CurrentLanguage = other.CurrentLanguage;
    characteristicValues_ = other.characteristicValues_.Clone();
    characteristics_ = other.characteristics_.Clone();
    capability_ = other.capability_.Clone();
    Name = other.Name;
    Description = other.Description;
    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public BiosInfo Clone()
  {
    return new BiosInfo(this);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public string BiosFullVersion
  {
    get { return biosFullVersion_; }
    set
    {
      biosFullVersion_ = value;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public double? RomSizeInMegaBytes
  {
    get { return romSizeInMegaBytes_; }
    set
    {
      romSizeInMegaBytes_ = value;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public string AddressSegment
  {
    get { return addressSegment_; }
    set
    {
      addressSegment_ = value;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public Timestamp ReleaseDate
  {
    get { return releaseDate_; }
    set
    {
      releaseDate_ = value;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public string Vendor
  {
    get { return vendor_; }
    set
    {
      vendor_ = value;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public string CurrentLanguage
  {
    get { return currentLanguage_; }
    set
    {
      currentLanguage_ = value;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public RepeatedField<uint?> CharacteristicValues
  {
    get { return characteristicValues_; }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public RepeatedField<string> Characteristics
  {
    get { return characteristics_; }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public RepeatedField<string> Capability
  {
    get { return capability_; }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public string Name
  {
    get { return name_; }
    set
    {
      name_ = value;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public string Description
  {
    get { return description_; }
    set
    {
      description_ = value;
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public override bool Equals(object other)
  {
    return Equals(other as global::Torritix.TechHub.Datatypes.BiosInfo);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public bool Equals(global::Torritix.TechHub.Datatypes.BiosInfo other)
  {
    if (ReferenceEquals(other, null))
    {
      return false;
    }
    if (ReferenceEquals(other, this))
    {
      return true;
    }
    if (BiosFullVersion != other.BiosFullVersion) return false;
    if (!ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.Equals(RomSizeInMegaBytes, other.RomSizeInMegaBytes)) return false;
    if (AddressSegment != other.AddressSegment) return false;
    if (!object.Equals(ReleaseDate, other.ReleaseDate)) return false;
    if (Vendor != other.Vendor) return false;
    if (CurrentLanguage != other.CurrentLanguage) return false;
    if (!characteristicValues_.Equals(other.characteristicValues_)) return false;
    if (!characteristics_.Equals(other.characteristics_)) return false;
    if (!capability_.Equals(other.capability_)) return false;
    if (Name != other.Name) return false;
    if (Description != other.Description) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public override int GetHashCode()
  {
    int hash = 1;
    if (biosFullVersion_ != null) hash ^= BiosFullVersion.GetHashCode();
    if (romSizeInMegaBytes_ != null) hash ^= ProtobufEqualityComparers.BitwiseNullableDoubleEqualityComparer.GetHashCode(RomSizeInMegaBytes);
    if (addressSegment_ != null) hash ^= AddressSegment.GetHashCode();
    if (releaseDate_ != null) hash ^= ReleaseDate.GetHashCode();
    if (vendor_ != null) hash ^= Vendor.GetHashCode();
    if (currentLanguage_ != null) hash ^= CurrentLanguage.GetHashCode();
    hash ^= characteristicValues_.GetHashCode();
    hash ^= characteristics_.GetHashCode();
    hash ^= capability_.GetHashCode();
    if (name_ != null) hash ^= Name.GetHashCode();
    if (description_ != null) hash ^= Description.GetHashCode();
    if (_unknownFields != null)
    {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public override string ToString()
  {
    return JsonFormatter.ToDiagnosticString(this);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public void WriteTo(Google.Protobuf.CodedOutputStream output)
  {
    global::Google.Protobuf.IMessage self = this;
    output.WriteRawMessage(self);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  void Google.Protobuf.IBufferMessage.InternalWriteTo(ref WriteContext output)
  {
    if (biosFullVersion_ != null)
    {
      _single_biosFullVersion_codec.WriteTagAndValue(ref output, BiosFullVersion);
    }
    if (romSizeInMegaBytes_ != null)
    {
      _single_romSizeInMegaBytes_codec.WriteTagAndValue(ref output, RomSizeInMegaBytes);
    }
    if (addressSegment_ != null)
    {
      _single_addressSegment_codec.WriteTagAndValue(ref output, AddressSegment);
    }
    if (releaseDate_ != null)
    {
      output.WriteRawTag(34);
      output.WriteMessage(ReleaseDate);
    }
    if (vendor_ != null)
    {
      _single_vendor_codec.WriteTagAndValue(ref output, Vendor);
    }
    if (currentLanguage_ != null)
    {
      _single_currentLanguage_codec.WriteTagAndValue(ref output, CurrentLanguage);
    }
    characteristicValues_.WriteTo(ref output, _repeated_characteristicValues_codec);
    characteristics_.WriteTo(ref output, _repeated_characteristics_codec);
    capability_.WriteTo(ref output, _repeated_capability_codec);
    if (name_ != null)
    {
      _single_name_codec.WriteTagAndValue(ref output, Name);
    }
    if (description_ != null)
    {
      _single_description_codec.WriteTagAndValue(ref output, Description);
    }
    if (_unknownFields != null)
    {
      _unknownFields.WriteTo(ref output);
    }
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public int CalculateSize()
  {
    int size = 0;
    if (biosFullVersion_ != null)
    {
      size += _single_biosFullVersion_codec.CalculateSizeWithTag(BiosFullVersion);
    }
    if (romSizeInMegaBytes_ != null)
    {
      size += _single_romSizeInMegaBytes_codec.CalculateSizeWithTag(RomSizeInMegaBytes);
    }
    if (addressSegment_ != null)
    {
      size += _single_addressSegment_codec.CalculateSizeWithTag(AddressSegment);
    }
    if (releaseDate_ != null)
    {
      size += 1 + CodedOutputStream.ComputeMessageSize(ReleaseDate);
    }
    if (vendor_ != null)
    {
      size += _single_vendor_codec.CalculateSizeWithTag(Vendor);
    }
    if (currentLanguage_ != null)
    {
      size += _single_currentLanguage_codec.CalculateSizeWithTag(CurrentLanguage);
    }
    size += characteristicValues_.CalculateSize(_repeated_characteristicValues_codec);
    size += characteristics_.CalculateSize(_repeated_characteristics_codec);
    size += capability_.CalculateSize(_repeated_capability_codec);
    if (name_ != null)
    {
      size += _single_name_codec.CalculateSizeWithTag(Name);
    }
    if (description_ != null)
    {
      size += _single_description_codec.CalculateSizeWithTag(Description);
    }
    if (_unknownFields != null)
    {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public void MergeFrom(global::Torritix.TechHub.Datatypes.BiosInfo other)
  {
    if (other == null)
    {
      return;
    }
    if (other.biosFullVersion_ != null)
    {
      if (biosFullVersion_ == null || other.BiosFullVersion != "")
      {
        BiosFullVersion = other.BiosFullVersion;
      }
    }
    if (other.romSizeInMegaBytes_ != null)
    {
      if (romSizeInMegaBytes_ == null || other.RomSizeInMegaBytes != 0D)
      {
        RomSizeInMegaBytes = other.RomSizeInMegaBytes;
      }
    }
    if (other.addressSegment_ != null)
    {
      if (addressSegment_ == null || other.AddressSegment != "")
      {
        AddressSegment = other.AddressSegment;
      }
    }
    if (other.releaseDate_ != null)
    {
      if (releaseDate_ == null)
      {
        ReleaseDate = new Timestamp();
      }
      ReleaseDate.MergeFrom(other.ReleaseDate);
    }
    if (other.vendor_ != null)
    {
      if (vendor_ == null || other.Vendor != "")
      {
        Vendor = other.Vendor;
      }
    }
    if (other.currentLanguage_ != null)
    {
      if (currentLanguage_ == null || other.CurrentLanguage != "")
      {
        CurrentLanguage = other.CurrentLanguage;
      }
    }
    characteristicValues_.Add(other.characteristicValues_);
    characteristics_.Add(other.characteristics_);
    capability_.Add(other.capability_);
    if (other.name_ != null)
    {
      if (name_ == null || other.Name != "")
      {
        Name = other.Name;
      }
    }
    if (other.description_ != null)
    {
      if (description_ == null || other.Description != "")
      {
        Description = other.Description;
      }
    }
    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  public void MergeFrom(Google.Protobuf.CodedInputStream input)
  {
    global::Google.Protobuf.IMessage self = this;
    input.ReadRawMessage(self);
  }

  [System.Diagnostics.DebuggerNonUserCode]
  [GeneratedCode("protoc", null)]
  void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref ParseContext input)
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
            string value = _single_biosFullVersion_codec.Read(ref input);
            if (biosFullVersion_ == null || value != "")
            {
              BiosFullVersion = value;
            }
            break;
          }
        case 18:
          {
            double? value = _single_romSizeInMegaBytes_codec.Read(ref input);
            if (romSizeInMegaBytes_ == null || value != 0D)
            {
              RomSizeInMegaBytes = value;
            }
            break;
          }
        case 26:
          {
            string value = _single_addressSegment_codec.Read(ref input);
            if (addressSegment_ == null || value != "")
            {
              AddressSegment = value;
            }
            break;
          }
        case 34:
          {
            if (releaseDate_ == null)
            {
              ReleaseDate = new Timestamp();
            }
            input.ReadMessage(ReleaseDate);
            break;
          }
        case 42:
          {
            string value = _single_vendor_codec.Read(ref input);
            if (vendor_ == null || value != "")
            {
              Vendor = value;
            }
            break;
          }
        case 50:
          {
            string value = _single_currentLanguage_codec.Read(ref input);
            if (currentLanguage_ == null || value != "")
            {
              CurrentLanguage = value;
            }
            break;
          }
        case 58:
          {
            characteristicValues_.AddEntriesFrom(ref input, _repeated_characteristicValues_codec);
            break;
          }
        case 66:
          {
            characteristics_.AddEntriesFrom(ref input, _repeated_characteristics_codec);
            break;
          }
        case 74:
          {
            capability_.AddEntriesFrom(ref input, _repeated_capability_codec);
            break;
          }
        case 82:
          {
            string value = _single_name_codec.Read(ref input);
            if (name_ == null || value != "")
            {
              Name = value;
            }
            break;
          }
        case 90:
          {
            string value = _single_description_codec.Read(ref input);
            if (description_ == null || value != "")
            {
              Description = value;
            }
            break;
          }
      }
    }
  }
  private static CollectionDatatypeMetadata CreateDatatypeMetadata()
  {
    var metadata = new CollectionDatatypeMetadata(
      new DatatypeId("{ad845445-7be2-45c6-b3cf-e86a04ddb94d}"),
      nameof(BiosInfo),
      CommonValues.Version1,
      CommodityType.BIOS,
      "BiosInfo.proto",
      DatatypeState.Enabled,
      CollectionTrigger.EventBased,
      Volatility.Nonvolatile,
      System.TimeSpan.FromDays(1),
      System.TimeSpan.FromSeconds(15)
    )
    {
      Description = "BIOS"
    };

    return metadata;
  }
}
