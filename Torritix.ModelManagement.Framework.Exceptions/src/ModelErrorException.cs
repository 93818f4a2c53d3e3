using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
///  This exception is thrown when Model has an error in it from Incorrect Syntax in Configuration File
/// </summary>
[Serializable]
public class ModelErrorException : ModelManagementFrameworkException {
    /// <summary>
    /// Constructs a new instance of <see cref="ModelErrorException"/>
    /// </summary>
    public ModelErrorException(string message) : base(message) { }

    /// <summary>
    /// Obsolete to match the base it chains to, avoiding a warning. The class adds no fields, so
    /// base data is enough.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public ModelErrorException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
