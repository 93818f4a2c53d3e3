using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Sdk.Common.Identifiers
{
    /// <summary>
    /// The id of a transmission that carries several transmission data units, with the ids of those units.
    /// </summary>
    public class AggregateTransmissionId : TransmissionId
    {
        public AggregateTransmissionId(string value, IEnumerable<TransmissionId> transmissionDataIds) : base(value)
        {
            TransmissionDataIds = transmissionDataIds.ToList();
        }

        /// <summary>
        /// The ids of the transmission data units that the transmission carries.
        /// </summary>
        public IReadOnlyList<TransmissionId> TransmissionDataIds { get; }
    }
}
