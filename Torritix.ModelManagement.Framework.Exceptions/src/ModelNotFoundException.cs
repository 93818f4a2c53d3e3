using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when querying a model with a <see cref="Guid"/> that is not in the specified
/// </summary>
[Serializable]
public class ModelNotFoundException: ModelManagementFrameworkException {

    /// <summary>
    /// Constructs a new instance of <see cref="ModelNotFoundException"/>
    /// </summary>
    /// <param name="id">The id of the model that was not found</param>
    public ModelNotFoundException(Guid id) : this($"Model with id {id} not found") { }

    /// <summary>
    /// Constructs a new instance of <see cref="ModelNotFoundException"/>
    /// </summary>
    /// <param name="message">The error message associated with the exception</param>
    public ModelNotFoundException(string message) : base(message) { }

    /// <summary>
    /// Both public constructors end up only setting Message, so the id is kept as text, printed in
    /// Guid's default hyphenated 36-character form. Obsolete to call the obsolete base without a
    /// warning.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public ModelNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
