/*
 * ServicePolicyException subtype for quota failures, built empty or with a code and message.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

[Serializable()]
public class QuotaManagementException : ServicePolicyException
{
    // Constructors
    public QuotaManagementException() { }

    /// <summary>
    /// The code and message fill the base's status properties.
    /// </summary>
    public QuotaManagementException(string code, string message) : base(code, message) { }
}
