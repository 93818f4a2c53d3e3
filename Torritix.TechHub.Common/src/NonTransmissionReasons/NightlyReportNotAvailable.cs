namespace Torritix.TechHub.Common.NonTransmissionReasons;

/// <summary>
/// Orchestrator catch up Nightly report is not available yet
/// </summary>
/// <remarks>
/// This can happen if the orchestrator hasn't yet been able to do a catch up Nightly report for the device.
/// <br/>
/// And it is also set to wait until that report is available before doing a transmission.
/// </remarks>
public class NightlyReportNotAvailable : NonTransmissionReason
{
    /// <inheritdoc/>
    public override string Description => "Orchestrator catch up Nightly report is not available yet";
}
