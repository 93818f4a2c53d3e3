using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Common.AdHocCollection;

/// <summary>
/// An ad hoc collection datatype record could not be handed to a collector or recorded by it.
/// </summary>
[Serializable]
public class AdHocCollectionException : DtpException
{
    public AdHocCollectionException()
    {
    }

    public AdHocCollectionException(string message) : base(message)
    {
    }
}
