using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when a model model is misconfigured
/// </summary>
[Serializable]
public class MisconfiguredModelException: ModelManagementFrameworkException {
    
    /// <summary>
    /// Constructs a new instance of  <see cref="MisconfiguredModelException"/>
    /// </summary>
    /// <param name="class">The name of the model class that caused the exception</param>
    public MisconfiguredModelException(string @class) : base($"Model described by {@class} is not a valid model") { }

    /// <summary>
    /// Kept for formatter-based serialization. Its own obsolete mark silences the warning for the
    /// obsolete base call. The class name survives only in Message.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public MisconfiguredModelException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
