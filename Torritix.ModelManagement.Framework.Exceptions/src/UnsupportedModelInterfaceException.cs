using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions;

/// <summary>
/// This exception is thrown when a model does not support an operation for an interface that isn't a model
/// </summary>
[Serializable]
public class UnsupportedModelInterfaceException: ModelManagementFrameworkException {
    /// <summary>
    /// Constructs a new instance of <see cref="UnsupportedModelInterfaceException"/>
    /// </summary>
    /// <param name="id">The guid of the model</param>
    /// <param name="modelKind">The kind of model that isn't supported</param>
    public UnsupportedModelInterfaceException(Guid id, string modelKind) : base($"Model with id {id} does not support {modelKind}") { }

    /// <summary>
    /// Restores only base Exception data, so the model id and kind come back only inside Message,
    /// not as separate values. Obsolete to match the base.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public UnsupportedModelInterfaceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
