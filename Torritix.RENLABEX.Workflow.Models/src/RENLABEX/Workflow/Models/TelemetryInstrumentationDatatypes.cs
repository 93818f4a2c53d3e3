/*
 * Dictionary from string keys to per-key collect and retrieve actions.
 */
namespace Torritix.DTM.Workflow.Models
{
    internal class TelemetryInstrumentationDatatypes : Dictionary<string, TelemetryInstrumentationDatatypeActions>
    {
    }
}
