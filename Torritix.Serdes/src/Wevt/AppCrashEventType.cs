#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.Serdes.Wevt {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class AppCrashEventType : pb::IMessage<AppCrashEventType>
  #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
  #endif
  {
    private static readonly pb::MessageParser<AppCrashEventType> _parser = new pb::MessageParser<AppCrashEventType>(() => new AppCrashEventType());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AppCrashEventType> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Torritix.Serdes.Wevt.EventReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppCrashEventType() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppCrashEventType(AppCrashEventType other) : this() {
      system_ = other.system_ != null ? other.system_.Clone() : null;
      appName_ = other.appName_;
      appVersion_ = other.appVersion_;
      appTimeStamp_ = other.appTimeStamp_ != null ? other.appTimeStamp_.Clone() : null;
      moduleName_ = other.moduleName_;
      moduleVersion_ = other.moduleVersion_;
      moduleTimeStamp_ = other.moduleTimeStamp_ != null ? other.moduleTimeStamp_.Clone() : null;
      exceptionCode_ = other.exceptionCode_;
      faultingOffset_ = other.faultingOffset_;
      processId_ = other.processId_;
      processCreationTime_ = other.processCreationTime_ != null ? other.processCreationTime_.Clone() : null;
      appPath_ = other.appPath_;
      modulePath_ = other.modulePath_;
      integratorReportId_ = other.integratorReportId_;
      packageFullName_ = other.packageFullName_;
      packageRelativeAppId_ = other.packageRelativeAppId_;
      occurrence_ = other.occurrence_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppCrashEventType Clone() {
      return new AppCrashEventType(this);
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

    /// <summary>Field number for the "AppTimeStamp" field.</summary>
    public const int AppTimeStampFieldNumber = 4;
    private global::Google.Protobuf.WellKnownTypes.Timestamp appTimeStamp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp AppTimeStamp {
      get { return appTimeStamp_; }
      set {
        appTimeStamp_ = value;
      }
    }

    /// <summary>Field number for the "ModuleName" field.</summary>
    public const int ModuleNameFieldNumber = 5;
    private string moduleName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ModuleName {
      get { return moduleName_; }
      set {
        moduleName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ModuleVersion" field.</summary>
    public const int ModuleVersionFieldNumber = 6;
    private string moduleVersion_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ModuleVersion {
      get { return moduleVersion_; }
      set {
        moduleVersion_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ModuleTimeStamp" field.</summary>
    public const int ModuleTimeStampFieldNumber = 7;
    private global::Google.Protobuf.WellKnownTypes.Timestamp moduleTimeStamp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp ModuleTimeStamp {
      get { return moduleTimeStamp_; }
      set {
        moduleTimeStamp_ = value;
      }
    }

    /// <summary>Field number for the "ExceptionCode" field.</summary>
    public const int ExceptionCodeFieldNumber = 8;
    private uint exceptionCode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ExceptionCode {
      get { return exceptionCode_; }
      set {
        exceptionCode_ = value;
      }
    }

    /// <summary>Field number for the "FaultingOffset" field.</summary>
    public const int FaultingOffsetFieldNumber = 9;
    private ulong faultingOffset_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong FaultingOffset {
      get { return faultingOffset_; }
      set {
        faultingOffset_ = value;
      }
    }

    /// <summary>Field number for the "ProcessId" field.</summary>
    public const int ProcessIdFieldNumber = 10;
    private uint processId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ProcessId {
      get { return processId_; }
      set {
        processId_ = value;
      }
    }

    /// <summary>Field number for the "ProcessCreationTime" field.</summary>
    public const int ProcessCreationTimeFieldNumber = 11;
    private global::Google.Protobuf.WellKnownTypes.Timestamp processCreationTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Timestamp ProcessCreationTime {
      get { return processCreationTime_; }
      set {
        processCreationTime_ = value;
      }
    }

    /// <summary>Field number for the "AppPath" field.</summary>
    public const int AppPathFieldNumber = 12;
    private string appPath_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AppPath {
      get { return appPath_; }
      set {
        appPath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ModulePath" field.</summary>
    public const int ModulePathFieldNumber = 13;
    private string modulePath_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ModulePath {
      get { return modulePath_; }
      set {
        modulePath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "IntegratorReportId" field.</summary>
    public const int IntegratorReportIdFieldNumber = 14;
    private string integratorReportId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string IntegratorReportId {
      get { return integratorReportId_; }
      set {
        integratorReportId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "PackageFullName" field.</summary>
    public const int PackageFullNameFieldNumber = 15;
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
    public const int PackageRelativeAppIdFieldNumber = 16;
    private string packageRelativeAppId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PackageRelativeAppId {
      get { return packageRelativeAppId_; }
      set {
        packageRelativeAppId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "occurrence" field.</summary>
    public const int OccurrenceFieldNumber = 17;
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
      return Equals(other as AppCrashEventType);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AppCrashEventType other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(System, other.System)) return false;
      if (AppName != other.AppName) return false;
      if (AppVersion != other.AppVersion) return false;
      if (!object.Equals(AppTimeStamp, other.AppTimeStamp)) return false;
      if (ModuleName != other.ModuleName) return false;
      if (ModuleVersion != other.ModuleVersion) return false;
      if (!object.Equals(ModuleTimeStamp, other.ModuleTimeStamp)) return false;
      if (ExceptionCode != other.ExceptionCode) return false;
      if (FaultingOffset != other.FaultingOffset) return false;
      if (ProcessId != other.ProcessId) return false;
      if (!object.Equals(ProcessCreationTime, other.ProcessCreationTime)) return false;
      if (AppPath != other.AppPath) return false;
      if (ModulePath != other.ModulePath) return false;
      if (IntegratorReportId != other.IntegratorReportId) return false;
      if (PackageFullName != other.PackageFullName) return false;
      if (PackageRelativeAppId != other.PackageRelativeAppId) return false;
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
      if (appTimeStamp_ != null) hash ^= AppTimeStamp.GetHashCode();
      if (ModuleName.Length != 0) hash ^= ModuleName.GetHashCode();
      if (ModuleVersion.Length != 0) hash ^= ModuleVersion.GetHashCode();
      if (moduleTimeStamp_ != null) hash ^= ModuleTimeStamp.GetHashCode();
      if (ExceptionCode != 0) hash ^= ExceptionCode.GetHashCode();
      if (FaultingOffset != 0UL) hash ^= FaultingOffset.GetHashCode();
      if (ProcessId != 0) hash ^= ProcessId.GetHashCode();
      if (processCreationTime_ != null) hash ^= ProcessCreationTime.GetHashCode();
      if (AppPath.Length != 0) hash ^= AppPath.GetHashCode();
      if (ModulePath.Length != 0) hash ^= ModulePath.GetHashCode();
      if (IntegratorReportId.Length != 0) hash ^= IntegratorReportId.GetHashCode();
      if (PackageFullName.Length != 0) hash ^= PackageFullName.GetHashCode();
      if (PackageRelativeAppId.Length != 0) hash ^= PackageRelativeAppId.GetHashCode();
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
      if (appTimeStamp_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(AppTimeStamp);
      }
      if (ModuleName.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ModuleName);
      }
      if (ModuleVersion.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(ModuleVersion);
      }
      if (moduleTimeStamp_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(ModuleTimeStamp);
      }
      if (ExceptionCode != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(ExceptionCode);
      }
      if (FaultingOffset != 0UL) {
        output.WriteRawTag(72);
        output.WriteUInt64(FaultingOffset);
      }
      if (ProcessId != 0) {
        output.WriteRawTag(80);
        output.WriteUInt32(ProcessId);
      }
      if (processCreationTime_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(ProcessCreationTime);
      }
      if (AppPath.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(AppPath);
      }
      if (ModulePath.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(ModulePath);
      }
      if (IntegratorReportId.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(IntegratorReportId);
      }
      if (PackageFullName.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(PackageFullName);
      }
      if (PackageRelativeAppId.Length != 0) {
        output.WriteRawTag(130, 1);
        output.WriteString(PackageRelativeAppId);
      }
      if (Occurrence != 0) {
        output.WriteRawTag(136, 1);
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
      if (appTimeStamp_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(AppTimeStamp);
      }
      if (ModuleName.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ModuleName);
      }
      if (ModuleVersion.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(ModuleVersion);
      }
      if (moduleTimeStamp_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(ModuleTimeStamp);
      }
      if (ExceptionCode != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(ExceptionCode);
      }
      if (FaultingOffset != 0UL) {
        output.WriteRawTag(72);
        output.WriteUInt64(FaultingOffset);
      }
      if (ProcessId != 0) {
        output.WriteRawTag(80);
        output.WriteUInt32(ProcessId);
      }
      if (processCreationTime_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(ProcessCreationTime);
      }
      if (AppPath.Length != 0) {
        output.WriteRawTag(98);
        output.WriteString(AppPath);
      }
      if (ModulePath.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(ModulePath);
      }
      if (IntegratorReportId.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(IntegratorReportId);
      }
      if (PackageFullName.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(PackageFullName);
      }
      if (PackageRelativeAppId.Length != 0) {
        output.WriteRawTag(130, 1);
        output.WriteString(PackageRelativeAppId);
      }
      if (Occurrence != 0) {
        output.WriteRawTag(136, 1);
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
      if (appTimeStamp_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AppTimeStamp);
      }
      if (ModuleName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ModuleName);
      }
      if (ModuleVersion.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ModuleVersion);
      }
      if (moduleTimeStamp_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ModuleTimeStamp);
      }
      if (ExceptionCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ExceptionCode);
      }
      if (FaultingOffset != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(FaultingOffset);
      }
      if (ProcessId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ProcessId);
      }
      if (processCreationTime_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProcessCreationTime);
      }
      if (AppPath.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AppPath);
      }
      if (ModulePath.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ModulePath);
      }
      if (IntegratorReportId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(IntegratorReportId);
      }
      if (PackageFullName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PackageFullName);
      }
      if (PackageRelativeAppId.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(PackageRelativeAppId);
      }
      if (Occurrence != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Occurrence);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AppCrashEventType other) {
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
      if (other.appTimeStamp_ != null) {
        if (appTimeStamp_ == null) {
          AppTimeStamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        AppTimeStamp.MergeFrom(other.AppTimeStamp);
      }
      if (other.ModuleName.Length != 0) {
        ModuleName = other.ModuleName;
      }
      if (other.ModuleVersion.Length != 0) {
        ModuleVersion = other.ModuleVersion;
      }
      if (other.moduleTimeStamp_ != null) {
        if (moduleTimeStamp_ == null) {
          ModuleTimeStamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        ModuleTimeStamp.MergeFrom(other.ModuleTimeStamp);
      }
      if (other.ExceptionCode != 0) {
        ExceptionCode = other.ExceptionCode;
      }
      if (other.FaultingOffset != 0UL) {
        FaultingOffset = other.FaultingOffset;
      }
      if (other.ProcessId != 0) {
        ProcessId = other.ProcessId;
      }
      if (other.processCreationTime_ != null) {
        if (processCreationTime_ == null) {
          ProcessCreationTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        ProcessCreationTime.MergeFrom(other.ProcessCreationTime);
      }
      if (other.AppPath.Length != 0) {
        AppPath = other.AppPath;
      }
      if (other.ModulePath.Length != 0) {
        ModulePath = other.ModulePath;
      }
      if (other.IntegratorReportId.Length != 0) {
        IntegratorReportId = other.IntegratorReportId;
      }
      if (other.PackageFullName.Length != 0) {
        PackageFullName = other.PackageFullName;
      }
      if (other.PackageRelativeAppId.Length != 0) {
        PackageRelativeAppId = other.PackageRelativeAppId;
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
          case 34: {
            if (appTimeStamp_ == null) {
              AppTimeStamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(AppTimeStamp);
            break;
          }
          case 42: {
            ModuleName = input.ReadString();
            break;
          }
          case 50: {
            ModuleVersion = input.ReadString();
            break;
          }
          case 58: {
            if (moduleTimeStamp_ == null) {
              ModuleTimeStamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(ModuleTimeStamp);
            break;
          }
          case 64: {
            ExceptionCode = input.ReadUInt32();
            break;
          }
          case 72: {
            FaultingOffset = input.ReadUInt64();
            break;
          }
          case 80: {
            ProcessId = input.ReadUInt32();
            break;
          }
          case 90: {
            if (processCreationTime_ == null) {
              ProcessCreationTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(ProcessCreationTime);
            break;
          }
          case 98: {
            AppPath = input.ReadString();
            break;
          }
          case 106: {
            ModulePath = input.ReadString();
            break;
          }
          case 114: {
            IntegratorReportId = input.ReadString();
            break;
          }
          case 122: {
            PackageFullName = input.ReadString();
            break;
          }
          case 130: {
            PackageRelativeAppId = input.ReadString();
            break;
          }
          case 136: {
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
          case 34: {
            if (appTimeStamp_ == null) {
              AppTimeStamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(AppTimeStamp);
            break;
          }
          case 42: {
            ModuleName = input.ReadString();
            break;
          }
          case 50: {
            ModuleVersion = input.ReadString();
            break;
          }
          case 58: {
            if (moduleTimeStamp_ == null) {
              ModuleTimeStamp = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(ModuleTimeStamp);
            break;
          }
          case 64: {
            ExceptionCode = input.ReadUInt32();
            break;
          }
          case 72: {
            FaultingOffset = input.ReadUInt64();
            break;
          }
          case 80: {
            ProcessId = input.ReadUInt32();
            break;
          }
          case 90: {
            if (processCreationTime_ == null) {
              ProcessCreationTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(ProcessCreationTime);
            break;
          }
          case 98: {
            AppPath = input.ReadString();
            break;
          }
          case 106: {
            ModulePath = input.ReadString();
            break;
          }
          case 114: {
            IntegratorReportId = input.ReadString();
            break;
          }
          case 122: {
            PackageFullName = input.ReadString();
            break;
          }
          case 130: {
            PackageRelativeAppId = input.ReadString();
            break;
          }
          case 136: {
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
