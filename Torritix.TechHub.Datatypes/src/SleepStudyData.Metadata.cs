/*
 * Attaches a fixed collection-metadata record to the SleepStudyData message type. The class is
 * partial, so its message members live in another part of the same class. The record is built once
 * in a static field, and every instance hands back that same object through Metadata.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbcollections = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  #region Messages
  /// <summary>
  /// Sleep Study event tracing
  /// </summary>
  public sealed partial class SleepStudyData : pb::IMessage<SleepStudyData>
      , pb::IMessage
      , pb::IBufferMessage
      , global::Torritix.TechHub.Sdk.Metadata.IMetadataProvider<global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata>
  {
    /// <summary>
    /// The factory returns a new empty instance, and the parser then fills it from the input.
    /// </summary>
    private static readonly pb::MessageParser<SleepStudyData> _parser = new pb::MessageParser<SleepStudyData>(() => new SleepStudyData());

    /// <summary>
    /// A single record is shared by every instance. The constructor arguments are passed exactly as
    /// written, and the collection trigger is on-demand only.
    /// </summary>
    private static readonly global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata _metadata = new global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata(
        new global::Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId("{61d79434-dfdb-41fd-9358-0283a9125da8}"),
        "SleepStudyData",
        global::Torritix.TechHub.Sdk.Common.CommonValues.Version1,
        global::Torritix.TechHub.Sdk.Metadata.CommodityType.SleepConfig,
        "SleepStudyData.proto",
        global::Torritix.TechHub.Sdk.Metadata.DatatypeState.Enabled,
        global::Torritix.TechHub.Metadata.CollectionTrigger.OnDemandOnly,
        global::Torritix.TechHub.Metadata.Volatility.Changeable,
        global::System.TimeSpan.FromDays(1),
        global::System.TimeSpan.FromSeconds(15)) {
      Description = "Sleep Study event tracing",
    };

    /// <summary>
    /// Metadata allows the engines to know how to properly handle this message type.
    /// </summary>
    public global::Torritix.TechHub.Metadata.CollectionDatatypeMetadata Metadata { get; } = _metadata;
  }
  #endregion
}

#endregion Designer generated code
