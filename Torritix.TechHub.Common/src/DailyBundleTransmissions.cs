using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common
{
    /// <summary>
    /// Groups the transmission details of a single BundleId observed on one local day.
    /// </summary>
    /// <param name="LocalDate">Local calendar day of the transmissions.</param>
    /// <param name="BundleId">BundleId the details belong to.</param>
    /// <param name="BundleDetails">Transmission details of that bundle on that day.</param>
    public record DailyBundleTransmissions(DateTimeOffset LocalDate, BundleId BundleId, IEnumerable<BundleTransmissionDetail> BundleDetails);
}
