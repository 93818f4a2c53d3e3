namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

/// <summary>
/// A request that can't succeed as it stands; IsPrecondition tells whether the whole upload
/// failed on it or only one answer of the service did.
/// </summary>
public class PreConditionServerException : Exception
{
    public PreConditionServerException(string message, bool isprecondition = true) : base(message)
    {
        IsPrecondition = isprecondition;
    }

    public bool IsPrecondition { get; }
}
