/*
 * ServicePolicyException subtype for bad responses, with a message-only form and a
 * code-plus-message form passed straight to the base.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

[Serializable()]
public class InvalidResponseException : ServicePolicyException
{
    // Constructors
    public InvalidResponseException(string message) : base(message) { }

    /// <summary>
    /// The code lands in the base's ServicePolicyReturnStatusCode; the message-only form leaves it
    /// null.
    /// </summary>
    public InvalidResponseException(string code, string message) : base(code, message) { }
}
