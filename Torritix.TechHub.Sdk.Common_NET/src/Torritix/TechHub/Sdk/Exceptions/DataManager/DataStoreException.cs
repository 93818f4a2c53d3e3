using System;

namespace Torritix.TechHub.Sdk.Exceptions.DataManager;

/// <summary>
/// Raised when a data store operation fails; a wrapped cause is kept in InnerException.
/// </summary>
[Serializable]
public class DataStoreException : DtpException
{
    public DataStoreException(string message) : base(message)
    {
    }

    public DataStoreException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// inner must not be null; its message is reused.
    /// </summary>
    public DataStoreException(Exception inner) : base(inner.Message, inner)
    {
    }
}
