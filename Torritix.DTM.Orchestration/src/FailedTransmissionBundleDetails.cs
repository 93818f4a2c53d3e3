using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// This record is used to hold information about failed transmissions
/// </summary>
/// <param name="TransmissionId">The transmission identifier</param>
/// <param name="BundleId">The identity of the bundle that failed</param>
/// <param name="BundleType">The type of the bundle as reported by TI</param>
/// <param name="NonTransmissionReasonKind">Any reason that may have been reported for a non-transmission</param>
internal record FailedTransmissionBundleDetails(
	TransmissionId TransmissionId,
	BundleId BundleId,
	BundleType BundleType,
	NonTransmissionReasonKind? NonTransmissionReasonKind)
{
	/// <summary>
	/// Gives a single line naming all four members in declaration order.
	/// </summary>
	public override string ToString()
	{
		// A null NonTransmissionReasonKind prints as an empty string, so the line then ends right
		// after "NonTransmissionReasonKind = ".
		return $"FailedTransmissionBundleDetails: TransmissionId = {TransmissionId}, BundleId = {BundleId}, BundleType = {BundleType}, NonTransmissionReasonKind = {(NonTransmissionReasonKind.HasValue ? NonTransmissionReasonKind.ToString() : string.Empty)}";
	}
}
