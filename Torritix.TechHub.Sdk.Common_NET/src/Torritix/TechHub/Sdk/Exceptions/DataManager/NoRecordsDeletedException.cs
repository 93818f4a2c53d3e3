using System;

namespace Torritix.TechHub.Sdk.Exceptions.DataManager;

/// <summary>
/// Raised when a delete finds no record to remove.
/// </summary>
[Serializable]
public class NoRecordsDeletedException : DtpException
{
    public NoRecordsDeletedException(string message) : base(message)
    {
    }
}
