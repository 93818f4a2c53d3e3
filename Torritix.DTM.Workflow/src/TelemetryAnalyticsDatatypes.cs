using System.Collections.ObjectModel;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.DTM.Workflow
{
    /// <summary>
    /// Represents the telemetry analytics datatypes.
    /// </summary>
    public class TelemetryAnalyticsDatatypes
        : ReadOnlyDictionary<IDatatypeMetadata, TelemetryAnalyticsDatatypeActions>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TelemetryAnalyticsDatatypes"/> class.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        public TelemetryAnalyticsDatatypes(IDictionary<IDatatypeMetadata, TelemetryAnalyticsDatatypeActions> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Gets the analysis datatypes.
        /// </summary>
        public IEnumerable<TelemetryAnalyticsDatatypeActions> Analysis => GetAnalysisDatatypes();

        /// <summary>
        /// Gets the alert datatypes.
        /// </summary>
        public IEnumerable<TelemetryAnalyticsDatatypeActions> Alert => GetAlertDatatypes();

        /// <summary>
        /// Gets the analysis datatypes.
        /// </summary>
        public IEnumerable<TelemetryAnalyticsDatatypeActions> GetAnalysisDatatypes()
        {
            // This filter is lazy and reruns on every enumeration of Analysis, so it reflects the
            // wrapped dictionary at that moment.
            return this.Where(x => x.Key is IAnalysisDatatypeMetadata)
                       .Select(x => x.Value);
        }

        /// <summary>
        /// Gets the alert datatypes.
        /// </summary>
        public IEnumerable<TelemetryAnalyticsDatatypeActions> GetAlertDatatypes()
        {
            // A key implementing both interfaces is in both the analysis and alert groups, and one
            // implementing neither is in no group.
            return this.Where(x => x.Key is IAlertDatatypeMetadata)
                       .Select(x => x.Value);
        }
    }
}
