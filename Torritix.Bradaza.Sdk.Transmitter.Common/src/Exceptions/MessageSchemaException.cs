/*
 * Exception for message schema problems, offering the three standard message and inner-exception
 * constructors.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Common.Exceptions;

[Serializable()]
public class MessageSchemaException : Exception
{
    public MessageSchemaException() { }

    public MessageSchemaException(string message) : base(message) { }

    public MessageSchemaException(string message, Exception inner) : base(message, inner) { }
}
