using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes
{
    /// <summary>
    /// Asymmetric namespace access capabilities reported by an NVMe controller.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class NvmeAsymmetricNamespaceAccessCap : IMessage<NvmeAsymmetricNamespaceAccessCap>, IBufferMessage
    {
        private static readonly MessageParser<NvmeAsymmetricNamespaceAccessCap> _parser = new MessageParser<NvmeAsymmetricNamespaceAccessCap>(() => new NvmeAsymmetricNamespaceAccessCap());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<NvmeAsymmetricNamespaceAccessCap> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return DiskSmartInfoReflection.Descriptor.MessageTypes[22]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public NvmeAsymmetricNamespaceAccessCap()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public NvmeAsymmetricNamespaceAccessCap(NvmeAsymmetricNamespaceAccessCap other) : this()
        {
            ReportAnaOptimizedState = other.ReportAnaOptimizedState;
            ReportAnaNonOptimizedState = other.ReportAnaNonOptimizedState;
            ReportAnaInaccessibleState = other.ReportAnaInaccessibleState;
            ReportAnaPersistentLossState = other.ReportAnaPersistentLossState;
            ReportAnaChangeState = other.ReportAnaChangeState;
            ImmutableAnagrpid = other.ImmutableAnagrpid;
            SupportNonZeroAnagrpid = other.SupportNonZeroAnagrpid;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public NvmeAsymmetricNamespaceAccessCap Clone()
        {
            return new NvmeAsymmetricNamespaceAccessCap(this);
        }

        /// <summary>Field number for the "report_ana_optimized_state" field.</summary>
        public const int ReportAnaOptimizedStateFieldNumber = 1;
        private static readonly FieldCodec<bool?> _single_reportAnaOptimizedState_codec = FieldCodec.ForStructWrapper<bool>(10);
        private bool? reportAnaOptimizedState_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool? ReportAnaOptimizedState
        {
            get { return reportAnaOptimizedState_; }
            set { reportAnaOptimizedState_ = value; }
        }

        /// <summary>Field number for the "report_ana_non_optimized_state" field.</summary>
        public const int ReportAnaNonOptimizedStateFieldNumber = 2;
        private static readonly FieldCodec<bool?> _single_reportAnaNonOptimizedState_codec = FieldCodec.ForStructWrapper<bool>(18);
        private bool? reportAnaNonOptimizedState_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool? ReportAnaNonOptimizedState
        {
            get { return reportAnaNonOptimizedState_; }
            set { reportAnaNonOptimizedState_ = value; }
        }

        /// <summary>Field number for the "report_ana_inaccessible_state" field.</summary>
        public const int ReportAnaInaccessibleStateFieldNumber = 3;
        private static readonly FieldCodec<bool?> _single_reportAnaInaccessibleState_codec = FieldCodec.ForStructWrapper<bool>(26);
        private bool? reportAnaInaccessibleState_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool? ReportAnaInaccessibleState
        {
            get { return reportAnaInaccessibleState_; }
            set { reportAnaInaccessibleState_ = value; }
        }

        /// <summary>Field number for the "report_ana_persistent_loss_state" field.</summary>
        public const int ReportAnaPersistentLossStateFieldNumber = 4;
        private static readonly FieldCodec<bool?> _single_reportAnaPersistentLossState_codec = FieldCodec.ForStructWrapper<bool>(34);
        private bool? reportAnaPersistentLossState_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool? ReportAnaPersistentLossState
        {
            get { return reportAnaPersistentLossState_; }
            set { reportAnaPersistentLossState_ = value; }
        }

        /// <summary>Field number for the "report_ana_change_state" field.</summary>
        public const int ReportAnaChangeStateFieldNumber = 5;
        private static readonly FieldCodec<bool?> _single_reportAnaChangeState_codec = FieldCodec.ForStructWrapper<bool>(42);
        private bool? reportAnaChangeState_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool? ReportAnaChangeState
        {
            get { return reportAnaChangeState_; }
            set { reportAnaChangeState_ = value; }
        }

        /// <summary>Field number for the "immutable_anagrpid" field.</summary>
        public const int ImmutableAnagrpidFieldNumber = 6;
        private static readonly FieldCodec<bool?> _single_immutableAnagrpid_codec = FieldCodec.ForStructWrapper<bool>(50);
        private bool? immutableAnagrpid_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool? ImmutableAnagrpid
        {
            get { return immutableAnagrpid_; }
            set { immutableAnagrpid_ = value; }
        }

        /// <summary>Field number for the "support_non_zero_anagrpid" field.</summary>
        public const int SupportNonZeroAnagrpidFieldNumber = 7;
        private static readonly FieldCodec<bool?> _single_supportNonZeroAnagrpid_codec = FieldCodec.ForStructWrapper<bool>(58);
        private bool? supportNonZeroAnagrpid_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool? SupportNonZeroAnagrpid
        {
            get { return supportNonZeroAnagrpid_; }
            set { supportNonZeroAnagrpid_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as NvmeAsymmetricNamespaceAccessCap);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(NvmeAsymmetricNamespaceAccessCap other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (ReportAnaOptimizedState != other.ReportAnaOptimizedState) return false;
            if (ReportAnaNonOptimizedState != other.ReportAnaNonOptimizedState) return false;
            if (ReportAnaInaccessibleState != other.ReportAnaInaccessibleState) return false;
            if (ReportAnaPersistentLossState != other.ReportAnaPersistentLossState) return false;
            if (ReportAnaChangeState != other.ReportAnaChangeState) return false;
            if (ImmutableAnagrpid != other.ImmutableAnagrpid) return false;
            if (SupportNonZeroAnagrpid != other.SupportNonZeroAnagrpid) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (reportAnaOptimizedState_ != null) hash ^= ReportAnaOptimizedState.GetHashCode();
            if (reportAnaNonOptimizedState_ != null) hash ^= ReportAnaNonOptimizedState.GetHashCode();
            if (reportAnaInaccessibleState_ != null) hash ^= ReportAnaInaccessibleState.GetHashCode();
            if (reportAnaPersistentLossState_ != null) hash ^= ReportAnaPersistentLossState.GetHashCode();
            if (reportAnaChangeState_ != null) hash ^= ReportAnaChangeState.GetHashCode();
            if (immutableAnagrpid_ != null) hash ^= ImmutableAnagrpid.GetHashCode();
            if (supportNonZeroAnagrpid_ != null) hash ^= SupportNonZeroAnagrpid.GetHashCode();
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
            if (reportAnaOptimizedState_ != null)
            {
                _single_reportAnaOptimizedState_codec.WriteTagAndValue(ref output, ReportAnaOptimizedState);
            }
            if (reportAnaNonOptimizedState_ != null)
            {
                _single_reportAnaNonOptimizedState_codec.WriteTagAndValue(ref output, ReportAnaNonOptimizedState);
            }
            if (reportAnaInaccessibleState_ != null)
            {
                _single_reportAnaInaccessibleState_codec.WriteTagAndValue(ref output, ReportAnaInaccessibleState);
            }
            if (reportAnaPersistentLossState_ != null)
            {
                _single_reportAnaPersistentLossState_codec.WriteTagAndValue(ref output, ReportAnaPersistentLossState);
            }
            if (reportAnaChangeState_ != null)
            {
                _single_reportAnaChangeState_codec.WriteTagAndValue(ref output, ReportAnaChangeState);
            }
            if (immutableAnagrpid_ != null)
            {
                _single_immutableAnagrpid_codec.WriteTagAndValue(ref output, ImmutableAnagrpid);
            }
            if (supportNonZeroAnagrpid_ != null)
            {
                _single_supportNonZeroAnagrpid_codec.WriteTagAndValue(ref output, SupportNonZeroAnagrpid);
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
            if (reportAnaOptimizedState_ != null)
            {
                size += _single_reportAnaOptimizedState_codec.CalculateSizeWithTag(ReportAnaOptimizedState);
            }
            if (reportAnaNonOptimizedState_ != null)
            {
                size += _single_reportAnaNonOptimizedState_codec.CalculateSizeWithTag(ReportAnaNonOptimizedState);
            }
            if (reportAnaInaccessibleState_ != null)
            {
                size += _single_reportAnaInaccessibleState_codec.CalculateSizeWithTag(ReportAnaInaccessibleState);
            }
            if (reportAnaPersistentLossState_ != null)
            {
                size += _single_reportAnaPersistentLossState_codec.CalculateSizeWithTag(ReportAnaPersistentLossState);
            }
            if (reportAnaChangeState_ != null)
            {
                size += _single_reportAnaChangeState_codec.CalculateSizeWithTag(ReportAnaChangeState);
            }
            if (immutableAnagrpid_ != null)
            {
                size += _single_immutableAnagrpid_codec.CalculateSizeWithTag(ImmutableAnagrpid);
            }
            if (supportNonZeroAnagrpid_ != null)
            {
                size += _single_supportNonZeroAnagrpid_codec.CalculateSizeWithTag(SupportNonZeroAnagrpid);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(NvmeAsymmetricNamespaceAccessCap other)
        {
            if (other == null)
            {
                return;
            }
            if (other.reportAnaOptimizedState_ != null)
            {
                if (reportAnaOptimizedState_ == null || other.ReportAnaOptimizedState != false)
                {
                    ReportAnaOptimizedState = other.ReportAnaOptimizedState;
                }
            }
            if (other.reportAnaNonOptimizedState_ != null)
            {
                if (reportAnaNonOptimizedState_ == null || other.ReportAnaNonOptimizedState != false)
                {
                    ReportAnaNonOptimizedState = other.ReportAnaNonOptimizedState;
                }
            }
            if (other.reportAnaInaccessibleState_ != null)
            {
                if (reportAnaInaccessibleState_ == null || other.ReportAnaInaccessibleState != false)
                {
                    ReportAnaInaccessibleState = other.ReportAnaInaccessibleState;
                }
            }
            if (other.reportAnaPersistentLossState_ != null)
            {
                if (reportAnaPersistentLossState_ == null || other.ReportAnaPersistentLossState != false)
                {
                    ReportAnaPersistentLossState = other.ReportAnaPersistentLossState;
                }
            }
            if (other.reportAnaChangeState_ != null)
            {
                if (reportAnaChangeState_ == null || other.ReportAnaChangeState != false)
                {
                    ReportAnaChangeState = other.ReportAnaChangeState;
                }
            }
            if (other.immutableAnagrpid_ != null)
            {
                if (immutableAnagrpid_ == null || other.ImmutableAnagrpid != false)
                {
                    ImmutableAnagrpid = other.ImmutableAnagrpid;
                }
            }
            if (other.supportNonZeroAnagrpid_ != null)
            {
                if (supportNonZeroAnagrpid_ == null || other.SupportNonZeroAnagrpid != false)
                {
                    SupportNonZeroAnagrpid = other.SupportNonZeroAnagrpid;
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
                            bool? value = _single_reportAnaOptimizedState_codec.Read(ref input);
                            if (reportAnaOptimizedState_ == null || value != false)
                            {
                                ReportAnaOptimizedState = value;
                            }
                            break;
                        }
                    case 18:
                        {
                            bool? value = _single_reportAnaNonOptimizedState_codec.Read(ref input);
                            if (reportAnaNonOptimizedState_ == null || value != false)
                            {
                                ReportAnaNonOptimizedState = value;
                            }
                            break;
                        }
                    case 26:
                        {
                            bool? value = _single_reportAnaInaccessibleState_codec.Read(ref input);
                            if (reportAnaInaccessibleState_ == null || value != false)
                            {
                                ReportAnaInaccessibleState = value;
                            }
                            break;
                        }
                    case 34:
                        {
                            bool? value = _single_reportAnaPersistentLossState_codec.Read(ref input);
                            if (reportAnaPersistentLossState_ == null || value != false)
                            {
                                ReportAnaPersistentLossState = value;
                            }
                            break;
                        }
                    case 42:
                        {
                            bool? value = _single_reportAnaChangeState_codec.Read(ref input);
                            if (reportAnaChangeState_ == null || value != false)
                            {
                                ReportAnaChangeState = value;
                            }
                            break;
                        }
                    case 50:
                        {
                            bool? value = _single_immutableAnagrpid_codec.Read(ref input);
                            if (immutableAnagrpid_ == null || value != false)
                            {
                                ImmutableAnagrpid = value;
                            }
                            break;
                        }
                    case 58:
                        {
                            bool? value = _single_supportNonZeroAnagrpid_codec.Read(ref input);
                            if (supportNonZeroAnagrpid_ == null || value != false)
                            {
                                SupportNonZeroAnagrpid = value;
                            }
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Required and maximum submission queue entry sizes reported by an NVMe controller.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class NvmeSubmissionQueueEntrySize : IMessage<NvmeSubmissionQueueEntrySize>, IBufferMessage
    {
        private static readonly MessageParser<NvmeSubmissionQueueEntrySize> _parser = new MessageParser<NvmeSubmissionQueueEntrySize>(() => new NvmeSubmissionQueueEntrySize());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<NvmeSubmissionQueueEntrySize> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return DiskSmartInfoReflection.Descriptor.MessageTypes[23]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public NvmeSubmissionQueueEntrySize()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public NvmeSubmissionQueueEntrySize(NvmeSubmissionQueueEntrySize other) : this()
        {
            RequiredEntrySize = other.RequiredEntrySize;
            MaxEntrySize = other.MaxEntrySize;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public NvmeSubmissionQueueEntrySize Clone()
        {
            return new NvmeSubmissionQueueEntrySize(this);
        }

        /// <summary>Field number for the "required_entry_size" field.</summary>
        public const int RequiredEntrySizeFieldNumber = 1;
        private static readonly FieldCodec<uint?> _single_requiredEntrySize_codec = FieldCodec.ForStructWrapper<uint>(10);
        private uint? requiredEntrySize_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint? RequiredEntrySize
        {
            get { return requiredEntrySize_; }
            set { requiredEntrySize_ = value; }
        }

        /// <summary>Field number for the "max_entry_size" field.</summary>
        public const int MaxEntrySizeFieldNumber = 2;
        private static readonly FieldCodec<uint?> _single_maxEntrySize_codec = FieldCodec.ForStructWrapper<uint>(18);
        private uint? maxEntrySize_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint? MaxEntrySize
        {
            get { return maxEntrySize_; }
            set { maxEntrySize_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as NvmeSubmissionQueueEntrySize);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(NvmeSubmissionQueueEntrySize other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (RequiredEntrySize != other.RequiredEntrySize) return false;
            if (MaxEntrySize != other.MaxEntrySize) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (requiredEntrySize_ != null) hash ^= RequiredEntrySize.GetHashCode();
            if (maxEntrySize_ != null) hash ^= MaxEntrySize.GetHashCode();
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
            if (requiredEntrySize_ != null)
            {
                _single_requiredEntrySize_codec.WriteTagAndValue(ref output, RequiredEntrySize);
            }
            if (maxEntrySize_ != null)
            {
                _single_maxEntrySize_codec.WriteTagAndValue(ref output, MaxEntrySize);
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
            if (requiredEntrySize_ != null)
            {
                size += _single_requiredEntrySize_codec.CalculateSizeWithTag(RequiredEntrySize);
            }
            if (maxEntrySize_ != null)
            {
                size += _single_maxEntrySize_codec.CalculateSizeWithTag(MaxEntrySize);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(NvmeSubmissionQueueEntrySize other)
        {
            if (other == null)
            {
                return;
            }
            if (other.requiredEntrySize_ != null)
            {
                if (requiredEntrySize_ == null || other.RequiredEntrySize != 0)
                {
                    RequiredEntrySize = other.RequiredEntrySize;
                }
            }
            if (other.maxEntrySize_ != null)
            {
                if (maxEntrySize_ == null || other.MaxEntrySize != 0)
                {
                    MaxEntrySize = other.MaxEntrySize;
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
                            uint? value = _single_requiredEntrySize_codec.Read(ref input);
                            if (requiredEntrySize_ == null || value != 0)
                            {
                                RequiredEntrySize = value;
                            }
                            break;
                        }
                    case 18:
                        {
                            uint? value = _single_maxEntrySize_codec.Read(ref input);
                            if (maxEntrySize_ == null || value != 0)
                            {
                                MaxEntrySize = value;
                            }
                            break;
                        }
                }
            }
        }
    }
}
