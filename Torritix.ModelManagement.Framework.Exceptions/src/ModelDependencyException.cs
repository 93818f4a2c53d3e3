using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when there is a problem with our external supplied dependencies, like the Guidance API
/// </summary>
[Serializable()]
public class ModelDependencyException : ModelManagementFrameworkException {
    /// <summary>
    /// Constructs a new instance of <see cref="ModelDependencyException"/>
    /// </summary>
    /// <param name="message">The error message associated with the exception</param>
    public ModelDependencyException(string message) : base(message) { }

    /// <summary>
    /// Formatter deserialization constructor, marked obsolete to match the base it calls and avoid
    /// an obsolete-usage warning. The dependency failure is described only by Message.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public ModelDependencyException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
