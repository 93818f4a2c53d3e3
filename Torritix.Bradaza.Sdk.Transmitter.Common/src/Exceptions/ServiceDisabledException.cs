/*
 * ServicePolicyException subtype for a disabled service, built from a message or a code with a
 * message.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

[Serializable()]
public class ServiceDisabledException : ServicePolicyException
{
    // Constructors
    public ServiceDisabledException(string message) : base(message) { }
    public ServiceDisabledException(string code, string message) : base(code, message) { }
}
