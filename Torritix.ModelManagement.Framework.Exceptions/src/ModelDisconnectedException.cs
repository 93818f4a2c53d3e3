using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when a model is disconnected
/// </summary>
[Serializable]
public class ModelDisconnectedException: ModelManagementFrameworkException {
    /// <summary>
    /// Constructs a new instance of <see cref="ModelDisconnectedException"/>
    /// </summary>
    /// <param name="message">The error message associated with the exception</param>
    public ModelDisconnectedException(string message): base(message) { }

    /// <summary>
    /// Matches the obsolete base serialization constructor, so calling it raises no warning. No
    /// state beyond the base Exception fields is stored or restored.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public ModelDisconnectedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
