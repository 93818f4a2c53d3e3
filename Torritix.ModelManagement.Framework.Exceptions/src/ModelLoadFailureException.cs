using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
///  This exception is thrown when a model fails to be loaded when the model is parsed from the configuration file
/// </summary>
[Serializable]
public class ModelLoadFailureException : ModelManagementFrameworkException {
    /// <summary>
    /// Constructs a new instance of <see cref="ModelLoadFailureException"/>
    /// </summary>
    public ModelLoadFailureException(string message) : base(message) { }

    /// <summary>
    /// Marked obsolete so the call to the obsolete base compiles without a warning. Only the base
    /// Exception state round-trips.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public ModelLoadFailureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
