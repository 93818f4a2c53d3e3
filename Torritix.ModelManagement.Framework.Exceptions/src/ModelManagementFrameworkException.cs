/*
 * Serves as the common base for the framework's exceptions; subclasses build their own messages
 * and pass them through the protected constructors.
 */
using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions; 

/// <summary>
/// The base expcetion all other exceptions should inherit from
/// </summary>
[Serializable()]
public class ModelManagementFrameworkException : Exception {

    /// <summary>
    /// Shared so every subclass can mark its serialization constructor obsolete with the same text.
    /// </summary>
    protected const string ObsoleteSerializationConstructorMessage = "This constructor is obsolete in NET 8.0";

    protected ModelManagementFrameworkException() { }
    /// <summary>
    /// Protected, so only subclasses can construct it.
    /// </summary>
    protected ModelManagementFrameworkException(string message) : base(message) { }

    [Obsolete(ObsoleteSerializationConstructorMessage)]
    protected ModelManagementFrameworkException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
