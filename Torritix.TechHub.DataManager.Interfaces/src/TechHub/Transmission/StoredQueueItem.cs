using Torritix.TechHub.Common;

namespace Torritix.TechHub.Transmission
{
    /// <summary>
    /// TransmissionDataUnit stored in the database.
    /// </summary>
    /// <param name="ActionTime">Time the action was taken on the item.</param>
    /// <param name="DataUnit">TransmissionDataUnit associated with the stored item.</param>
    public record StoredQueueItem(DateTimeOffset ActionTime, TransmissionDataUnit DataUnit);
}
