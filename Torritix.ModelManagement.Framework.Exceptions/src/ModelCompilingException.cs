using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
///  This exception is thrown when a model fails to compile when the model is parsed from the configuration file
/// </summary>
[Serializable]
public class ModelCompilingException : ModelManagementFrameworkException {
    /// <summary>
    /// Constructs a new instance of <see cref="ModelCompilingException"/>
    /// </summary>
    public ModelCompilingException(string message) : base(message) { }

    /// <summary>
    /// Obsolete like the base constructor it calls, so no warning is raised. The given message is
    /// all that is restored.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public ModelCompilingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
