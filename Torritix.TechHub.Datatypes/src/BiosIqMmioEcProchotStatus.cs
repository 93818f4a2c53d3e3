/*
 * Holds one status record as a protobuf message: five pairs of nullable "supported" and
 * "triggered" flags plus a nullable total trigger count. Each field is encoded as a wrapper value,
 * so null (absent) stays distinct from false or 0 across a round trip. Writing goes from WriteTo
 * to InternalWriteTo through one static codec per field, and CalculateSize predicts the length of
 * those same bytes. Parsing goes from Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which keeps unrecognised tags in _unknownFields so they are written back out.
 * Both merge paths apply the same rule for when an incoming value replaces a current one.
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
  /// definition of MMIO EC prochot status data output
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class BiosIqMmioEcProchotStatus : pb::IMessage<BiosIqMmioEcProchotStatus>
      , pb::IBufferMessage
      , Sdk.Metadata.IMetadataProvider<Metadata.CollectionDatatypeMetadata>
  {
    /// <summary>
    /// Each parse starts from a new instance made by the parameterless constructor, so every field
    /// is null and Metadata is built again before any input is read.
    /// </summary>
    private static readonly pb::MessageParser<BiosIqMmioEcProchotStatus> _parser = new pb::MessageParser<BiosIqMmioEcProchotStatus>(() => new BiosIqMmioEcProchotStatus());
    /// <summary>
    /// Holds tags this class has no branch for; it stays null until the first such tag arrives, and
    /// it is copied, compared, hashed, sized, written and merged along with the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BiosIqMmioEcProchotStatus> Parser { get { return _parser; } }

    /// <summary>
    /// Index 2 picks this message out of the BiosIq file descriptor's message list; it has to match
    /// the message's position in that list, or reflection-based formatting such as ToString would
    /// describe a different message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.TechHub.Datatypes.BiosIqReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// An instance initializer, so BuildMetadata runs once for every construction, including Clone,
    /// the copy constructor and each parse; Metadata is not copied from another instance, not
    /// serialized, and plays no part in Equals or GetHashCode.
    /// </summary>
    public Metadata.CollectionDatatypeMetadata Metadata { get; } = Helper.Instance.BuildMetadata(
      id: new("{D9A97584-0836-44F7-BE4F-3F996C82C66D}"),
      name: nameof(BiosIqMmioEcProchotStatus),
      description: "Prochot Status from EC MMIO",
      trigger: global::Torritix.TechHub.Metadata.CollectionTrigger.EventBased
    );

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BiosIqMmioEcProchotStatus() {
    }

    /// <summary>
    /// The nullable fields are value types, so plain assignment copies them, nulls included; the
    /// unknown-field set is cloned rather than shared.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BiosIqMmioEcProchotStatus(BiosIqMmioEcProchotStatus other) : this() {
      bpccSupported_ = other.bpccSupported_;
      bpccTriggered_ = other.bpccTriggered_;
      ipccSupported_ = other.ipccSupported_;
      ipccTriggered_ = other.ipccTriggered_;
      powerGuardSupported_ = other.powerGuardSupported_;
      powerGuardTriggered_ = other.powerGuardTriggered_;
      dptcSupported_ = other.dptcSupported_;
      dptcTriggered_ = other.dptcTriggered_;
      chargerSupported_ = other.chargerSupported_;
      chargerTriggered_ = other.chargerTriggered_;
      totalTriggerCount_ = other.totalTriggerCount_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Goes through the copy constructor, so the clone carries every field and a cloned
    /// unknown-field set, plus freshly built Metadata.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BiosIqMmioEcProchotStatus Clone() {
      return new BiosIqMmioEcProchotStatus(this);
    }

    /// <summary>Field number for the "bpcc_supported" field.</summary>
    public const int BpccSupportedFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 times 8 plus wire type 2 (length-delimited), because the wrapper codec
    /// writes the value as a nested message; every later field follows the same rule, up to 11 × 8
    /// + 2 = 90, and InternalMergeFrom matches on these exact numbers.
    /// </summary>
    private static readonly pb::FieldCodec<bool?> _single_bpccSupported_codec = pb::FieldCodec.ForStructWrapper<bool>(10);
    /// <summary>
    /// null means the field was never set or was not in the parsed input; false means it was
    /// present and false.
    /// </summary>
    private bool? bpccSupported_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? BpccSupported {
      get { return bpccSupported_; }
      // A null value is accepted and clears the field, so it is left out of the next write.
      set {
        bpccSupported_ = value;
      }
    }

    /// <summary>Field number for the "bpcc_triggered" field.</summary>
    public const int BpccTriggeredFieldNumber = 2;
    private static readonly pb::FieldCodec<bool?> _single_bpccTriggered_codec = pb::FieldCodec.ForStructWrapper<bool>(18);
    private bool? bpccTriggered_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? BpccTriggered {
      get { return bpccTriggered_; }
      set {
        bpccTriggered_ = value;
      }
    }

    /// <summary>Field number for the "ipcc_supported" field.</summary>
    public const int IpccSupportedFieldNumber = 3;
    private static readonly pb::FieldCodec<bool?> _single_ipccSupported_codec = pb::FieldCodec.ForStructWrapper<bool>(26);
    private bool? ipccSupported_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? IpccSupported {
      get { return ipccSupported_; }
      set {
        ipccSupported_ = value;
      }
    }

    /// <summary>Field number for the "ipcc_triggered" field.</summary>
    public const int IpccTriggeredFieldNumber = 4;
    private static readonly pb::FieldCodec<bool?> _single_ipccTriggered_codec = pb::FieldCodec.ForStructWrapper<bool>(34);
    private bool? ipccTriggered_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? IpccTriggered {
      get { return ipccTriggered_; }
      set {
        ipccTriggered_ = value;
      }
    }

    /// <summary>Field number for the "power_guard_supported" field.</summary>
    public const int PowerGuardSupportedFieldNumber = 5;
    private static readonly pb::FieldCodec<bool?> _single_powerGuardSupported_codec = pb::FieldCodec.ForStructWrapper<bool>(42);
    private bool? powerGuardSupported_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? PowerGuardSupported {
      get { return powerGuardSupported_; }
      set {
        powerGuardSupported_ = value;
      }
    }

    /// <summary>Field number for the "power_guard_triggered" field.</summary>
    public const int PowerGuardTriggeredFieldNumber = 6;
    private static readonly pb::FieldCodec<bool?> _single_powerGuardTriggered_codec = pb::FieldCodec.ForStructWrapper<bool>(50);
    private bool? powerGuardTriggered_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? PowerGuardTriggered {
      get { return powerGuardTriggered_; }
      set {
        powerGuardTriggered_ = value;
      }
    }

    /// <summary>Field number for the "dptc_supported" field.</summary>
    public const int DptcSupportedFieldNumber = 7;
    private static readonly pb::FieldCodec<bool?> _single_dptcSupported_codec = pb::FieldCodec.ForStructWrapper<bool>(58);
    private bool? dptcSupported_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? DptcSupported {
      get { return dptcSupported_; }
      set {
        dptcSupported_ = value;
      }
    }

    /// <summary>Field number for the "dptc_triggered" field.</summary>
    public const int DptcTriggeredFieldNumber = 8;
    private static readonly pb::FieldCodec<bool?> _single_dptcTriggered_codec = pb::FieldCodec.ForStructWrapper<bool>(66);
    private bool? dptcTriggered_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? DptcTriggered {
      get { return dptcTriggered_; }
      set {
        dptcTriggered_ = value;
      }
    }

    /// <summary>Field number for the "charger_supported" field.</summary>
    public const int ChargerSupportedFieldNumber = 9;
    private static readonly pb::FieldCodec<bool?> _single_chargerSupported_codec = pb::FieldCodec.ForStructWrapper<bool>(74);
    private bool? chargerSupported_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? ChargerSupported {
      get { return chargerSupported_; }
      set {
        chargerSupported_ = value;
      }
    }

    /// <summary>Field number for the "charger_triggered" field.</summary>
    public const int ChargerTriggeredFieldNumber = 10;
    private static readonly pb::FieldCodec<bool?> _single_chargerTriggered_codec = pb::FieldCodec.ForStructWrapper<bool>(82);
    private bool? chargerTriggered_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool? ChargerTriggered {
      get { return chargerTriggered_; }
      set {
        chargerTriggered_ = value;
      }
    }

    /// <summary>Field number for the "total_trigger_count" field.</summary>
    public const int TotalTriggerCountFieldNumber = 11;
    /// <summary>
    /// Same wrapper scheme for an int: tag 90 = 11 × 8 + 2.
    /// </summary>
    private static readonly pb::FieldCodec<int?> _single_totalTriggerCount_codec = pb::FieldCodec.ForStructWrapper<int>(90);
    /// <summary>
    /// Stored as given; nothing in this class keeps it in step with the five triggered flags.
    /// </summary>
    private int? totalTriggerCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int? TotalTriggerCount {
      get { return totalTriggerCount_; }
      set {
        totalTriggerCount_ = value;
      }
    }

    /// <summary>
    /// The "as" cast turns null or any other type into null, which the typed overload answers with
    /// false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BiosIqMmioEcProchotStatus);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BiosIqMmioEcProchotStatus other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lifted != on nullables: null against false counts as a difference, and two nulls count as
      // equal.
      if (BpccSupported != other.BpccSupported) return false;
      if (BpccTriggered != other.BpccTriggered) return false;
      if (IpccSupported != other.IpccSupported) return false;
      if (IpccTriggered != other.IpccTriggered) return false;
      if (PowerGuardSupported != other.PowerGuardSupported) return false;
      if (PowerGuardTriggered != other.PowerGuardTriggered) return false;
      if (DptcSupported != other.DptcSupported) return false;
      if (DptcTriggered != other.DptcTriggered) return false;
      if (ChargerSupported != other.ChargerSupported) return false;
      if (ChargerTriggered != other.ChargerTriggered) return false;
      if (TotalTriggerCount != other.TotalTriggerCount) return false;
      // The static object.Equals returns true when both sets are null and otherwise defers to the
      // set's own Equals.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present field's hash. A bool hashes to 1 for true and 0 for
      // false, so a field holding false changes the hash no more than a null one does; for
      // example, only BpccSupported = true gives 1 ^ 1 = 0. Equal messages still get equal hashes.
      int hash = 1;
      if (bpccSupported_ != null) hash ^= BpccSupported.GetHashCode();
      if (bpccTriggered_ != null) hash ^= BpccTriggered.GetHashCode();
      if (ipccSupported_ != null) hash ^= IpccSupported.GetHashCode();
      if (ipccTriggered_ != null) hash ^= IpccTriggered.GetHashCode();
      if (powerGuardSupported_ != null) hash ^= PowerGuardSupported.GetHashCode();
      if (powerGuardTriggered_ != null) hash ^= PowerGuardTriggered.GetHashCode();
      if (dptcSupported_ != null) hash ^= DptcSupported.GetHashCode();
      if (dptcTriggered_ != null) hash ^= DptcTriggered.GetHashCode();
      if (chargerSupported_ != null) hash ^= ChargerSupported.GetHashCode();
      if (chargerTriggered_ != null) hash ^= ChargerTriggered.GetHashCode();
      if (totalTriggerCount_ != null) hash ^= TotalTriggerCount.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON through the descriptor, for debugging and the DebuggerDisplay
      // text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through IBufferMessage.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order. A null field writes nothing, while a
      // present false still writes its tag and a length, which is how a reader can tell false from
      // absent.
      if (bpccSupported_ != null) {
        _single_bpccSupported_codec.WriteTagAndValue(ref output, BpccSupported);
      }
      if (bpccTriggered_ != null) {
        _single_bpccTriggered_codec.WriteTagAndValue(ref output, BpccTriggered);
      }
      if (ipccSupported_ != null) {
        _single_ipccSupported_codec.WriteTagAndValue(ref output, IpccSupported);
      }
      if (ipccTriggered_ != null) {
        _single_ipccTriggered_codec.WriteTagAndValue(ref output, IpccTriggered);
      }
      if (powerGuardSupported_ != null) {
        _single_powerGuardSupported_codec.WriteTagAndValue(ref output, PowerGuardSupported);
      }
      if (powerGuardTriggered_ != null) {
        _single_powerGuardTriggered_codec.WriteTagAndValue(ref output, PowerGuardTriggered);
      }
      if (dptcSupported_ != null) {
        _single_dptcSupported_codec.WriteTagAndValue(ref output, DptcSupported);
      }
      if (dptcTriggered_ != null) {
        _single_dptcTriggered_codec.WriteTagAndValue(ref output, DptcTriggered);
      }
      if (chargerSupported_ != null) {
        _single_chargerSupported_codec.WriteTagAndValue(ref output, ChargerSupported);
      }
      if (chargerTriggered_ != null) {
        _single_chargerTriggered_codec.WriteTagAndValue(ref output, ChargerTriggered);
      }
      if (totalTriggerCount_ != null) {
        _single_totalTriggerCount_codec.WriteTagAndValue(ref output, TotalTriggerCount);
      }
      if (_unknownFields != null) {
        // Unknown fields go after all known ones, so data parsed from a newer writer is passed on,
        // though not in its original position among the known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Each step mirrors the matching write in InternalWriteTo; if one method gained or lost a
      // field without the other, the length prefix written for this message inside a parent would
      // not match its bytes.
      int size = 0;
      if (bpccSupported_ != null) {
        size += _single_bpccSupported_codec.CalculateSizeWithTag(BpccSupported);
      }
      if (bpccTriggered_ != null) {
        size += _single_bpccTriggered_codec.CalculateSizeWithTag(BpccTriggered);
      }
      if (ipccSupported_ != null) {
        size += _single_ipccSupported_codec.CalculateSizeWithTag(IpccSupported);
      }
      if (ipccTriggered_ != null) {
        size += _single_ipccTriggered_codec.CalculateSizeWithTag(IpccTriggered);
      }
      if (powerGuardSupported_ != null) {
        size += _single_powerGuardSupported_codec.CalculateSizeWithTag(PowerGuardSupported);
      }
      if (powerGuardTriggered_ != null) {
        size += _single_powerGuardTriggered_codec.CalculateSizeWithTag(PowerGuardTriggered);
      }
      if (dptcSupported_ != null) {
        size += _single_dptcSupported_codec.CalculateSizeWithTag(DptcSupported);
      }
      if (dptcTriggered_ != null) {
        size += _single_dptcTriggered_codec.CalculateSizeWithTag(DptcTriggered);
      }
      if (chargerSupported_ != null) {
        size += _single_chargerSupported_codec.CalculateSizeWithTag(ChargerSupported);
      }
      if (chargerTriggered_ != null) {
        size += _single_chargerTriggered_codec.CalculateSizeWithTag(ChargerTriggered);
      }
      if (totalTriggerCount_ != null) {
        size += _single_totalTriggerCount_codec.CalculateSizeWithTag(TotalTriggerCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BiosIqMmioEcProchotStatus other) {
      // A null source is ignored, not treated as an error.
      if (other == null) {
        return;
      }
      // A present field in other replaces this one when this one is null or the incoming value is
      // true; an incoming false only fills an absent field. For example: this true, other false
      // leaves true; this null, other false gives false; this false, other true gives true. A null
      // field in other never clears this one.
      if (other.bpccSupported_ != null) {
        if (bpccSupported_ == null || other.BpccSupported != false) {
          BpccSupported = other.BpccSupported;
        }
      }
      if (other.bpccTriggered_ != null) {
        if (bpccTriggered_ == null || other.BpccTriggered != false) {
          BpccTriggered = other.BpccTriggered;
        }
      }
      if (other.ipccSupported_ != null) {
        if (ipccSupported_ == null || other.IpccSupported != false) {
          IpccSupported = other.IpccSupported;
        }
      }
      if (other.ipccTriggered_ != null) {
        if (ipccTriggered_ == null || other.IpccTriggered != false) {
          IpccTriggered = other.IpccTriggered;
        }
      }
      if (other.powerGuardSupported_ != null) {
        if (powerGuardSupported_ == null || other.PowerGuardSupported != false) {
          PowerGuardSupported = other.PowerGuardSupported;
        }
      }
      if (other.powerGuardTriggered_ != null) {
        if (powerGuardTriggered_ == null || other.PowerGuardTriggered != false) {
          PowerGuardTriggered = other.PowerGuardTriggered;
        }
      }
      if (other.dptcSupported_ != null) {
        if (dptcSupported_ == null || other.DptcSupported != false) {
          DptcSupported = other.DptcSupported;
        }
      }
      if (other.dptcTriggered_ != null) {
        if (dptcTriggered_ == null || other.DptcTriggered != false) {
          DptcTriggered = other.DptcTriggered;
        }
      }
      if (other.chargerSupported_ != null) {
        if (chargerSupported_ == null || other.ChargerSupported != false) {
          ChargerSupported = other.ChargerSupported;
        }
      }
      if (other.chargerTriggered_ != null) {
        if (chargerTriggered_ == null || other.ChargerTriggered != false) {
          ChargerTriggered = other.ChargerTriggered;
        }
      }
      // The same rule for the count: an incoming 0 only fills a null, so this 5 with other 0 stays
      // 5, while other 3 sets 3.
      if (other.totalTriggerCount_ != null) {
        if (totalTriggerCount_ == null || other.TotalTriggerCount != 0) {
          TotalTriggerCount = other.TotalTriggerCount;
        }
      }
      // Unknown fields from other are added to this set, which is created if it was null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the current state without clearing it first, so parsing into a filled instance
      // follows the same keep-or-replace rule as merging.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag yields 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // Nested range checks cut down the comparisons per tag: up to 20 covers 10 and 18, 21 to 42
      // covers 26, 34 and 42, 43 to 66 covers 50, 58 and 66, and anything above checks 74, 82 and
      // 90.
      if (tag <= 42) {
        if (tag <= 20) {
          if (tag == 10) {
            bool? value = _single_bpccSupported_codec.Read(ref input);
            // Also applies when one field appears more than once in the input: field 1 as true and
            // then as false leaves true, because a later false only fills a null field.
            if (bpccSupported_ == null || value != false) {
              BpccSupported = value;
            }
            continue;
          }
          if (tag == 18) {
            bool? value = _single_bpccTriggered_codec.Read(ref input);
            if (bpccTriggered_ == null || value != false) {
              BpccTriggered = value;
            }
            continue;
          }
        } else {
          if (tag == 26) {
            bool? value = _single_ipccSupported_codec.Read(ref input);
            if (ipccSupported_ == null || value != false) {
              IpccSupported = value;
            }
            continue;
          }
          if (tag == 34) {
            bool? value = _single_ipccTriggered_codec.Read(ref input);
            if (ipccTriggered_ == null || value != false) {
              IpccTriggered = value;
            }
            continue;
          }
          if (tag == 42) {
            bool? value = _single_powerGuardSupported_codec.Read(ref input);
            if (powerGuardSupported_ == null || value != false) {
              PowerGuardSupported = value;
            }
            continue;
          }
        }
      } else {
        if (tag <= 66) {
          if (tag == 50) {
            bool? value = _single_powerGuardTriggered_codec.Read(ref input);
            if (powerGuardTriggered_ == null || value != false) {
              PowerGuardTriggered = value;
            }
            continue;
          }
          if (tag == 58) {
            bool? value = _single_dptcSupported_codec.Read(ref input);
            if (dptcSupported_ == null || value != false) {
              DptcSupported = value;
            }
            continue;
          }
          if (tag == 66) {
            bool? value = _single_dptcTriggered_codec.Read(ref input);
            if (dptcTriggered_ == null || value != false) {
              DptcTriggered = value;
            }
            continue;
          }
        } else {
          if (tag == 74) {
            bool? value = _single_chargerSupported_codec.Read(ref input);
            if (chargerSupported_ == null || value != false) {
              ChargerSupported = value;
            }
            continue;
          }
          if (tag == 82) {
            bool? value = _single_chargerTriggered_codec.Read(ref input);
            if (chargerTriggered_ == null || value != false) {
              ChargerTriggered = value;
            }
            continue;
          }
          if (tag == 90) {
            int? value = _single_totalTriggerCount_codec.Read(ref input);
            // The count uses the same rule with 0 in place of false: a later 0 does not replace an
            // earlier non-zero count.
            if (totalTriggerCount_ == null || value != 0) {
              TotalTriggerCount = value;
            }
            continue;
          }
        }
      }
      // Reached by any tag without a matching branch, whether an unknown field number or a known
      // field with another wire type, such as field 1 as a varint (tag 8). The field is stored
      // with the unknown fields, not rejected.
      _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
  }

  #endregion

}

#endregion Designer generated code
