/*
 * Converts between an interface-level alert item, whose payload is a serialized blob and whose
 * detail maps are keyed by datatype id, and a typed record holding the deserialized protobuf
 * message, Type-keyed details and caller-supplied parameters. The constructor deserializes and
 * re-keys inbound data, and ToAlertDatatypeItem reverses both steps.
 */
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Common;

/// <summary>
/// Parameters comes from the caller, not the source item, and ToAlertDatatypeItem does not copy it
/// to the item it builds.
/// </summary>
public record StampedAlertDatatypeItem<T, TParam>(
	DateTimeOffset Timestamp,
	ItemId ItemId,
	T Value,
	IDictionary<Type, CollectionInfo> CollectionDetails,
	IDictionary<Type, AnalysisInfo> AnalysisDetails,
	AlertId AlertId,
	AlertType AlertType,
	DateTimeOffset? FromTime,
	DateTimeOffset? ToTime,
	Double InputQuality,
	Double? AlertScore,
	Guid PluginId,
	Version PluginVersion,
	TParam Parameters) : StampedDatatypeItem<T>(Timestamp, ItemId, Value, PluginId, PluginVersion)
	where T : class, IMessage<T>, new()
	where TParam : IAlertParameters
{
	public StampedAlertDatatypeItem(IAlertDatatypeItem item,
		TParam parameters) : this(item.Timestamp,
									item.ItemId,
									item.Deserialize<T>(),
									item.CollectionDetails.ToDictionary(kvp =>
										{
											// ToDictionary throws if two datatype ids map to the
											// same Type, so the mapping must be one-to-one for the
											// ids present.
											return DatatypeIdMapper.DatatypeToType(kvp.Item1);
										}, kvp =>
								{
									return kvp.Item2;
								}),
									item.AnalysisDetails.ToDictionary(kvp =>
										{
									return DatatypeIdMapper.DatatypeToType(kvp.Item1);
										}, kvp =>
							{
								return kvp.Item2;
							}),
									item.AlertId,
									item.AlertType,
									item.FromTime,
									item.ToTime,
									item.InputQuality,
									item.AlertScore,
									item.PluginId,
									item.PluginVersion,
									parameters)
	{ }
	public IAlertDatatypeItem ToAlertDatatypeItem()
	{
		// Each key type needs a parameterless constructor and must implement
		// IMetadataProvider<IDatatypeMetadata>, or creation or the cast throws. The detail Selects
		// are deferred, so instances are created each time the sequences are enumerated.
		return new AlertDatatypeItem()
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
				   CollectionDetails = CollectionDetails.Select(kvp => (((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(kvp.Key)).Metadata.DatatypeId, kvp.Value)),
				   AnalysisDetails = AnalysisDetails.Select(kvp => (((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(kvp.Key)).Metadata.DatatypeId, kvp.Value)),
				   FromTime = FromTime,
				   ToTime = ToTime,
			   };
	}
}
