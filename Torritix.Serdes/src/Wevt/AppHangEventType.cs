#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Wevt {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class AppHangEventType : pb::IMessage<AppHangEventType>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<AppHangEventType> _parser = new pb::MessageParser<AppHangEventType>(() => new AppHangEventType());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AppHangEventType> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Wevt.EventReflection.Descriptor.MessageTypes[11]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppHangEventType() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppHangEventType(AppHangEventType other) : this() {
      system_ = other.system_ != null ? other.system_.Clone() : null;
      appName_ = other.appName_;
      appVersion_ = other.appVersion_;
      processId_ = other.processId_;
      startTime_ = other.startTime_ != null ? other.startTime_.Clone() : null;
      terminationTime_ = other.terminationTime_;
      exeFileName_ = other.exeFileName_;
      reportId_ = other.reportId_;
      packageFullName_ = other.packageFullName_;
      packageRelativeAppId_ = other.packageRelativeAppId_;
      hangType_ = other.hangType_;
      occurrence_ = other.occurrence_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppHangEventType Clone() {
      return new AppHangEventType(this);
    }

    /// <summary>Field number for the "System" field.</summary>
    public const int SystemFieldNumber = 1;
    private global::Torritix.Serdes.Wevt.SystemPropertiesType system_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.Serdes.Wevt.SystemPropertiesType System {
      get { return system_; }
      set {
        system_ = value;
      }
    }

    /// <summary>Field number for the "AppName" field.</summary>
    public const int AppNameFieldNumber = 2;
    private string appName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AppName {
      get { return appName_; }
      set {
        appName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "AppVersion" field.</summary>
    public const int AppVersionFieldNumber = 3;
    private string appVersion_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AppVersion {
      get { return appVersion_; }
      set {
        appVersion_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ProcessId" field.</summary>
    public const int ProcessIdFieldNumber = 4;
    private uint processId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ProcessId {
      get { return processId_; }
      set {
        processId_ = value;
      }
    }

    /// <summary>Field number for the "StartTime" field.</summary>
    public const int StartTimeFieldNumber = 5;
    private global::Google.Protobuf.WellKnownTypes.Timestamp startTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp StartTime {
      get { return startTime_; }
      set {
        startTime_ = value;
      }
    }

    /// <summary>Field number for the "TerminationTime" field.</summary>
    public const int TerminationTimeFieldNumber = 6;
    private string terminationTime_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string TerminationTime {
      get { return terminationTime_; }
      set {
        terminationTime_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ExeFileName" field.</summary>
    public const int ExeFileNameFieldNumber = 7;
    private string exeFileName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ExeFileName {
      get { return exeFileName_; }
      set {
        exeFileName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ReportId" field.</summary>
    public const int ReportIdFieldNumber = 8;
    private string reportId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ReportId {
      get { return reportId_; }
      set {
        reportId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "PackageFullName" field.</summary>
    public const int PackageFullNameFieldNumber = 9;
    private string packageFullName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PackageFullName {
      get { return packageFullName_; }
      set {
        packageFullName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "PackageRelativeAppId" field.</summary>
    public const int PackageRelativeAppIdFieldNumber = 10;
    private string packageRelativeAppId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PackageRelativeAppId {
      get { return packageRelativeAppId_; }
      set {
        packageRelativeAppId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "HangType" field.</summary>
    public const int HangTypeFieldNumber = 11;
    private string hangType_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string HangType {
      get { return hangType_; }
      set {
        hangType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "occurrence" field.</summary>
    public const int OccurrenceFieldNumber = 12;
    private uint occurrence_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Occurrence {
      get { return occurrence_; }
      set {
        occurrence_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as AppHangEventType);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AppHangEventType other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(System, other.System)) return false;
      if (AppName != other.AppName) return false;
      if (AppVersion != other.AppVersion) return false;
      if (ProcessId != other.ProcessId) return false;
      if (!object.Equals(StartTime, other.StartTime)) return false;
      if (TerminationTime != other.TerminationTime) return false;
      if (ExeFileName != other.ExeFileName) return false;
      if (ReportId != other.ReportId) return false;
      if (PackageFullName != other.PackageFullName) return false;
      if (PackageRelativeAppId != other.PackageRelativeAppId) return false;
      if (HangType != other.HangType) return false;
      if (Occurrence != other.Occurrence) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (system_ != null) hash ^= System.GetHashCode();
      if (AppName.Length != 0) hash ^= AppName.GetHashCode();
      if (AppVersion.Length != 0) hash ^= AppVersion.GetHashCode();
      if (ProcessId != 0) hash ^= ProcessId.GetHashCode();
      if (startTime_ != null) hash ^= StartTime.GetHashCode();
      if (TerminationTime.Length != 0) hash ^= TerminationTime.GetHashCode();
      if (ExeFileName.Length != 0) hash ^= ExeFileName.GetHashCode();
      if (ReportId.Length != 0) hash ^= ReportId.GetHashCode();
      if (PackageFullName.Length != 0) hash ^= PackageFullName.GetHashCode();
      if (PackageRelativeAppId.Length != 0) hash ^= PackageRelativeAppId.GetHashCode();
      if (HangType.Length != 0) hash ^= HangType.GetHashCode();
      if (Occurrence != 0) hash ^= Occurrence.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      output.WriteRawMessage(this);
    #else
      if (system_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(System);
      }
      if (AppName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(AppName);
      }
      if (AppVersion.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AppVersion);
      }
      if (ProcessId != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(ProcessId);
      }
      if (startTime_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(StartTime);
      }
      if (TerminationTime.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(TerminationTime);
      }
      if (ExeFileName.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(ExeFileName);
      }
      if (ReportId.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(ReportId);
      }
      if (PackageFullName.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(PackageFullName);
      }
      if (PackageRelativeAppId.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(PackageRelativeAppId);
      }
      if (HangType.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(HangType);
      }
      if (Occurrence != 0) {
        output.WriteRawTag(96);
        output.WriteUInt32(Occurrence);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (system_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(System);
      }
      if (AppName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(AppName);
      }
      if (AppVersion.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AppVersion);
      }
      if (ProcessId != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(ProcessId);
      }
      if (startTime_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(StartTime);
      }
      if (TerminationTime.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(TerminationTime);
      }
      if (ExeFileName.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(ExeFileName);
      }
      if (ReportId.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(ReportId);
      }
      if (PackageFullName.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(PackageFullName);
      }
      if (PackageRelativeAppId.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(PackageRelativeAppId);
      }
      if (HangType.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(HangType);
      }
      if (Occurrence != 0) {
        output.WriteRawTag(96);
        output.WriteUInt32(Occurrence);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    #endif

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (system_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(System);
      }
      if (AppName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AppName);
      }
      if (AppVersion.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AppVersion);
      }
      if (ProcessId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ProcessId);
      }
      if (startTime_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StartTime);
      }
      if (TerminationTime.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TerminationTime);
      }
      if (ExeFileName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ExeFileName);
      }
      if (ReportId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ReportId);
      }
      if (PackageFullName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PackageFullName);
      }
      if (PackageRelativeAppId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PackageRelativeAppId);
      }
      if (HangType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(HangType);
      }
      if (Occurrence != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Occurrence);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AppHangEventType other) {
      if (other == null) {
        return;
      }
      if (other.system_ != null) {
        if (system_ == null) {
          System = new global::Torritix.Serdes.Wevt.SystemPropertiesType();
        }
        System.MergeFrom(other.System);
      }
      if (other.AppName.Length != 0) {
        AppName = other.AppName;
      }
      if (other.AppVersion.Length != 0) {
        AppVersion = other.AppVersion;
      }
      if (other.ProcessId != 0) {
        ProcessId = other.ProcessId;
      }
      if (other.startTime_ != null) {
        if (startTime_ == null) {
          StartTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        StartTime.MergeFrom(other.StartTime);
      }
      if (other.TerminationTime.Length != 0) {
        TerminationTime = other.TerminationTime;
      }
      if (other.ExeFileName.Length != 0) {
        ExeFileName = other.ExeFileName;
      }
      if (other.ReportId.Length != 0) {
        ReportId = other.ReportId;
      }
      if (other.PackageFullName.Length != 0) {
        PackageFullName = other.PackageFullName;
      }
      if (other.PackageRelativeAppId.Length != 0) {
        PackageRelativeAppId = other.PackageRelativeAppId;
      }
      if (other.HangType.Length != 0) {
        HangType = other.HangType;
      }
      if (other.Occurrence != 0) {
        Occurrence = other.Occurrence;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      input.ReadRawMessage(this);
    #else
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            if (system_ == null) {
              System = new global::Torritix.Serdes.Wevt.SystemPropertiesType();
            }
            input.ReadMessage(System);
            break;
          }
          case 18: {
            AppName = input.ReadString();
            break;
          }
          case 26: {
            AppVersion = input.ReadString();
            break;
          }
          case 32: {
            ProcessId = input.ReadUInt32();
            break;
          }
          case 42: {
            if (startTime_ == null) {
              StartTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(StartTime);
            break;
          }
          case 50: {
            TerminationTime = input.ReadString();
            break;
          }
          case 58: {
            ExeFileName = input.ReadString();
            break;
          }
          case 66: {
            ReportId = input.ReadString();
            break;
          }
          case 74: {
            PackageFullName = input.ReadString();
            break;
          }
          case 82: {
            PackageRelativeAppId = input.ReadString();
            break;
          }
          case 90: {
            HangType = input.ReadString();
            break;
          }
          case 96: {
            Occurrence = input.ReadUInt32();
            break;
          }
        }
      }
    #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (system_ == null) {
              System = new global::Torritix.Serdes.Wevt.SystemPropertiesType();
            }
            input.ReadMessage(System);
            break;
          }
          case 18: {
            AppName = input.ReadString();
            break;
          }
          case 26: {
            AppVersion = input.ReadString();
            break;
          }
          case 32: {
            ProcessId = input.ReadUInt32();
            break;
          }
          case 42: {
            if (startTime_ == null) {
              StartTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(StartTime);
            break;
          }
          case 50: {
            TerminationTime = input.ReadString();
            break;
          }
          case 58: {
            ExeFileName = input.ReadString();
            break;
          }
          case 66: {
            ReportId = input.ReadString();
            break;
          }
          case 74: {
            PackageFullName = input.ReadString();
            break;
          }
          case 82: {
            PackageRelativeAppId = input.ReadString();
            break;
          }
          case 90: {
            HangType = input.ReadString();
            break;
          }
          case 96: {
            Occurrence = input.ReadUInt32();
            break;
          }
        }
      }
    }
    #endif

  }

}

#endregion Designer generated code
