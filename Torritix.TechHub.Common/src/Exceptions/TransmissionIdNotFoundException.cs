using System.Runtime.Serialization;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common.Exceptions;

/// <summary>
/// No transmission record was found for the TransmissionId carried in Id.
/// </summary>
[Serializable]
public class TransmissionIdNotFoundException : IdNotFoundException<TransmissionId>
{
    public TransmissionIdNotFoundException(TransmissionId transmissionId, string message) :
        base(transmissionId, message)
    {
    }

    protected TransmissionIdNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
