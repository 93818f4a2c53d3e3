using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class PhysicalDiskAnalysis : IMessage<PhysicalDiskAnalysis>, IBufferMessage, IMetadataProvider<AnalysisDatatypeMetadata>
    {
        private static readonly MessageParser<PhysicalDiskAnalysis> _parser = new MessageParser<PhysicalDiskAnalysis>(() => new PhysicalDiskAnalysis());

        private static readonly FieldCodec<float?> _single_idleTimePercentageAvg_codec =
            FieldCodec.ForStructWrapper<float>(10);

        private static readonly FieldCodec<float?> _single_readTimePercentageAvg_codec =
            FieldCodec.ForStructWrapper<float>(18);

        private static readonly FieldCodec<float?> _single_writeTimePercentageAvg_codec =
            FieldCodec.ForStructWrapper<float>(26);

        private static readonly FieldCodec<long?> _single_totalByteReadInMB_codec =
            FieldCodec.ForStructWrapper<long>(34);

        private static readonly FieldCodec<long?> _single_totalByteWriteInMB_codec =
            FieldCodec.ForStructWrapper<long>(42);
        private static readonly FieldCodec<float?> _single_avgDiskMSPerRead_codec =
            FieldCodec.ForStructWrapper<float>(50);
        private static readonly FieldCodec<float?> _single_avgDiskMSPerWrite_codec =
            FieldCodec.ForStructWrapper<float>(58);

        public const int IdleTimePercentageAvgFieldNumber = 1;
        public const int ReadTimePercentageAvgFieldNumber = 2;
        public const int WriteTimePercentageAvgFieldNumber = 3;
        public const int TotalByteReadInMBFieldNumber = 4;
        public const int TotalByteWriteInMBFieldNumber = 5;
        public const int AvgDiskMSPerReadFieldNumber = 6;
        public const int AvgDiskMSPerWriteFieldNumber = 7;

        private UnknownFieldSet _unknownFields;
        private float? idleTimePercentageAvg_;
        private float? readTimePercentageAvg_;
        private float? writeTimePercentageAvg_;
        private long? totalByteReadInMB_;
        private long? totalByteWriteInMB_;
        private float? avgDiskMSPerRead_;
        private float? avgDiskMSPerWrite_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<PhysicalDiskAnalysis> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => PhysicalDiskAnalysisReflection.Descriptor.MessageTypes[0];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public PhysicalDiskAnalysis()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public PhysicalDiskAnalysis(PhysicalDiskAnalysis other) : this()
        {
            IdleTimePercentageAvg = other.IdleTimePercentageAvg;
            ReadTimePercentageAvg = other.ReadTimePercentageAvg;
            WriteTimePercentageAvg = other.WriteTimePercentageAvg;
            TotalByteReadInMB = other.TotalByteReadInMB;
            TotalByteWriteInMB = other.TotalByteWriteInMB;
            AvgDiskMSPerRead = other.AvgDiskMSPerRead;
            AvgDiskMSPerWrite = other.AvgDiskMSPerWrite;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public PhysicalDiskAnalysis Clone()
        {
            return new PhysicalDiskAnalysis(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public float? IdleTimePercentageAvg
        {
            get { return idleTimePercentageAvg_; }
            set { idleTimePercentageAvg_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public float? ReadTimePercentageAvg
        {
            get { return readTimePercentageAvg_; }
            set { readTimePercentageAvg_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public float? WriteTimePercentageAvg
        {
            get { return writeTimePercentageAvg_; }
            set { writeTimePercentageAvg_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long? TotalByteReadInMB
        {
            get { return totalByteReadInMB_; }
            set { totalByteReadInMB_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long? TotalByteWriteInMB
        {
            get { return totalByteWriteInMB_; }
            set { totalByteWriteInMB_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public float? AvgDiskMSPerRead
        {
            get { return avgDiskMSPerRead_; }
            set { avgDiskMSPerRead_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public float? AvgDiskMSPerWrite
        {
            get { return avgDiskMSPerWrite_; }
            set { avgDiskMSPerWrite_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as PhysicalDiskAnalysis);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(PhysicalDiskAnalysis other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (!ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(IdleTimePercentageAvg, other.IdleTimePercentageAvg)) return false;
            if (!ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(ReadTimePercentageAvg, other.ReadTimePercentageAvg)) return false;
            if (!ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(WriteTimePercentageAvg, other.WriteTimePercentageAvg)) return false;
            if (TotalByteReadInMB != other.TotalByteReadInMB) return false;
            if (TotalByteWriteInMB != other.TotalByteWriteInMB) return false;
            if (!ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(AvgDiskMSPerRead, other.AvgDiskMSPerRead)) return false;
            if (!ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.Equals(AvgDiskMSPerWrite, other.AvgDiskMSPerWrite)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (idleTimePercentageAvg_ != null) hash ^= ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(IdleTimePercentageAvg);
            if (readTimePercentageAvg_ != null) hash ^= ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(ReadTimePercentageAvg);
            if (writeTimePercentageAvg_ != null) hash ^= ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(WriteTimePercentageAvg);
            if (totalByteReadInMB_ != null) hash ^= TotalByteReadInMB.GetHashCode();
            if (totalByteWriteInMB_ != null) hash ^= TotalByteWriteInMB.GetHashCode();
            if (avgDiskMSPerRead_ != null) hash ^= ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(AvgDiskMSPerRead);
            if (avgDiskMSPerWrite_ != null) hash ^= ProtobufEqualityComparers.BitwiseNullableSingleEqualityComparer.GetHashCode(AvgDiskMSPerWrite);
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
            if (idleTimePercentageAvg_ != null)
            {
                _single_idleTimePercentageAvg_codec.WriteTagAndValue(ref output, IdleTimePercentageAvg);
            }
            if (readTimePercentageAvg_ != null)
            {
                _single_readTimePercentageAvg_codec.WriteTagAndValue(ref output, ReadTimePercentageAvg);
            }
            if (writeTimePercentageAvg_ != null)
            {
                _single_writeTimePercentageAvg_codec.WriteTagAndValue(ref output, WriteTimePercentageAvg);
            }
            if (totalByteReadInMB_ != null)
            {
                _single_totalByteReadInMB_codec.WriteTagAndValue(ref output, TotalByteReadInMB);
            }
            if (totalByteWriteInMB_ != null)
            {
                _single_totalByteWriteInMB_codec.WriteTagAndValue(ref output, TotalByteWriteInMB);
            }
            if (avgDiskMSPerRead_ != null)
            {
                _single_avgDiskMSPerRead_codec.WriteTagAndValue(ref output, AvgDiskMSPerRead);
            }
            if (avgDiskMSPerWrite_ != null)
            {
                _single_avgDiskMSPerWrite_codec.WriteTagAndValue(ref output, AvgDiskMSPerWrite);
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
            if (idleTimePercentageAvg_ != null)
            {
                size += _single_idleTimePercentageAvg_codec.CalculateSizeWithTag(IdleTimePercentageAvg);
            }
            if (readTimePercentageAvg_ != null)
            {
                size += _single_readTimePercentageAvg_codec.CalculateSizeWithTag(ReadTimePercentageAvg);
            }
            if (writeTimePercentageAvg_ != null)
            {
                size += _single_writeTimePercentageAvg_codec.CalculateSizeWithTag(WriteTimePercentageAvg);
            }
            if (totalByteReadInMB_ != null)
            {
                size += _single_totalByteReadInMB_codec.CalculateSizeWithTag(TotalByteReadInMB);
            }
            if (totalByteWriteInMB_ != null)
            {
                size += _single_totalByteWriteInMB_codec.CalculateSizeWithTag(TotalByteWriteInMB);
            }
            if (avgDiskMSPerRead_ != null)
            {
                size += _single_avgDiskMSPerRead_codec.CalculateSizeWithTag(AvgDiskMSPerRead);
            }
            if (avgDiskMSPerWrite_ != null)
            {
                size += _single_avgDiskMSPerWrite_codec.CalculateSizeWithTag(AvgDiskMSPerWrite);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(PhysicalDiskAnalysis other)
        {
            if (other == null)
            {
                return;
            }
            if (other.idleTimePercentageAvg_ != null)
            {
                if (idleTimePercentageAvg_ == null || other.IdleTimePercentageAvg != 0F)
                {
                    IdleTimePercentageAvg = other.IdleTimePercentageAvg;
                }
            }
            if (other.readTimePercentageAvg_ != null)
            {
                if (readTimePercentageAvg_ == null || other.ReadTimePercentageAvg != 0F)
                {
                    ReadTimePercentageAvg = other.ReadTimePercentageAvg;
                }
            }
            if (other.writeTimePercentageAvg_ != null)
            {
                if (writeTimePercentageAvg_ == null || other.WriteTimePercentageAvg != 0F)
                {
                    WriteTimePercentageAvg = other.WriteTimePercentageAvg;
                }
            }
            if (other.totalByteReadInMB_ != null)
            {
                if (totalByteReadInMB_ == null || other.TotalByteReadInMB != 0L)
                {
                    TotalByteReadInMB = other.TotalByteReadInMB;
                }
            }
            if (other.totalByteWriteInMB_ != null)
            {
                if (totalByteWriteInMB_ == null || other.TotalByteWriteInMB != 0L)
                {
                    TotalByteWriteInMB = other.TotalByteWriteInMB;
                }
            }
            if (other.avgDiskMSPerRead_ != null)
            {
                if (avgDiskMSPerRead_ == null || other.AvgDiskMSPerRead != 0F)
                {
                    AvgDiskMSPerRead = other.AvgDiskMSPerRead;
                }
            }
            if (other.avgDiskMSPerWrite_ != null)
            {
                if (avgDiskMSPerWrite_ == null || other.AvgDiskMSPerWrite != 0F)
                {
                    AvgDiskMSPerWrite = other.AvgDiskMSPerWrite;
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
                        float? value = _single_idleTimePercentageAvg_codec.Read(ref input);
                        if (idleTimePercentageAvg_ == null || value != 0F)
                        {
                            IdleTimePercentageAvg = value;
                        }
                        break;
                    }
                    case 18:
                    {
                        float? value = _single_readTimePercentageAvg_codec.Read(ref input);
                        if (readTimePercentageAvg_ == null || value != 0F)
                        {
                            ReadTimePercentageAvg = value;
                        }
                        break;
                    }
                    case 26:
                    {
                        float? value = _single_writeTimePercentageAvg_codec.Read(ref input);
                        if (writeTimePercentageAvg_ == null || value != 0F)
                        {
                            WriteTimePercentageAvg = value;
                        }
                        break;
                    }
                    case 34:
                    {
                        long? value = _single_totalByteReadInMB_codec.Read(ref input);
                        if (totalByteReadInMB_ == null || value != 0L)
                        {
                            TotalByteReadInMB = value;
                        }
                        break;
                    }
                    case 42:
                    {
                        long? value = _single_totalByteWriteInMB_codec.Read(ref input);
                        if (totalByteWriteInMB_ == null || value != 0L)
                        {
                            TotalByteWriteInMB = value;
                        }
                        break;
                    }
                    case 50:
                    {
                        float? value = _single_avgDiskMSPerRead_codec.Read(ref input);
                        if (avgDiskMSPerRead_ == null || value != 0F)
                        {
                            AvgDiskMSPerRead = value;
                        }
                        break;
                    }
                    case 58:
                    {
                        float? value = _single_avgDiskMSPerWrite_codec.Read(ref input);
                        if (avgDiskMSPerWrite_ == null || value != 0F)
                        {
                            AvgDiskMSPerWrite = value;
                        }
                        break;
                    }
                }
            }
        }

        private static readonly AnalysisDatatypeMetadata _metadata =
            new(new DatatypeId("{05397a90-3a6a-4534-9959-a15a5f529543}"),
                                             "PhysicalDiskAnalysis",
                                             new Version("1.0.0.0"),
                                             CommodityType.Disk,
                                             DatatypeState.Dormant,
                                             "PhysicalDiskAnalysis.proto",
                                             new List<DependencyRulesBase>
                                             {
                                                new CollectionDependencyRule<PhysicalDiskDynamicInfo>(RetrievalOptions.LastNSamples, sampleCount: 1)
                                             });

        /// <summary>
        /// Gets the metadata.
        /// </summary>
        public AnalysisDatatypeMetadata Metadata => _metadata;
    }
}
