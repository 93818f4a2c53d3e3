using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when input for a query is incorrect
/// </summary>
[Serializable]
public class InvalidInputException: ModelManagementFrameworkException {

    /// <summary>
    /// Constructs a new instance of <see cref="InvalidInputException"/>
    /// </summary>
    /// <param name="message">The error message associated with the exception</param>
    [JsonConstructor]
    public InvalidInputException(string message) : base(message) { }

    /// <summary>
    /// Constructs a new instance of <see cref="InvalidInputException"/>
    /// </summary>
    /// <param name="paramName">The name of the invalid parameter</param>
    /// <param name="expectedType">The type that was expected for the input</param>
    /// <param name="actualType">The type that was provided for this input</param>
    public InvalidInputException(string paramName, Type expectedType, Type actualType) : this($"Input for paramter \"{paramName}\" is invalid: expected {expectedType.Name}, got {actualType.Name}") { }

    /// <summary>
    /// Rebuilds the exception from formatter-based serialization data. Being obsolete itself, it
    /// can call the obsolete base constructor without a warning. Only base Exception state comes
    /// back, so the parameter name and types survive only inside Message.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public InvalidInputException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
