/*
 * Converts alert items between two forms. The wire form holds a serialized protobuf blob and
 * detail pairs keyed by datatype id. The in-memory record holds a deserialized message and detail
 * dictionaries keyed by CLR Type. The constructor maps ids to types through DatatypeIdMapper and
 * deserializes the blob as the given type, and ToAlertDatatypeItem reverses both steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Common;

/// <summary>
/// Timestamp, ItemId, Value, PluginId and PluginVersion are passed to the base record, while
/// Parameters is kept only on this record.
/// </summary>
public record StampedAlertDatatypeItem(
    DateTimeOffset Timestamp, ItemId ItemId, IMessage Value,
    IDictionary<Type, CollectionInfo> CollectionDetails,
    IDictionary<Type, AnalysisInfo> AnalysisDetails,
    AlertId AlertId, AlertType AlertType, DateTimeOffset? FromTime, DateTimeOffset? ToTime,
    double InputQuality, double? AlertScore,
    Guid PluginId, Version PluginVersion,
    IAlertParameters Parameters)
    : StampedDatatypeItem(Timestamp, ItemId, Value, PluginId, PluginVersion)
{
    /// <summary>
    /// ToDictionary throws if two datatype ids in one detail list map to the same Type, because
    /// each Type may appear only once as a key.
    /// </summary>
    public StampedAlertDatatypeItem(
        IAlertDatatypeItem item, IAlertParameters parameters, Type t)
        : this(item.Timestamp, item.ItemId, item.Deserialize(t),
            item.CollectionDetails.ToDictionary(
                kvp => DatatypeIdMapper.DatatypeToType(kvp.Item1), kvp => kvp.Item2),
            item.AnalysisDetails.ToDictionary(
                kvp => DatatypeIdMapper.DatatypeToType(kvp.Item1), kvp => kvp.Item2),
            item.AlertId, item.AlertType, item.FromTime, item.ToTime,
            item.InputQuality, item.AlertScore,
            item.PluginId, item.PluginVersion,
            parameters)
    { }

    /// <summary>
    /// Parameters is not copied into the result, so a round trip through this method drops it.
    /// </summary>
    public IAlertDatatypeItem ToAlertDatatypeItem()
    {
        // Each detail key must be a type with a parameterless constructor that implements
        // IMetadataProvider<IDatatypeMetadata>, since its datatype id is read from a fresh
        // instance.
        return new AlertDatatypeItem
        {
            AlertId = AlertId,
            AlertScore = AlertScore,
            InputQuality = InputQuality,
            ItemId = ItemId,
            Timestamp = Timestamp,
            AlertType = AlertType,
            SerializedBlob = Value.ToByteArray(),
            PluginId = PluginId,
            PluginVersion = PluginVersion,
            CollectionDetails = CollectionDetails.Select(kvp =>
                (((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(kvp.Key)).Metadata.DatatypeId, kvp.Value)),
            AnalysisDetails = AnalysisDetails.Select(kvp =>
                (((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(kvp.Key)).Metadata.DatatypeId, kvp.Value)),
            FromTime = FromTime,
            ToTime = ToTime,
        };
    }
}
