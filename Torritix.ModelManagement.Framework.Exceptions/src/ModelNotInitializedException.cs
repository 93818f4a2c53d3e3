using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions;
/// <summary>
/// This exception is thrown when the model is not initialized
/// </summary>
[Serializable]
public class ModelNotInitializedException : ModelManagementFrameworkException {
    /// <summary>
    /// A null name formats as empty text. For example, "Foo" gives "Model for model Foo is not
    /// initialized".
    /// </summary>
    public ModelNotInitializedException(string name) : base($"Model for model {name} is not initialized") { }

    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public ModelNotInitializedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
