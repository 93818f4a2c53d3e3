using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when output for a query is incorrect
/// </summary>
[Serializable]
public class InvalidOutputException: ModelManagementFrameworkException {
    
    /// <summary>
    /// Constructs a new instance of <see cref="InvalidOutputException"/>
    /// </summary>
    /// <param name="message">The error message associated with the exception</param>
    [JsonConstructor]
    public InvalidOutputException(string message) : base(message) { }

    /// <summary>
    /// Constructs a new instance of <see cref="InvalidOutputException"/>
    /// </summary>
    /// <param name="paramName">The name of the invalid parameter</param>
    /// <param name="expectedType">The type that was expected for the output</param>
    /// <param name="actualType">The type that was provided for this output</param>
    public InvalidOutputException(string paramName, Type expectedType, Type actualType) : this($"Output for paramter \"{paramName}\" is invalid: expected {expectedType.Name}, got {actualType.Name}") { }

    /// <summary>
    /// Formatter-based deserialization path. Newtonsoft.Json instead uses the message overload
    /// marked as JsonConstructor. Being obsolete itself, this can call the obsolete base without a
    /// warning. Parameter name and types live only inside Message.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public InvalidOutputException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
