using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when an input is missing
/// </summary>
[Serializable()]
public class MissingInputException: ModelManagementFrameworkException {
    /// <summary>
    /// Constructs a new instance of <see cref="MissingInputException"/>
    /// </summary>
    /// <param name="paramName">The name of the parameter that is missing</param>
    public MissingInputException(string paramName) : base($"Missing input for {paramName}") {
    }

    /// <summary>
    /// Rebuilds the exception from serialization data. Only Message is restored, which holds the
    /// missing parameter name. No separate property carries it.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public MissingInputException(SerializationInfo info, StreamingContext context) : base(info, context) { }

}
