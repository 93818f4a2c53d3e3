/*
 * Holds a per-device summary of iGPU engine use as a protobuf message with three optional fields,
 * one each for graphics, media and render utilization, and each field is a NumericalStatistics
 * message. A static reflection holder builds the file descriptor once from an embedded serialized
 * descriptor, and the message class reads its own descriptor from that holder. Encoding goes from
 * WriteTo into InternalWriteTo. Decoding goes from Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom. CalculateSize must agree byte for byte with what InternalWriteTo emits. A
 * null field means the field is absent: it is skipped on write and adds nothing to size, hash or
 * merge.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.AnalyticsDatatypes {


  /// <summary>Holder for reflection information generated from IntegratedGpuAnalysis.proto</summary>
  public static partial class IntegratedGpuAnalysisReflection {

    #region Descriptor
    /// <summary>File descriptor for IntegratedGpuAnalysis.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Set by the static constructor, which the runtime runs before the first access to any static
    /// member of this holder, so the Descriptor getter never sees it unset.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// IntegratedGpuAnalysis.Descriptor depends on this constructor because it reads MessageTypes
    /// from the field set here.
    /// </summary>
    static IntegratedGpuAnalysisReflection() {
      // The text must stay a valid serialized file descriptor, and its field numbers must match
      // the tags 10, 18 and 26 that InternalWriteTo and InternalMergeFrom hard-code.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChtJbnRlZ3JhdGVkR3B1QW5hbHlzaXMucHJvdG8SH0RlbGwuVGVjaEh1Yi5B",
            "bmFseXRpY3NEYXRhdHlwZXMaGU51bWVyaWNhbFN0YXRpc3RpY3MucHJvdG8i",
            "vwIKFUludGVncmF0ZWRHcHVBbmFseXNpcxJfCiFnZnhfZW5naW5lX3V0aWxp",
            "emF0aW9uX3N0YXRpc3RpY3MYASABKAsyNC5EZWxsLlRlY2hIdWIuQW5hbHl0",
            "aWNzRGF0YXR5cGVzLk51bWVyaWNhbFN0YXRpc3RpY3MSYQojbWVkaWFfZW5n",
            "aW5lX3V0aWxpemF0aW9uX3N0YXRpc3RpY3MYAiABKAsyNC5EZWxsLlRlY2hI",
            "dWIuQW5hbHl0aWNzRGF0YXR5cGVzLk51bWVyaWNhbFN0YXRpc3RpY3MSYgok",
            "cmVuZGVyX2VuZ2luZV91dGlsaXphdGlvbl9zdGF0aXN0aWNzGAMgASgLMjQu",
            "RGVsbC5UZWNoSHViLkFuYWx5dGljc0RhdGF0eXBlcy5OdW1lcmljYWxTdGF0",
            "aXN0aWNzYgZwcm90bzM="));
      // Links this file to the NumericalStatistics descriptor it imports. It also maps the one
      // message type to IntegratedGpuAnalysis, its Parser and its three property names, which are
      // listed in field-number order 1, 2, 3.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatisticsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.AnalyticsDatatypes.IntegratedGpuAnalysis), global::Torritix.TechHub.AnalyticsDatatypes.IntegratedGpuAnalysis.Parser, new[]{ "GfxEngineUtilizationStatistics", "MediaEngineUtilizationStatistics", "RenderEngineUtilizationStatistics" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Describes the statistics of engine utilization of each type (graphics,
  /// media, render) of an iGPU across a given timespan for a single device.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class IntegratedGpuAnalysis : pb::IMessage<IntegratedGpuAnalysis>
  , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers; its factory makes an empty message that parsing then
    /// fills through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<IntegratedGpuAnalysis> _parser = new pb::MessageParser<IntegratedGpuAnalysis>(() => new IntegratedGpuAnalysis());
    /// <summary>
    /// Holds fields from the input whose tags this class does not handle, so they survive a
    /// parse-then-write round trip; null until the first such field is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Decoding entry point, for example Parser.ParseFrom(bytes), which returns a new message
    /// filled by InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<IntegratedGpuAnalysis> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is used because the file descriptor declares this single message type.
      get { return global::Torritix.TechHub.AnalyticsDatatypes.IntegratedGpuAnalysisReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// Explicit interface member, so code that holds only an IMessage gets the same descriptor as
    /// the static property.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// All three statistics fields start null, meaning not set; OnConstruction is a partial hook
    /// and does nothing unless another part of the class defines it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IntegratedGpuAnalysis() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Used by Clone. Each non-null statistics message is passed through its own Clone rather than
    /// assigned as the same reference, and the unknown fields are cloned as well.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IntegratedGpuAnalysis(IntegratedGpuAnalysis other) : this() {
      gfxEngineUtilizationStatistics_ = other.gfxEngineUtilizationStatistics_ != null ? other.gfxEngineUtilizationStatistics_.Clone() : null;
      mediaEngineUtilizationStatistics_ = other.mediaEngineUtilizationStatistics_ != null ? other.mediaEngineUtilizationStatistics_.Clone() : null;
      renderEngineUtilizationStatistics_ = other.renderEngineUtilizationStatistics_ != null ? other.renderEngineUtilizationStatistics_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns a separate top-level object, so assigning a property on the clone does not change
    /// the source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IntegratedGpuAnalysis Clone() {
      return new IntegratedGpuAnalysis(this);
    }

    /// <summary>Field number for the "GfxEngineUtilizationStatistics" field.</summary>
    public const int GfxEngineUtilizationStatisticsFieldNumber = 1;
    /// <summary>
    /// Null means field 1 is absent. The setter stores the given reference as is, including null,
    /// so a caller that keeps that instance and changes it later also changes this message.
    /// </summary>
    private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics gfxEngineUtilizationStatistics_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics GfxEngineUtilizationStatistics {
      get { return gfxEngineUtilizationStatistics_; }
      set {
        gfxEngineUtilizationStatistics_ = value;
      }
    }

    /// <summary>Field number for the "MediaEngineUtilizationStatistics" field.</summary>
    public const int MediaEngineUtilizationStatisticsFieldNumber = 2;
    /// <summary>
    /// Field 2. The setter behaves the same way: null clears the field, and a non-null value is
    /// stored by reference.
    /// </summary>
    private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics mediaEngineUtilizationStatistics_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics MediaEngineUtilizationStatistics {
      get { return mediaEngineUtilizationStatistics_; }
      set {
        mediaEngineUtilizationStatistics_ = value;
      }
    }

    /// <summary>Field number for the "RenderEngineUtilizationStatistics" field.</summary>
    public const int RenderEngineUtilizationStatisticsFieldNumber = 3;
    /// <summary>
    /// Field 3. This field follows the same null and reference rules as the other two.
    /// </summary>
    private global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics renderEngineUtilizationStatistics_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics RenderEngineUtilizationStatistics {
      get { return renderEngineUtilizationStatistics_; }
      set {
        renderEngineUtilizationStatistics_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for null or for any other type, and the typed overload then
      // returns false.
      return Equals(other as IntegratedGpuAnalysis);
    }

    /// <summary>
    /// Two messages are equal when all three fields match and their unknown fields match;
    /// object.Equals treats two nulls as equal and one null as unequal. The two reference checks
    /// only short-circuit the trivial cases.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(IntegratedGpuAnalysis other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(GfxEngineUtilizationStatistics, other.GfxEngineUtilizationStatistics)) return false;
      if (!object.Equals(MediaEngineUtilizationStatistics, other.MediaEngineUtilizationStatistics)) return false;
      if (!object.Equals(RenderEngineUtilizationStatistics, other.RenderEngineUtilizationStatistics)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-null field, so absent fields leave it
      // unchanged. Because XOR ignores order, swapping one statistics object between two fields
      // gives the same hash, and Equals still tells the two messages apart.
      int hash = 1;
      if (gfxEngineUtilizationStatistics_ != null) hash ^= GfxEngineUtilizationStatistics.GetHashCode();
      if (mediaEngineUtilizationStatistics_ != null) hash ^= MediaEngineUtilizationStatistics.GetHashCode();
      if (renderEngineUtilizationStatistics_ != null) hash ^= RenderEngineUtilizationStatistics.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives the JSON text shown by the DebuggerDisplay attribute on the class.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Passes this message to the stream, which calls InternalWriteTo below to emit the fields.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each present field is written as a one-byte tag followed by a length-prefixed nested
      // message. Tag 10 is field 1 with wire type 2, because (1 << 3) | 2 = 10; tag 18 is field 2
      // and tag 26 is field 3.
      if (gfxEngineUtilizationStatistics_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(GfxEngineUtilizationStatistics);
      }
      if (mediaEngineUtilizationStatistics_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(MediaEngineUtilizationStatistics);
      }
      if (renderEngineUtilizationStatistics_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(RenderEngineUtilizationStatistics);
      }
      // Unknown fields are written after the known ones, so fields this class does not handle are
      // kept on a round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (gfxEngineUtilizationStatistics_ != null) {
        // Adds 1 for the tag byte plus ComputeMessageSize, which counts the length prefix and the
        // nested bytes. For example, a 5-byte statistics message gives 1 + (1 + 5) = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GfxEngineUtilizationStatistics);
      }
      if (mediaEngineUtilizationStatistics_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MediaEngineUtilizationStatistics);
      }
      if (renderEngineUtilizationStatistics_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RenderEngineUtilizationStatistics);
      }
      // Counts the unknown fields with their own tags, matching what InternalWriteTo appends.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(IntegratedGpuAnalysis other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Merges instead of replacing. When this side is null, an empty instance is created first,
      // and then other's values are merged into this message's own instance. A field that is null
      // in other leaves this side as it was.
      if (other.gfxEngineUtilizationStatistics_ != null) {
        if (gfxEngineUtilizationStatistics_ == null) {
          GfxEngineUtilizationStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
        }
        GfxEngineUtilizationStatistics.MergeFrom(other.GfxEngineUtilizationStatistics);
      }
      if (other.mediaEngineUtilizationStatistics_ != null) {
        if (mediaEngineUtilizationStatistics_ == null) {
          MediaEngineUtilizationStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
        }
        MediaEngineUtilizationStatistics.MergeFrom(other.MediaEngineUtilizationStatistics);
      }
      if (other.renderEngineUtilizationStatistics_ != null) {
        if (renderEngineUtilizationStatistics_ == null) {
          RenderEngineUtilizationStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
        }
        RenderEngineUtilizationStatistics.MergeFrom(other.RenderEngineUtilizationStatistics);
      }
      // Unknown fields from both messages are combined into this one.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads to the end of the input through InternalMergeFrom; on a message that already has
      // values it merges rather than clears.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops until ReadTag returns 0 at the end of the input or of the enclosing length-delimited
      // message.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Every tag not listed below ends up here, including a known field number with another
          // wire type, such as 8 for field 1 as a varint.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // If field 1 occurs twice in the input, the second occurrence merges into the instance
          // the first one created.
          if (gfxEngineUtilizationStatistics_ == null) {
            GfxEngineUtilizationStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(GfxEngineUtilizationStatistics);
          break;
        }
        case 18: {
          if (mediaEngineUtilizationStatistics_ == null) {
            MediaEngineUtilizationStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(MediaEngineUtilizationStatistics);
          break;
        }
        case 26: {
          if (renderEngineUtilizationStatistics_ == null) {
            RenderEngineUtilizationStatistics = new global::Torritix.TechHub.AnalyticsDatatypes.NumericalStatistics();
          }
          input.ReadMessage(RenderEngineUtilizationStatistics);
          break;
        }
      }
      }
    }
  }

  #endregion Messages
}
#endregion Designer generated code
