/*
 * DtpException subtype that adds no state; every constructor only forwards message and inner
 * exception to DtpException.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Exceptions;

[System.Serializable]
public class MemberNotSupportedException : DtpException
{
    public MemberNotSupportedException()
    {
    }

    public MemberNotSupportedException(string message) : base(message)
    {
    }

    public MemberNotSupportedException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Message comes from inner, so passing null for inner fails with NullReferenceException.
    /// </summary>
    public MemberNotSupportedException(Exception inner) : base(inner.Message, inner)
    {
    }

    [Obsolete("Formatter-based serialization is marked as obsolete in NET8")]
    protected MemberNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
