/*
 * Base exception for service policy failures, extended by the invalid response, quota and
 * disabled-service exceptions; it can carry a returned status code and message.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

[Serializable()]
public class ServicePolicyException : Exception
{
    // Constructors
    public ServicePolicyException() { }

    public ServicePolicyException(string message) : base(message) { }

    /// <summary>
    /// The status message becomes both Message and ServicePolicyReturnStatusMessage; the other
    /// constructors leave both status properties null.
    /// </summary>
    public ServicePolicyException(string statusCode, string statusMessage) : base(statusMessage)
    {
        ServicePolicyReturnStatusCode = statusCode;
        ServicePolicyReturnStatusMessage = statusMessage;
    }

    public ServicePolicyException(string message, Exception inner) : base(message, inner) { }

    // Properties
    public string ServicePolicyReturnStatusCode { get; protected set; }

    /// <summary>
    /// The protected setter lets subclasses assign it, while outside code can only read it.
    /// </summary>
    public string ServicePolicyReturnStatusMessage { get; protected set; }
}
