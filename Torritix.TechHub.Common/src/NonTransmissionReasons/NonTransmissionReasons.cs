namespace Torritix.TechHub.Common.NonTransmissionReasons;

/// <summary>
/// Provides reasons for no data being transmitted.
/// </summary>
public abstract class NonTransmissionReason
{
	/// <summary>
	/// Reason why transmission did not occur.
	/// </summary>
	public abstract string Description { get; }
}

/// <summary>
/// The TelemetryConsent key was absent
/// </summary>
public class NoTelemetryConsent : NonTransmissionReason
{
	/// <summary>
	/// Tell why
	/// </summary>
	public override string Description => "No telemetry consent present";
}

/// <summary>
/// There was no data to transmit
/// </summary>
public class NoUploadableData : NonTransmissionReason
{
	/// <summary>
	/// Tell why
	/// </summary>
	public override string Description => "No data is available for upload";
}

/// <summary>
/// DTP had an internal error
/// </summary>
public class DtpInternalError : NonTransmissionReason
{
	/// <summary>
	/// Tell why
	/// </summary>
	public override string Description => "An internal error occurred during transmission";
}
