using System.Runtime.Serialization;

namespace Torritix.ModelManagement.Framework.Exceptions;

/// <summary>
/// This exception is thrown when an interface is not a valid model interface
/// </summary>
[Serializable]
public class InvalidModelInterfaceException : ModelManagementFrameworkException {
    /// <summary>
    /// Constructs a new instance of <see cref="InvalidModelInterfaceException"/>
    /// </summary>
    /// <param name="InterfaceName">The name of the interface that is not a model interface</param>
    public InvalidModelInterfaceException(string InterfaceName) : base($"{InterfaceName} is not a model interface") { }

    /// <summary>
    /// Formatter-based deserialization path. Its own obsolete mark lets it call the obsolete base
    /// without a warning. The interface name is kept only inside Message.
    /// </summary>
    [Obsolete(ObsoleteSerializationConstructorMessage)]
    public InvalidModelInterfaceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
