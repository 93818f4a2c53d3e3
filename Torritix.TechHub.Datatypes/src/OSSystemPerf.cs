/*
 * Defines a protocol-buffer message with eight optional unsigned 64-bit system counters, each kept
 * as a nullable ulong so that an absent value is distinct from zero. Each field pairs a backing
 * field with a wrapper codec. The same null checks drive size calculation, writing, equality and
 * hashing, so a null field is never written or counted. Parsing and merging share one rule: an
 * incoming value replaces the current one unless the current one is set and the incoming one is
 * zero. Unrecognized input fields are kept and written back, and a shared static metadata object
 * describes the datatype.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using global::System;
using global::System.Collections;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;
using global::Torritix.TechHub.Sdk.Common;
using global::Torritix.TechHub.Sdk.Metadata;
using global::Torritix.TechHub.Sdk.Common.Identifiers;
using global::System.Collections.Generic;
using global::Google.Protobuf.WellKnownTypes;
using global::Torritix.TechHub.Metadata;

namespace Torritix.TechHub.Datatypes {
  #region Messages
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class OSSystemPerf : pb::IMessage<OSSystemPerf>
      , pb::IBufferMessage
      , IMetadataProvider<CollectionDatatypeMetadata>
{
    /// <summary>
    /// One parser is shared by all callers; its factory makes an empty instance, which parsing then
    /// fills through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<OSSystemPerf> _parser = new pb::MessageParser<OSSystemPerf>(() => new OSSystemPerf());
    /// <summary>
    /// Holds input fields whose tag matched no case in InternalMergeFrom; it stays null until one
    /// appears, and every method either null-checks it or passes it to the UnknownFieldSet helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<OSSystemPerf> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The message is the first type (index 0) in the descriptor built by OSSystemPerfReflection,
      // so this lookup depends on that position.
      get { return global::Torritix.TechHub.Datatypes.OSSystemPerfReflection.Descriptor.MessageTypes[0]; }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Built once and shared, because the Metadata property of every instance returns this same
    /// object; setting Description on it, for example, is seen by all instances. The arguments give
    /// the id, name, version, commodity type, source file name, enabled state, periodic trigger,
    /// changeable volatility, and two durations of 15 minutes and 30 seconds.
    /// </summary>
    private static readonly CollectionDatatypeMetadata _metadata = new CollectionDatatypeMetadata(
        
        new DatatypeId("{652c6965-f001-4cf4-b980-90f42a502158}"),
        "OSSystemPerf",
        CommonValues.Version1,
        CommodityType.WindowsPerformance,
        "OSSystemPerf.proto",
        DatatypeState.Enabled,
        CollectionTrigger.Periodic,
        Volatility.Changeable,
        TimeSpan.FromMinutes(15.0),
        TimeSpan.FromSeconds(30.0)
        )
        {
            Description =   "OS System Performance"
        };
    /// <summary>
    /// Initialized from the static field, so no instance gets its own copy.
    /// </summary>
    public CollectionDatatypeMetadata Metadata { get; } = _metadata;

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OSSystemPerf() {
    }

    /// <summary>
    /// Used by Clone: the nullable ulong fields are value types and copy directly, while the
    /// unknown-field set is cloned so the copy and the source never share it.
    /// </summary>
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OSSystemPerf(OSSystemPerf other) : this() {
      processorQueueLength_ = other.processorQueueLength_;
      threads_ = other.threads_;
      processes_ = other.processes_;
      systemUpTimeInSeconds_ = other.systemUpTimeInSeconds_;
      fileReadBytesPerSec_ = other.fileReadBytesPerSec_;
      fileReadOperationsPerSec_ = other.fileReadOperationsPerSec_;
      fileWriteBytesPerSec_ = other.fileWriteBytesPerSec_;
      fileWriteOperationsPerSec_ = other.fileWriteOperationsPerSec_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public OSSystemPerf Clone() {
      // Returns an independent copy, so changing the clone's fields or unknown fields leaves this
      // instance untouched.
      return new OSSystemPerf(this);
    }

    /// <summary>Field number for the "ProcessorQueueLength" field.</summary>
    public const int ProcessorQueueLengthFieldNumber = 1;
    /// <summary>
    /// Tag 10 is (field number 1 &lt;&lt; 3) | wire type 2, so each value is written as a
    /// length-delimited wrapper message rather than a bare varint, and that is what lets null
    /// differ from zero on the wire. The other codecs use the same formula, e.g. field 2 gives (2
    /// &lt;&lt; 3) | 2 = 18 and field 8 gives 66.
    /// </summary>
    private static readonly pb::FieldCodec<ulong?> _single_processorQueueLength_codec = pb::FieldCodec.ForStructWrapper<ulong>(10);
    /// <summary>
    /// Null means the field was never set or read; zero is a present value.
    /// </summary>
    private ulong? processorQueueLength_;
    /// <summary>
    /// The setter does no checks: any value is accepted, and null clears the field.
    /// </summary>
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? ProcessorQueueLength {
      get { return processorQueueLength_; }
      set {
        processorQueueLength_ = value;
      }
    }

    /// <summary>Field number for the "Threads" field.</summary>
    public const int ThreadsFieldNumber = 2;
    private static readonly pb::FieldCodec<ulong?> _single_threads_codec = pb::FieldCodec.ForStructWrapper<ulong>(18);
    private ulong? threads_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? Threads {
      get { return threads_; }
      set {
        threads_ = value;
      }
    }

    /// <summary>Field number for the "Processes" field.</summary>
    public const int ProcessesFieldNumber = 3;
    private static readonly pb::FieldCodec<ulong?> _single_processes_codec = pb::FieldCodec.ForStructWrapper<ulong>(26);
    private ulong? processes_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? Processes {
      get { return processes_; }
      set {
        processes_ = value;
      }
    }

    /// <summary>Field number for the "SystemUpTimeInSeconds" field.</summary>
    public const int SystemUpTimeInSecondsFieldNumber = 4;
    private static readonly pb::FieldCodec<ulong?> _single_systemUpTimeInSeconds_codec = pb::FieldCodec.ForStructWrapper<ulong>(34);
    private ulong? systemUpTimeInSeconds_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? SystemUpTimeInSeconds {
      get { return systemUpTimeInSeconds_; }
      set {
        systemUpTimeInSeconds_ = value;
      }
    }

    /// <summary>Field number for the "FileReadBytesPerSec" field.</summary>
    public const int FileReadBytesPerSecFieldNumber = 5;
    private static readonly pb::FieldCodec<ulong?> _single_fileReadBytesPerSec_codec = pb::FieldCodec.ForStructWrapper<ulong>(42);
    private ulong? fileReadBytesPerSec_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? FileReadBytesPerSec {
      get { return fileReadBytesPerSec_; }
      set {
        fileReadBytesPerSec_ = value;
      }
    }

    /// <summary>Field number for the "FileReadOperationsPerSec" field.</summary>
    public const int FileReadOperationsPerSecFieldNumber = 6;
    private static readonly pb::FieldCodec<ulong?> _single_fileReadOperationsPerSec_codec = pb::FieldCodec.ForStructWrapper<ulong>(50);
    private ulong? fileReadOperationsPerSec_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? FileReadOperationsPerSec {
      get { return fileReadOperationsPerSec_; }
      set {
        fileReadOperationsPerSec_ = value;
      }
    }

    /// <summary>Field number for the "FileWriteBytesPerSec" field.</summary>
    public const int FileWriteBytesPerSecFieldNumber = 7;
    private static readonly pb::FieldCodec<ulong?> _single_fileWriteBytesPerSec_codec = pb::FieldCodec.ForStructWrapper<ulong>(58);
    private ulong? fileWriteBytesPerSec_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? FileWriteBytesPerSec {
      get { return fileWriteBytesPerSec_; }
      set {
        fileWriteBytesPerSec_ = value;
      }
    }

    /// <summary>Field number for the "FileWriteOperationsPerSec" field.</summary>
    public const int FileWriteOperationsPerSecFieldNumber = 8;
    private static readonly pb::FieldCodec<ulong?> _single_fileWriteOperationsPerSec_codec = pb::FieldCodec.ForStructWrapper<ulong>(66);
    private ulong? fileWriteOperationsPerSec_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong? FileWriteOperationsPerSec {
      get { return fileWriteOperationsPerSec_; }
      set {
        fileWriteOperationsPerSec_ = value;
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns any argument that is not an OSSystemPerf into null, which the typed
      // overload reports as unequal.
      return Equals(other as OSSystemPerf);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(OSSystemPerf other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nullable comparison treats null and 0 as unequal, so a message with a field unset differs
      // from one where that field is set to zero.
      if (ProcessorQueueLength != other.ProcessorQueueLength) return false;
      if (Threads != other.Threads) return false;
      if (Processes != other.Processes) return false;
      if (SystemUpTimeInSeconds != other.SystemUpTimeInSeconds) return false;
      if (FileReadBytesPerSec != other.FileReadBytesPerSec) return false;
      if (FileReadOperationsPerSec != other.FileReadOperationsPerSec) return false;
      if (FileWriteBytesPerSec != other.FileWriteBytesPerSec) return false;
      if (FileWriteOperationsPerSec != other.FileWriteOperationsPerSec) return false;
      // Unknown fields take part in equality, so two messages with identical known fields can
      // still be unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each set field, while unset fields add nothing.
      // Example: with only Threads set to 5, the ulong hash of 5 is 5, so the result is 1 ^ 5 = 4.
      int hash = 1;
      if (processorQueueLength_ != null) hash ^= ProcessorQueueLength.GetHashCode();
      if (threads_ != null) hash ^= Threads.GetHashCode();
      if (processes_ != null) hash ^= Processes.GetHashCode();
      if (systemUpTimeInSeconds_ != null) hash ^= SystemUpTimeInSeconds.GetHashCode();
      if (fileReadBytesPerSec_ != null) hash ^= FileReadBytesPerSec.GetHashCode();
      if (fileReadOperationsPerSec_ != null) hash ^= FileReadOperationsPerSec.GetHashCode();
      if (fileWriteBytesPerSec_ != null) hash ^= FileWriteBytesPerSec.GetHashCode();
      if (fileWriteOperationsPerSec_ != null) hash ^= FileWriteOperationsPerSec.GetHashCode();
      // Unknown fields affect the hash as well, matching their part in Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON-style diagnostic text, which is also what the class's debugger display
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes to InternalWriteTo below through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the fields in field-number order, each one only when it is not null; this must test
    /// the same conditions as CalculateSize so that the computed length matches the bytes written.
    /// </summary>
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (processorQueueLength_ != null) {
        _single_processorQueueLength_codec.WriteTagAndValue(ref output, ProcessorQueueLength);
      }
      if (threads_ != null) {
        _single_threads_codec.WriteTagAndValue(ref output, Threads);
      }
      if (processes_ != null) {
        _single_processes_codec.WriteTagAndValue(ref output, Processes);
      }
      if (systemUpTimeInSeconds_ != null) {
        _single_systemUpTimeInSeconds_codec.WriteTagAndValue(ref output, SystemUpTimeInSeconds);
      }
      if (fileReadBytesPerSec_ != null) {
        _single_fileReadBytesPerSec_codec.WriteTagAndValue(ref output, FileReadBytesPerSec);
      }
      if (fileReadOperationsPerSec_ != null) {
        _single_fileReadOperationsPerSec_codec.WriteTagAndValue(ref output, FileReadOperationsPerSec);
      }
      if (fileWriteBytesPerSec_ != null) {
        _single_fileWriteBytesPerSec_codec.WriteTagAndValue(ref output, FileWriteBytesPerSec);
      }
      if (fileWriteOperationsPerSec_ != null) {
        _single_fileWriteOperationsPerSec_codec.WriteTagAndValue(ref output, FileWriteOperationsPerSec);
      }
      // Unknown fields collected while parsing are written after the known ones, so they survive a
      // parse-and-write round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Sums the tag-plus-wrapper size of each present field; a null field adds nothing, so a
      // message with no fields set has size 0.
      int size = 0;
      if (processorQueueLength_ != null) {
        size += _single_processorQueueLength_codec.CalculateSizeWithTag(ProcessorQueueLength);
      }
      if (threads_ != null) {
        size += _single_threads_codec.CalculateSizeWithTag(Threads);
      }
      if (processes_ != null) {
        size += _single_processes_codec.CalculateSizeWithTag(Processes);
      }
      if (systemUpTimeInSeconds_ != null) {
        size += _single_systemUpTimeInSeconds_codec.CalculateSizeWithTag(SystemUpTimeInSeconds);
      }
      if (fileReadBytesPerSec_ != null) {
        size += _single_fileReadBytesPerSec_codec.CalculateSizeWithTag(FileReadBytesPerSec);
      }
      if (fileReadOperationsPerSec_ != null) {
        size += _single_fileReadOperationsPerSec_codec.CalculateSizeWithTag(FileReadOperationsPerSec);
      }
      if (fileWriteBytesPerSec_ != null) {
        size += _single_fileWriteBytesPerSec_codec.CalculateSizeWithTag(FileWriteBytesPerSec);
      }
      if (fileWriteOperationsPerSec_ != null) {
        size += _single_fileWriteOperationsPerSec_codec.CalculateSizeWithTag(FileWriteOperationsPerSec);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(OSSystemPerf other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.processorQueueLength_ != null) {
        // Copies the other value when this field is unset or when the other value is non-zero, so
        // a zero never overwrites an existing value. Example: this 7 and other 0 keeps 7; this
        // null and other 0 becomes 0; this 7 and other 3 becomes 3.
        if (processorQueueLength_ == null || other.ProcessorQueueLength != 0) {
          ProcessorQueueLength = other.ProcessorQueueLength;
        }
      }
      if (other.threads_ != null) {
        if (threads_ == null || other.Threads != 0) {
          Threads = other.Threads;
        }
      }
      if (other.processes_ != null) {
        if (processes_ == null || other.Processes != 0) {
          Processes = other.Processes;
        }
      }
      if (other.systemUpTimeInSeconds_ != null) {
        if (systemUpTimeInSeconds_ == null || other.SystemUpTimeInSeconds != 0UL) {
          SystemUpTimeInSeconds = other.SystemUpTimeInSeconds;
        }
      }
      if (other.fileReadBytesPerSec_ != null) {
        if (fileReadBytesPerSec_ == null || other.FileReadBytesPerSec != 0) {
          FileReadBytesPerSec = other.FileReadBytesPerSec;
        }
      }
      if (other.fileReadOperationsPerSec_ != null) {
        if (fileReadOperationsPerSec_ == null || other.FileReadOperationsPerSec != 0) {
          FileReadOperationsPerSec = other.FileReadOperationsPerSec;
        }
      }
      if (other.fileWriteBytesPerSec_ != null) {
        if (fileWriteBytesPerSec_ == null || other.FileWriteBytesPerSec != 0) {
          FileWriteBytesPerSec = other.FileWriteBytesPerSec;
        }
      }
      if (other.fileWriteOperationsPerSec_ != null) {
        if (fileWriteOperationsPerSec_ == null || other.FileWriteOperationsPerSec != 0) {
          FileWriteOperationsPerSec = other.FileWriteOperationsPerSec;
        }
      }
      // Combines the other message's unknown fields into this one's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom below, so parsing into an existing instance merges
      // into it rather than replacing it.
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at end of input. Each known tag reads one wrapper value
    /// and applies the same zero rule as MergeFrom(OSSystemPerf), so a field repeated in the input
    /// keeps its last non-zero occurrence, or 0 if every occurrence is zero.
    /// </summary>
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Any unlisted tag, including a known field number sent with a different wire type, goes
          // into the unknown-field set instead of being dropped.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            ulong? value = _single_processorQueueLength_codec.Read(ref input);
            // Example: input holding tag 10 with value 4 and then tag 10 with value 0 leaves
            // ProcessorQueueLength at 4.
            if (processorQueueLength_ == null || value != 0) {
              ProcessorQueueLength = value;
            }
            break;
          }
          case 18: {
            ulong? value = _single_threads_codec.Read(ref input);
            if (threads_ == null || value != 0) {
              Threads = value;
            }
            break;
          }
          case 26: {
            ulong? value = _single_processes_codec.Read(ref input);
            if (processes_ == null || value != 0) {
              Processes = value;
            }
            break;
          }
          case 34: {
            ulong? value = _single_systemUpTimeInSeconds_codec.Read(ref input);
            // The 0UL literal compares exactly like the plain 0 used in the other cases.
            if (systemUpTimeInSeconds_ == null || value != 0UL) {
              SystemUpTimeInSeconds = value;
            }
            break;
          }
          case 42: {
            ulong? value = _single_fileReadBytesPerSec_codec.Read(ref input);
            if (fileReadBytesPerSec_ == null || value != 0) {
              FileReadBytesPerSec = value;
            }
            break;
          }
          case 50: {
            ulong? value = _single_fileReadOperationsPerSec_codec.Read(ref input);
            if (fileReadOperationsPerSec_ == null || value != 0) {
              FileReadOperationsPerSec = value;
            }
            break;
          }
          case 58: {
            ulong? value = _single_fileWriteBytesPerSec_codec.Read(ref input);
            if (fileWriteBytesPerSec_ == null || value != 0) {
              FileWriteBytesPerSec = value;
            }
            break;
          }
          case 66: {
            ulong? value = _single_fileWriteOperationsPerSec_codec.Read(ref input);
            if (fileWriteOperationsPerSec_ == null || value != 0) {
              FileWriteOperationsPerSec = value;
            }
            break;
          }
        }
      }
    }
  }

  #endregion
}

#endregion Designer generated code
