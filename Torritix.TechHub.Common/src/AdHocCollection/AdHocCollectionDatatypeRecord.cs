namespace Torritix.TechHub.Common.AdHocCollection;

using System;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// One value of a collection datatype recorded ad hoc (from an external source, not by a scheduled
/// collection), with the time it stands for and, optionally, a file that goes with it.
/// </summary>
/// <param name="Timestamp">Time of the value; kept as the event time by the collector.</param>
/// <param name="Datatype">The datatype value; its metadata picks the collector that records it.</param>
/// <param name="AssociatedFile">File recorded together with the value, if any.</param>
public record AdHocCollectionDatatypeRecord(
    DateTimeOffset Timestamp,
    IMetadataProvider<ICollectionDatatypeMetadata> Datatype,
    AssociatedFile AssociatedFile = null);
