/*
 * Derives from NotSupportedException instead of DtpException, so handlers for DtpException do not
 * catch it while a NotSupportedException handler does; constructors only forward their arguments.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Exceptions;

[System.Serializable]
public class UnsupportedItemIdException : NotSupportedException
{
    public UnsupportedItemIdException()
    {
    }

    public UnsupportedItemIdException(string message) : base(message)
    {
    }

    public UnsupportedItemIdException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Reuses inner.Message, so inner must be non-null.
    /// </summary>
    public UnsupportedItemIdException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected UnsupportedItemIdException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
