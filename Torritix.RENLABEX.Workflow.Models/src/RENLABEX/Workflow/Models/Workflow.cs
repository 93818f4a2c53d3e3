/*
 * Holds Telemetry settings, with a new Telemetry created for each Workflow.
 */
namespace Torritix.DTM.Workflow.Models
{
    internal class Workflow
    {
        public Telemetry Telemetry { get; set; } = new Telemetry();
    }
}
