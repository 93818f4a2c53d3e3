using System;
using System.Diagnostics;
using Google.Protobuf;
using System.CodeDom.Compiler;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
namespace Torritix.TechHub.Datatypes
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class BsodEvent : IMessage<BsodEvent>, IMessage, IEquatable<BsodEvent>, IDeepCloneable<BsodEvent>, IBufferMessage, IMetadataProvider<CollectionDatatypeMetadata>
    {
        private static readonly MessageParser<BsodEvent> _parser = new MessageParser<BsodEvent>(() => new BsodEvent());
        private UnknownFieldSet _unknownFields;

        public const int BugCheckTimeFieldNumber = 1;
        private Timestamp bugCheckTime_;
        public const int SeverityFieldNumber = 2;
        private EventSeverityLevel severity_;
        public const int OriginalRecordIdFieldNumber = 3;
        private static readonly FieldCodec<long?> _single_originalRecordId_codec = FieldCodec.ForStructWrapper<long>(26u);
        private long? originalRecordId_;
        public const int BugCheckCodeFieldNumber = 4;
        private static readonly FieldCodec<uint?> _single_bugCheckCode_codec = FieldCodec.ForStructWrapper<uint>(34u);
        private uint? bugCheckCode_;
        public const int BugCheckDescriptionFieldNumber = 5;
        private static readonly FieldCodec<string> _single_bugCheckDescription_codec = FieldCodec.ForClassWrapper<string>(42u);
        private string bugCheckDescription_;
        public const int BugCheckParam1FieldNumber = 6;
        private static readonly FieldCodec<ulong?> _single_bugCheckParam1_codec = FieldCodec.ForStructWrapper<ulong>(50u);
        private ulong? bugCheckParam1_;
        public const int BugCheckParam2FieldNumber = 7;
        private static readonly FieldCodec<ulong?> _single_bugCheckParam2_codec = FieldCodec.ForStructWrapper<ulong>(58u);
        private ulong? bugCheckParam2_;
        public const int BugCheckParam3FieldNumber = 8;
        private static readonly FieldCodec<ulong?> _single_bugCheckParam3_codec = FieldCodec.ForStructWrapper<ulong>(66u);
        private ulong? bugCheckParam3_;
        public const int BugCheckParam4FieldNumber = 9;
        private static readonly FieldCodec<ulong?> _single_bugCheckParam4_codec = FieldCodec.ForStructWrapper<ulong>(74u);
        private ulong? bugCheckParam4_;
        public const int BugCheckStackFieldNumber = 10;
        private static readonly FieldCodec<string> _repeated_bugCheckStack_codec = FieldCodec.ForString(82u);
        private readonly RepeatedField<string> bugCheckStack_ = new RepeatedField<string>();
        public const int BugCheckTopDriverServiceNameFieldNumber = 11;
        private static readonly FieldCodec<string> _single_bugCheckTopDriverServiceName_codec = FieldCodec.ForClassWrapper<string>(90u);
        private string bugCheckTopDriverServiceName_;
        public const int BugCheckTopDriverFriendlyNameFieldNumber = 12;
        private static readonly FieldCodec<string> _single_bugCheckTopDriverFriendlyName_codec = FieldCodec.ForClassWrapper<string>(98u);
        private string bugCheckTopDriverFriendlyName_;
        public const int BugCheckTopDriverVersionFieldNumber = 13;
        private static readonly FieldCodec<string> _single_bugCheckTopDriverVersion_codec = FieldCodec.ForClassWrapper<string>(106u);
        private string bugCheckTopDriverVersion_;
        public const int BugCheckTopDriverImagePathFieldNumber = 14;
        private static readonly FieldCodec<string> _single_bugCheckTopDriverImagePath_codec = FieldCodec.ForClassWrapper<string>(114u);
        private string bugCheckTopDriverImagePath_;
        public const int BugCheckReportIDFieldNumber = 15;
        private static readonly FieldCodec<string> _single_bugCheckReportID_codec = FieldCodec.ForClassWrapper<string>(122u);
        private string bugCheckReportID_;
        public const int DumpFilePathFieldNumber = 16;
        private static readonly FieldCodec<string> _single_dumpFilePath_codec = FieldCodec.ForClassWrapper<string>(130u);
        private string dumpFilePath_;
        public const int BugCheckTopDriverChecksumFieldNumber = 17;
        private static readonly FieldCodec<string> _single_bugCheckTopDriverChecksum_codec = FieldCodec.ForClassWrapper<string>(138u);
        private string bugCheckTopDriverChecksum_;
        public const int BugCheckStringFieldNumber = 18;
        private static readonly FieldCodec<string> _single_bugCheckString_codec = FieldCodec.ForClassWrapper<string>(146u);
        private string bugCheckString_;
        public const int FaultBucketFieldNumber = 19;
        private static readonly FieldCodec<string> _single_faultBucket_codec = FieldCodec.ForClassWrapper<string>(154u);
        private string faultBucket_;
        public const int HashedBucketFieldNumber = 20;
        private static readonly FieldCodec<string> _single_hashedBucket_codec = FieldCodec.ForClassWrapper<string>(162u);
        private string hashedBucket_;
        public const int KernelModeCrashDumpSettingFieldNumber = 21;
        private static readonly FieldCodec<string> _single_kernelModeCrashDumpSetting_codec = FieldCodec.ForClassWrapper<string>(170u);
        private string kernelModeCrashDumpSetting_;

        private static readonly CollectionDatatypeMetadata _metadata = new CollectionDatatypeMetadata(
            new DatatypeId("{30800114-bf1c-4a43-9011-62ab96f86ec4}"),
            "BsodEvent",
            CommonValues.Version1,
            CommodityType.Event,
            "EventLog.proto",
            DatatypeState.Enabled,
            CollectionTrigger.Periodic,
            Volatility.Nonvolatile,
            TimeSpan.FromDays(1d),
            TimeSpan.FromSeconds(15d))
        {
            Description = "BSOD"
        };

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<BsodEvent> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return EventLogReflection.Descriptor.MessageTypes[6]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        public CollectionDatatypeMetadata Metadata { get; } = _metadata;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BsodEvent()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BsodEvent(BsodEvent other) : this()
        {
            bugCheckTime_ = other.bugCheckTime_ != null ? other.bugCheckTime_.Clone() : null;
            severity_ = other.severity_;
            OriginalRecordId = other.OriginalRecordId;
            BugCheckCode = other.BugCheckCode;
            BugCheckDescription = other.BugCheckDescription;
            BugCheckParam1 = other.BugCheckParam1;
            BugCheckParam2 = other.BugCheckParam2;
            BugCheckParam3 = other.BugCheckParam3;
            BugCheckParam4 = other.BugCheckParam4;
            bugCheckStack_ = other.bugCheckStack_.Clone();
            BugCheckTopDriverServiceName = other.BugCheckTopDriverServiceName;
            BugCheckTopDriverFriendlyName = other.BugCheckTopDriverFriendlyName;
            BugCheckTopDriverVersion = other.BugCheckTopDriverVersion;
            BugCheckTopDriverImagePath = other.BugCheckTopDriverImagePath;
            BugCheckReportID = other.BugCheckReportID;
            DumpFilePath = other.DumpFilePath;
            BugCheckTopDriverChecksum = other.BugCheckTopDriverChecksum;
            BugCheckString = other.BugCheckString;
            FaultBucket = other.FaultBucket;
            HashedBucket = other.HashedBucket;
            KernelModeCrashDumpSetting = other.KernelModeCrashDumpSetting;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BsodEvent Clone()
        {
            return new BsodEvent(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public global::Google.Protobuf.WellKnownTypes.Timestamp BugCheckTime
        {
            get { return bugCheckTime_; }
            set { bugCheckTime_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EventSeverityLevel Severity
        {
            get { return severity_; }
            set { severity_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long? OriginalRecordId
        {
            get { return originalRecordId_; }
            set { originalRecordId_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint? BugCheckCode
        {
            get { return bugCheckCode_; }
            set { bugCheckCode_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string BugCheckDescription
        {
            get { return bugCheckDescription_; }
            set { bugCheckDescription_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ulong? BugCheckParam1
        {
            get { return bugCheckParam1_; }
            set { bugCheckParam1_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ulong? BugCheckParam2
        {
            get { return bugCheckParam2_; }
            set { bugCheckParam2_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ulong? BugCheckParam3
        {
            get { return bugCheckParam3_; }
            set { bugCheckParam3_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ulong? BugCheckParam4
        {
            get { return bugCheckParam4_; }
            set { bugCheckParam4_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<string> BugCheckStack
        {
            get { return bugCheckStack_; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string BugCheckTopDriverServiceName
        {
            get { return bugCheckTopDriverServiceName_; }
            set { bugCheckTopDriverServiceName_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string BugCheckTopDriverFriendlyName
        {
            get { return bugCheckTopDriverFriendlyName_; }
            set { bugCheckTopDriverFriendlyName_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string BugCheckTopDriverVersion
        {
            get { return bugCheckTopDriverVersion_; }
            set { bugCheckTopDriverVersion_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string BugCheckTopDriverImagePath
        {
            get { return bugCheckTopDriverImagePath_; }
            set { bugCheckTopDriverImagePath_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string BugCheckReportID
        {
            get { return bugCheckReportID_; }
            set { bugCheckReportID_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string DumpFilePath
        {
            get { return dumpFilePath_; }
            set { dumpFilePath_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string BugCheckTopDriverChecksum
        {
            get { return bugCheckTopDriverChecksum_; }
            set { bugCheckTopDriverChecksum_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string BugCheckString
        {
            get { return bugCheckString_; }
            set { bugCheckString_ = value; }
        }

        [global::System.ObsoleteAttribute]
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string FaultBucket
        {
            get { return faultBucket_; }
            set { faultBucket_ = value; }
        }

        [global::System.ObsoleteAttribute]
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string HashedBucket
        {
            get { return hashedBucket_; }
            set { hashedBucket_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string KernelModeCrashDumpSetting
        {
            get { return kernelModeCrashDumpSetting_; }
            set { kernelModeCrashDumpSetting_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as BsodEvent);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(BsodEvent other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (!object.Equals(BugCheckTime, other.BugCheckTime)) return false;
            if (Severity != other.Severity) return false;
            if (OriginalRecordId != other.OriginalRecordId) return false;
            if (BugCheckCode != other.BugCheckCode) return false;
            if (BugCheckDescription != other.BugCheckDescription) return false;
            if (BugCheckParam1 != other.BugCheckParam1) return false;
            if (BugCheckParam2 != other.BugCheckParam2) return false;
            if (BugCheckParam3 != other.BugCheckParam3) return false;
            if (BugCheckParam4 != other.BugCheckParam4) return false;
            if (!bugCheckStack_.Equals(other.bugCheckStack_)) return false;
            if (BugCheckTopDriverServiceName != other.BugCheckTopDriverServiceName) return false;
            if (BugCheckTopDriverFriendlyName != other.BugCheckTopDriverFriendlyName) return false;
            if (BugCheckTopDriverVersion != other.BugCheckTopDriverVersion) return false;
            if (BugCheckTopDriverImagePath != other.BugCheckTopDriverImagePath) return false;
            if (BugCheckReportID != other.BugCheckReportID) return false;
            if (DumpFilePath != other.DumpFilePath) return false;
            if (BugCheckTopDriverChecksum != other.BugCheckTopDriverChecksum) return false;
            if (BugCheckString != other.BugCheckString) return false;
            if (FaultBucket != other.FaultBucket) return false;
            if (HashedBucket != other.HashedBucket) return false;
            if (KernelModeCrashDumpSetting != other.KernelModeCrashDumpSetting) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (bugCheckTime_ != null) hash ^= BugCheckTime.GetHashCode();
            if (Severity != default(EventSeverityLevel)) hash ^= Severity.GetHashCode();
            if (originalRecordId_ != null) hash ^= OriginalRecordId.GetHashCode();
            if (bugCheckCode_ != null) hash ^= BugCheckCode.GetHashCode();
            if (bugCheckDescription_ != null) hash ^= BugCheckDescription.GetHashCode();
            if (bugCheckParam1_ != null) hash ^= BugCheckParam1.GetHashCode();
            if (bugCheckParam2_ != null) hash ^= BugCheckParam2.GetHashCode();
            if (bugCheckParam3_ != null) hash ^= BugCheckParam3.GetHashCode();
            if (bugCheckParam4_ != null) hash ^= BugCheckParam4.GetHashCode();
            hash ^= bugCheckStack_.GetHashCode();
            if (bugCheckTopDriverServiceName_ != null) hash ^= BugCheckTopDriverServiceName.GetHashCode();
            if (bugCheckTopDriverFriendlyName_ != null) hash ^= BugCheckTopDriverFriendlyName.GetHashCode();
            if (bugCheckTopDriverVersion_ != null) hash ^= BugCheckTopDriverVersion.GetHashCode();
            if (bugCheckTopDriverImagePath_ != null) hash ^= BugCheckTopDriverImagePath.GetHashCode();
            if (bugCheckReportID_ != null) hash ^= BugCheckReportID.GetHashCode();
            if (dumpFilePath_ != null) hash ^= DumpFilePath.GetHashCode();
            if (bugCheckTopDriverChecksum_ != null) hash ^= BugCheckTopDriverChecksum.GetHashCode();
            if (bugCheckString_ != null) hash ^= BugCheckString.GetHashCode();
            if (faultBucket_ != null) hash ^= FaultBucket.GetHashCode();
            if (hashedBucket_ != null) hash ^= HashedBucket.GetHashCode();
            if (kernelModeCrashDumpSetting_ != null) hash ^= KernelModeCrashDumpSetting.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (bugCheckTime_ != null)
            {
                output.WriteRawTag(10);
                output.WriteMessage(BugCheckTime);
            }
            if (Severity != default(EventSeverityLevel))
            {
                output.WriteRawTag(16);
                output.WriteEnum((int)Severity);
            }
            if (originalRecordId_ != null)
            {
                _single_originalRecordId_codec.WriteTagAndValue(ref output, OriginalRecordId);
            }
            if (bugCheckCode_ != null)
            {
                _single_bugCheckCode_codec.WriteTagAndValue(ref output, BugCheckCode);
            }
            if (bugCheckDescription_ != null)
            {
                _single_bugCheckDescription_codec.WriteTagAndValue(ref output, BugCheckDescription);
            }
            if (bugCheckParam1_ != null)
            {
                _single_bugCheckParam1_codec.WriteTagAndValue(ref output, BugCheckParam1);
            }
            if (bugCheckParam2_ != null)
            {
                _single_bugCheckParam2_codec.WriteTagAndValue(ref output, BugCheckParam2);
            }
            if (bugCheckParam3_ != null)
            {
                _single_bugCheckParam3_codec.WriteTagAndValue(ref output, BugCheckParam3);
            }
            if (bugCheckParam4_ != null)
            {
                _single_bugCheckParam4_codec.WriteTagAndValue(ref output, BugCheckParam4);
            }
            bugCheckStack_.WriteTo(ref output, _repeated_bugCheckStack_codec);
            if (bugCheckTopDriverServiceName_ != null)
            {
                _single_bugCheckTopDriverServiceName_codec.WriteTagAndValue(ref output, BugCheckTopDriverServiceName);
            }
            if (bugCheckTopDriverFriendlyName_ != null)
            {
                _single_bugCheckTopDriverFriendlyName_codec.WriteTagAndValue(ref output, BugCheckTopDriverFriendlyName);
            }
            if (bugCheckTopDriverVersion_ != null)
            {
                _single_bugCheckTopDriverVersion_codec.WriteTagAndValue(ref output, BugCheckTopDriverVersion);
            }
            if (bugCheckTopDriverImagePath_ != null)
            {
                _single_bugCheckTopDriverImagePath_codec.WriteTagAndValue(ref output, BugCheckTopDriverImagePath);
            }
            if (bugCheckReportID_ != null)
            {
                _single_bugCheckReportID_codec.WriteTagAndValue(ref output, BugCheckReportID);
            }
            if (dumpFilePath_ != null)
            {
                _single_dumpFilePath_codec.WriteTagAndValue(ref output, DumpFilePath);
            }
            if (bugCheckTopDriverChecksum_ != null)
            {
                _single_bugCheckTopDriverChecksum_codec.WriteTagAndValue(ref output, BugCheckTopDriverChecksum);
            }
            if (bugCheckString_ != null)
            {
                _single_bugCheckString_codec.WriteTagAndValue(ref output, BugCheckString);
            }
            if (faultBucket_ != null)
            {
                _single_faultBucket_codec.WriteTagAndValue(ref output, FaultBucket);
            }
            if (hashedBucket_ != null)
            {
                _single_hashedBucket_codec.WriteTagAndValue(ref output, HashedBucket);
            }
            if (kernelModeCrashDumpSetting_ != null)
            {
                _single_kernelModeCrashDumpSetting_codec.WriteTagAndValue(ref output, KernelModeCrashDumpSetting);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (bugCheckTime_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(BugCheckTime);
            }
            if (Severity != default(EventSeverityLevel))
            {
                size += 1 + CodedOutputStream.ComputeEnumSize((int)Severity);
            }
            if (originalRecordId_ != null)
            {
                size += _single_originalRecordId_codec.CalculateSizeWithTag(OriginalRecordId);
            }
            if (bugCheckCode_ != null)
            {
                size += _single_bugCheckCode_codec.CalculateSizeWithTag(BugCheckCode);
            }
            if (bugCheckDescription_ != null)
            {
                size += _single_bugCheckDescription_codec.CalculateSizeWithTag(BugCheckDescription);
            }
            if (bugCheckParam1_ != null)
            {
                size += _single_bugCheckParam1_codec.CalculateSizeWithTag(BugCheckParam1);
            }
            if (bugCheckParam2_ != null)
            {
                size += _single_bugCheckParam2_codec.CalculateSizeWithTag(BugCheckParam2);
            }
            if (bugCheckParam3_ != null)
            {
                size += _single_bugCheckParam3_codec.CalculateSizeWithTag(BugCheckParam3);
            }
            if (bugCheckParam4_ != null)
            {
                size += _single_bugCheckParam4_codec.CalculateSizeWithTag(BugCheckParam4);
            }
            size += bugCheckStack_.CalculateSize(_repeated_bugCheckStack_codec);
            if (bugCheckTopDriverServiceName_ != null)
            {
                size += _single_bugCheckTopDriverServiceName_codec.CalculateSizeWithTag(BugCheckTopDriverServiceName);
            }
            if (bugCheckTopDriverFriendlyName_ != null)
            {
                size += _single_bugCheckTopDriverFriendlyName_codec.CalculateSizeWithTag(BugCheckTopDriverFriendlyName);
            }
            if (bugCheckTopDriverVersion_ != null)
            {
                size += _single_bugCheckTopDriverVersion_codec.CalculateSizeWithTag(BugCheckTopDriverVersion);
            }
            if (bugCheckTopDriverImagePath_ != null)
            {
                size += _single_bugCheckTopDriverImagePath_codec.CalculateSizeWithTag(BugCheckTopDriverImagePath);
            }
            if (bugCheckReportID_ != null)
            {
                size += _single_bugCheckReportID_codec.CalculateSizeWithTag(BugCheckReportID);
            }
            if (dumpFilePath_ != null)
            {
                size += _single_dumpFilePath_codec.CalculateSizeWithTag(DumpFilePath);
            }
            if (bugCheckTopDriverChecksum_ != null)
            {
                size += _single_bugCheckTopDriverChecksum_codec.CalculateSizeWithTag(BugCheckTopDriverChecksum);
            }
            if (bugCheckString_ != null)
            {
                size += _single_bugCheckString_codec.CalculateSizeWithTag(BugCheckString);
            }
            if (faultBucket_ != null)
            {
                size += _single_faultBucket_codec.CalculateSizeWithTag(FaultBucket);
            }
            if (hashedBucket_ != null)
            {
                size += _single_hashedBucket_codec.CalculateSizeWithTag(HashedBucket);
            }
            if (kernelModeCrashDumpSetting_ != null)
            {
                size += _single_kernelModeCrashDumpSetting_codec.CalculateSizeWithTag(KernelModeCrashDumpSetting);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(BsodEvent other)
        {
            if (other == null)
            {
                return;
            }
            if (other.bugCheckTime_ != null)
            {
                if (bugCheckTime_ == null)
                {
                    BugCheckTime = new Timestamp();
                }
                BugCheckTime.MergeFrom(other.BugCheckTime);
            }
            if (other.Severity != default(EventSeverityLevel))
            {
                Severity = other.Severity;
            }
            if (other.originalRecordId_ != null)
            {
                if (originalRecordId_ == null || other.OriginalRecordId != 0L)
                {
                    OriginalRecordId = other.OriginalRecordId;
                }
            }
            if (other.bugCheckCode_ != null)
            {
                if (bugCheckCode_ == null || other.BugCheckCode != 0u)
                {
                    BugCheckCode = other.BugCheckCode;
                }
            }
            if (other.bugCheckDescription_ != null)
            {
                if (bugCheckDescription_ == null || other.BugCheckDescription != "")
                {
                    BugCheckDescription = other.BugCheckDescription;
                }
            }
            if (other.bugCheckParam1_ != null)
            {
                if (bugCheckParam1_ == null || other.BugCheckParam1 != 0ul)
                {
                    BugCheckParam1 = other.BugCheckParam1;
                }
            }
            if (other.bugCheckParam2_ != null)
            {
                if (bugCheckParam2_ == null || other.BugCheckParam2 != 0ul)
                {
                    BugCheckParam2 = other.BugCheckParam2;
                }
            }
            if (other.bugCheckParam3_ != null)
            {
                if (bugCheckParam3_ == null || other.BugCheckParam3 != 0ul)
                {
                    BugCheckParam3 = other.BugCheckParam3;
                }
            }
            if (other.bugCheckParam4_ != null)
            {
                if (bugCheckParam4_ == null || other.BugCheckParam4 != 0ul)
                {
                    BugCheckParam4 = other.BugCheckParam4;
                }
            }
            bugCheckStack_.Add(other.bugCheckStack_);
            if (other.bugCheckTopDriverServiceName_ != null)
            {
                if (bugCheckTopDriverServiceName_ == null || other.BugCheckTopDriverServiceName != "")
                {
                    BugCheckTopDriverServiceName = other.BugCheckTopDriverServiceName;
                }
            }
            if (other.bugCheckTopDriverFriendlyName_ != null)
            {
                if (bugCheckTopDriverFriendlyName_ == null || other.BugCheckTopDriverFriendlyName != "")
                {
                    BugCheckTopDriverFriendlyName = other.BugCheckTopDriverFriendlyName;
                }
            }
            if (other.bugCheckTopDriverVersion_ != null)
            {
                if (bugCheckTopDriverVersion_ == null || other.BugCheckTopDriverVersion != "")
                {
                    BugCheckTopDriverVersion = other.BugCheckTopDriverVersion;
                }
            }
            if (other.bugCheckTopDriverImagePath_ != null)
            {
                if (bugCheckTopDriverImagePath_ == null || other.BugCheckTopDriverImagePath != "")
                {
                    BugCheckTopDriverImagePath = other.BugCheckTopDriverImagePath;
                }
            }
            if (other.bugCheckReportID_ != null)
            {
                if (bugCheckReportID_ == null || other.BugCheckReportID != "")
                {
                    BugCheckReportID = other.BugCheckReportID;
                }
            }
            if (other.dumpFilePath_ != null)
            {
                if (dumpFilePath_ == null || other.DumpFilePath != "")
                {
                    DumpFilePath = other.DumpFilePath;
                }
            }
            if (other.bugCheckTopDriverChecksum_ != null)
            {
                if (bugCheckTopDriverChecksum_ == null || other.BugCheckTopDriverChecksum != "")
                {
                    BugCheckTopDriverChecksum = other.BugCheckTopDriverChecksum;
                }
            }
            if (other.bugCheckString_ != null)
            {
                if (bugCheckString_ == null || other.BugCheckString != "")
                {
                    BugCheckString = other.BugCheckString;
                }
            }
            if (other.faultBucket_ != null)
            {
                if (faultBucket_ == null || other.FaultBucket != "")
                {
                    FaultBucket = other.FaultBucket;
                }
            }
            if (other.hashedBucket_ != null)
            {
                if (hashedBucket_ == null || other.HashedBucket != "")
                {
                    HashedBucket = other.HashedBucket;
                }
            }
            if (other.kernelModeCrashDumpSetting_ != null)
            {
                if (kernelModeCrashDumpSetting_ == null || other.KernelModeCrashDumpSetting != "")
                {
                    KernelModeCrashDumpSetting = other.KernelModeCrashDumpSetting;
                }
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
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
                        if (bugCheckTime_ == null)
                        {
                            BugCheckTime = new Timestamp();
                        }
                        input.ReadMessage(BugCheckTime);
                        break;
                    }
                    case 16:
                    {
                        Severity = (EventSeverityLevel)input.ReadEnum();
                        break;
                    }
                    case 26:
                    {
                        long? value = _single_originalRecordId_codec.Read(ref input);
                        if (originalRecordId_ == null || value != 0L)
                        {
                            OriginalRecordId = value;
                        }
                        break;
                    }
                    case 34:
                    {
                        uint? value = _single_bugCheckCode_codec.Read(ref input);
                        if (bugCheckCode_ == null || value != 0u)
                        {
                            BugCheckCode = value;
                        }
                        break;
                    }
                    case 42:
                    {
                        string value = _single_bugCheckDescription_codec.Read(ref input);
                        if (bugCheckDescription_ == null || value != "")
                        {
                            BugCheckDescription = value;
                        }
                        break;
                    }
                    case 50:
                    {
                        ulong? value = _single_bugCheckParam1_codec.Read(ref input);
                        if (bugCheckParam1_ == null || value != 0ul)
                        {
                            BugCheckParam1 = value;
                        }
                        break;
                    }
                    case 58:
                    {
                        ulong? value = _single_bugCheckParam2_codec.Read(ref input);
                        if (bugCheckParam2_ == null || value != 0ul)
                        {
                            BugCheckParam2 = value;
                        }
                        break;
                    }
                    case 66:
                    {
                        ulong? value = _single_bugCheckParam3_codec.Read(ref input);
                        if (bugCheckParam3_ == null || value != 0ul)
                        {
                            BugCheckParam3 = value;
                        }
                        break;
                    }
                    case 74:
                    {
                        ulong? value = _single_bugCheckParam4_codec.Read(ref input);
                        if (bugCheckParam4_ == null || value != 0ul)
                        {
                            BugCheckParam4 = value;
                        }
                        break;
                    }
                    case 82:
                    {
                        bugCheckStack_.AddEntriesFrom(ref input, _repeated_bugCheckStack_codec);
                        break;
                    }
                    case 90:
                    {
                        string value = _single_bugCheckTopDriverServiceName_codec.Read(ref input);
                        if (bugCheckTopDriverServiceName_ == null || value != "")
                        {
                            BugCheckTopDriverServiceName = value;
                        }
                        break;
                    }
                    case 98:
                    {
                        string value = _single_bugCheckTopDriverFriendlyName_codec.Read(ref input);
                        if (bugCheckTopDriverFriendlyName_ == null || value != "")
                        {
                            BugCheckTopDriverFriendlyName = value;
                        }
                        break;
                    }
                    case 106:
                    {
                        string value = _single_bugCheckTopDriverVersion_codec.Read(ref input);
                        if (bugCheckTopDriverVersion_ == null || value != "")
                        {
                            BugCheckTopDriverVersion = value;
                        }
                        break;
                    }
                    case 114:
                    {
                        string value = _single_bugCheckTopDriverImagePath_codec.Read(ref input);
                        if (bugCheckTopDriverImagePath_ == null || value != "")
                        {
                            BugCheckTopDriverImagePath = value;
                        }
                        break;
                    }
                    case 122:
                    {
                        string value = _single_bugCheckReportID_codec.Read(ref input);
                        if (bugCheckReportID_ == null || value != "")
                        {
                            BugCheckReportID = value;
                        }
                        break;
                    }
                    case 130:
                    {
                        string value = _single_dumpFilePath_codec.Read(ref input);
                        if (dumpFilePath_ == null || value != "")
                        {
                            DumpFilePath = value;
                        }
                        break;
                    }
                    case 138:
                    {
                        string value = _single_bugCheckTopDriverChecksum_codec.Read(ref input);
                        if (bugCheckTopDriverChecksum_ == null || value != "")
                        {
                            BugCheckTopDriverChecksum = value;
                        }
                        break;
                    }
                    case 146:
                    {
                        string value = _single_bugCheckString_codec.Read(ref input);
                        if (bugCheckString_ == null || value != "")
                        {
                            BugCheckString = value;
                        }
                        break;
                    }
                    case 154:
                    {
                        string value = _single_faultBucket_codec.Read(ref input);
                        if (faultBucket_ == null || value != "")
                        {
                            FaultBucket = value;
                        }
                        break;
                    }
                    case 162:
                    {
                        string value = _single_hashedBucket_codec.Read(ref input);
                        if (hashedBucket_ == null || value != "")
                        {
                            HashedBucket = value;
                        }
                        break;
                    }
                    case 170:
                    {
                        string value = _single_kernelModeCrashDumpSetting_codec.Read(ref input);
                        if (kernelModeCrashDumpSetting_ == null || value != "")
                        {
                            KernelModeCrashDumpSetting = value;
                        }
                        break;
                    }
                }
            }
        }
    }
}
