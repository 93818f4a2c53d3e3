/*
 * Generic base for exceptions that report a missing identifier of type T. The id is set once by a
 * constructor, written out by GetObjectData and read back by the deserialization constructor under
 * the same key, and ToString reports it.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Exceptions;

[System.Serializable]
public abstract class IdNotFoundException<T> : DtpException
{
    public readonly T Id;

    protected IdNotFoundException(T id, string message) : base(message)
    {
        Id = id;
    }

    protected IdNotFoundException(T id, string message, Exception inner) : base(message, inner)
    {
        Id = id;
    }

    protected IdNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // Reads the value stored under "Id" by GetObjectData and casts it back to T.
        Id = (T)info.GetValue(nameof(Id), typeof(T));
    }

    [Obsolete(DiagnosticId = "SYSLIB0051")]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Adds Id before calling the base so the serialized data carries both the id and the base
        // exception state.
        info.AddValue(nameof(Id), Id);
        base.GetObjectData(info, context);
    }

    public override string ToString()
    {
        // Replaces the default text, dropping message and stack trace; for T = BundleId this
        // yields BundleId: "…" not found.
        return $"{typeof(T).Name}: \"{Id}\" not found.";
    }
}
