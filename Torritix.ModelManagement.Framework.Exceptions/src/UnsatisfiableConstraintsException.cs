using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// This exception is thrown when there is a problem solving constraints while querying a model
/// </summary>
[Serializable]
public class UnsatisfiableConstraintsException : ModelManagementFrameworkException {
    
    /// <summary>
    /// Constructs a new instance of <see cref="UnsatisfiableConstraintsException"/>
    /// </summary>
    /// <param name="message">The error message associated with the exception</param>
    public UnsatisfiableConstraintsException(string message) : base(message) { }

    /// <summary>
    /// Formatter deserialization constructor, marked obsolete so calling the obsolete base raises
    /// no warning. The constraint failure is carried only by the restored Message.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public UnsatisfiableConstraintsException(SerializationInfo info, StreamingContext context) : base(info, context) { }

}
