/*
 * Plain settings for one transmission schedule: three sets of datatype names, an optional time,
 * schema id, priority and transmission option, plus string metadata. The collections start empty,
 * and equality is by reference since nothing is overridden.
 */
using System.Collections.Generic;

namespace Torritix.DTM.Workflow.Models
{
    internal class TelemetryTransmissionSchedule
    {
        public HashSet<string> CollectionDatatypes { get; set; } = new HashSet<string>();
        public HashSet<string> AnalysisDatatypes { get; set; } = new HashSet<string>();
        public HashSet<string> AlertDatatypes { get; set; } = new HashSet<string>();
        public TelemetryTransmissionScheduleTime? ScheduleTime { get; set; }
        public int? SchemaId { get; set; }
        public TelemetryTransmissionPriority? Priority { get; set; }
        public TelemetryTransmissionOptions? TransmissionOption { get; set; }
        public Dictionary<string, string> AppMetadata { get; set; } = new Dictionary<string, string>();
    }
}
