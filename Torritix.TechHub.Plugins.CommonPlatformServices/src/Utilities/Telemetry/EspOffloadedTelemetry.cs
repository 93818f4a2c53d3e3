/*
 * Holds an offloaded telemetry file's metadata and its record lines as an immutable value.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.Telemetry;

public readonly struct EspOffloadedTelemetry
{

    public readonly string FileName;
    /// <summary>
    /// Stored as given; the constructor does not compare it with the number of entries in Records.
    /// </summary>
    public readonly uint NumberOfRecords;
    public readonly string SystemId;
    public readonly string ServiceTag;
    public readonly DateTime Time;
    public readonly ImmutableList<string> Records;
    
    public EspOffloadedTelemetry(string fileName, uint numberOfRecords, string systemId, string serviceTag, DateTime time, List<string> records)
    {
        FileName = fileName;
        NumberOfRecords = numberOfRecords;
        SystemId = systemId;
        ServiceTag = serviceTag;
        Time = time;
        // Copies the caller's list, so later changes to that list do not reach this struct; a null
        // list throws ArgumentNullException.
        Records = ImmutableList.ToImmutableList(records);
    }
}
