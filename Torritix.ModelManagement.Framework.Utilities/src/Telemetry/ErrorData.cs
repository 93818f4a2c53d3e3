using System;

namespace Torritix.ModelManagement.Framework.Utilities.Telemetry
{
    /// <summary>
    /// One error report that a plugin queues for the telemetry heartbeat. ErrorDataJsonRepository
    /// merges two reports of the same Type, Source, Code, Description and Version by adding their
    /// Count and keeping the latest LastTime.
    /// </summary>
    public class ErrorData
    {
        public string Type { get; set; }

        public string Source { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public int Count { get; set; } = 1;

        public DateTime LastTime { get; set; }
    }
}
