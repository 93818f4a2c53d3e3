/*
 * Declares a family of serializable exceptions: a generic one built on DtpException and three more
 * derived from it, so a catch of the generic type also handles the other three while each can
 * still be caught alone. Every class repeats the same five constructors, which only forward to the
 * base and add no fields or behavior.
 */
using Torritix.TechHub.Sdk.Exceptions;
using System.Runtime.Serialization;

namespace Torritix.DTM.Workflow;

[Serializable]
public class TransmissionHelperGenericException : DtpException
{
    public TransmissionHelperGenericException()
    {
    }

    public TransmissionHelperGenericException(string message)
        : base(message)
    {
    }

    public TransmissionHelperGenericException(string message, Exception inner)
        : base(message, inner)
    {
    }

    /// <summary>
    /// Takes the message from inner, so the new exception reads the same as the one it wraps; a
    /// null inner throws NullReferenceException while the base arguments are built.
    /// </summary>
    public TransmissionHelperGenericException(Exception inner)
        : base(inner.Message, inner)
    {
    }

    /// <summary>
    /// Called by the runtime to rebuild the exception from serialized data; it is protected so
    /// derived classes can chain to it.
    /// </summary>
    protected TransmissionHelperGenericException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Like the two classes after it, this derives from the generic type and mirrors its constructors,
/// each passing its arguments straight up the chain.
/// </summary>
[Serializable]
public class TransmissionHelperNotInitializedException : TransmissionHelperGenericException
{
    public TransmissionHelperNotInitializedException()
    {
    }

    public TransmissionHelperNotInitializedException(string message)
        : base(message)
    {
    }

    public TransmissionHelperNotInitializedException(string message, Exception inner)
        : base(message, inner)
    {
    }

    public TransmissionHelperNotInitializedException(Exception inner)
        : base(inner.Message, inner)
    {
    }

    protected TransmissionHelperNotInitializedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

[Serializable]
public class TransmissionHelperTemporarilyUnavailable : TransmissionHelperGenericException
{
    public TransmissionHelperTemporarilyUnavailable()
    {
    }

    public TransmissionHelperTemporarilyUnavailable(string message)
        : base(message)
    {
    }

    public TransmissionHelperTemporarilyUnavailable(string message, Exception inner)
        : base(message, inner)
    {
    }

    public TransmissionHelperTemporarilyUnavailable(Exception inner)
        : base(inner.Message, inner)
    {
    }

    protected TransmissionHelperTemporarilyUnavailable(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

[Serializable]
public class TransmissionHelperAlreadySubscribeAlertException : TransmissionHelperGenericException
{
    public TransmissionHelperAlreadySubscribeAlertException()
    {
    }

    public TransmissionHelperAlreadySubscribeAlertException(string message)
        : base(message)
    {
    }

    public TransmissionHelperAlreadySubscribeAlertException(string message, Exception inner)
        : base(message, inner)
    {
    }

    public TransmissionHelperAlreadySubscribeAlertException(Exception inner)
        : base(inner.Message, inner)
    {
    }

    protected TransmissionHelperAlreadySubscribeAlertException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
