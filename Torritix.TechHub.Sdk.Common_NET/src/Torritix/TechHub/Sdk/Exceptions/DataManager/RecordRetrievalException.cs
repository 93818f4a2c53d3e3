using System;

namespace Torritix.TechHub.Sdk.Exceptions.DataManager;

/// <summary>
/// Raised when a stored record lacks a column or a column cannot be parsed.
/// </summary>
[Serializable]
public class RecordRetrievalException : DtpException
{
    public RecordRetrievalException(string message) : base(message)
    {
    }
}
