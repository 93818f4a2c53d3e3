/*
 * Groups telemetry items under one datatype identifier; items are held as the base type, so alerts
 * and analyses can share a unit.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf;

namespace Torritix.TechHub.Plugins
{
    [Serializable]
    internal record TelemetryPayloadUnit
    {
        public TelemetryPayloadUnit(DatatypeId DatatypeId, IEnumerable<TelemetryDatatypeItem> Content)
        {
            this.DatatypeId = DatatypeId;
            this.Content = Content;
        }

        public DatatypeId DatatypeId { get; init; }

        /// <summary>
        /// The given enumerable is stored as is and compared by reference, so a lazy query runs
        /// again on each enumeration.
        /// </summary>
        public IEnumerable<TelemetryDatatypeItem> Content { get; init; }

        public void Deconstruct(out DatatypeId DatatypeId, out IEnumerable<TelemetryDatatypeItem> Content)
        {
            DatatypeId = this.DatatypeId;
            Content = this.Content;
        }
    }
}
