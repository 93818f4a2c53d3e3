/*
 * Holds the arguments of one telemetry offload in a read-only struct whose fields are set only by
 * its constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces {
    /// <summary>
    /// The parameter list of IESPLogger::OffloadTelemetry
    /// </summary>
    public readonly struct EspOffloadedTelemetry
    {
        public readonly string FileName;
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
            // Copies the list into an immutable one, so later changes to the caller's list don't
            // show here; NumberOfRecords is not checked against its count.
            Records = records.ToImmutableList();
        }
    }
}
